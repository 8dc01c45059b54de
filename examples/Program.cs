// The host's part as a console program: it registers the scenes that Scenes builds, starts one,
// steps frames, and plays the player's and the physics' part from commands typed on standard input.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	const string Help = "commands: tap <object> | button <label> | key <key> | wait <seconds> | finish | lost | quit";

	/// <summary>Starts the scene named by the first argument, or the game through GameManager.</summary>
	public static void Main(string[] args)
	{
		Scenes.RegisterGame();
		Scenes.RegisterDemos();
		if (args.Length > 0)
		{
			Host.LoadScene(args[0]);
		}
		else
		{
			GameManager game = GameManager.instance;
			Host.Step();
			game.LoadLevel("Levels");
		}
		Host.Run(0.5f);
		Console.WriteLine(Help);
		Status();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0) continue;
			if (Console.IsInputRedirected) Console.WriteLine("> " + line);
			string command = line.Split(' ')[0];
			string rest = line.Substring(command.Length).Trim();
			if (command == "quit") break;
			if (!Play(command, rest)) Console.WriteLine(Help);
			Status();
			if (Host.QuitRequested) break;
		}
	}

	/// <summary>Plays one command and lets the game run on for a moment.</summary>
	static bool Play(string command, string rest)
	{
		switch (command)
		{
			case "tap":
				GameObject target = GameObject.Find(rest);
				if (target == null)
				{
					Console.WriteLine("no active object named \"" + rest + "\"");
					return true;
				}
				Tap(target);
				break;
			case "button":
				Host.ClickGui(rest);
				break;
			case "key":
				KeyCode key;
				if (!Enum.TryParse(rest, true, out key)) return false;
				Host.PressKey(key);
				break;
			case "wait":
				float seconds;
				if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return false;
				Host.Run(seconds);
				return true;
			case "finish":
			case "lost":
				if (RaceManager.instance == null)
				{
					Console.WriteLine("no race is running");
					return true;
				}
				if (command == "finish") RaceManager.instance.CarFinished(RaceManager.instance.car);
				else RaceManager.instance.CarLost(RaceManager.instance.car);
				break;
			default:
				return false;
		}
		Host.Run(0.5f);
		return true;
	}

	/// <summary>
	/// A button is clicked; an object that takes pointer events is pressed and released where it
	/// stands; anything else gets a mouse click at its place on screen.
	/// </summary>
	static void Tap(GameObject target)
	{
		Vector2 point = Camera.main != null ? (Vector2)Camera.main.WorldToScreenPoint(target.transform.position) : Vector2.zero;
		if (target.GetComponent<Button>() != null)
		{
			Host.Click(target);
		}
		else if (target.GetComponent<IPointerDownHandler>() != null)
		{
			Host.PointerDown(target, point);
			Host.PointerUp(target, point);
		}
		else
		{
			Host.MouseDown(point);
		}
	}

	/// <summary>The scene; while the game runs, its state and the progress; the IMGUI texts shown.</summary>
	static void Status()
	{
		GameManager game = UnityEngine.Object.FindObjectOfType<GameManager>();
		if (game == null)
		{
			Console.WriteLine("[scene " + Application.loadedLevelName + "]");
		}
		else
		{
			ProgressManager.Levels levels = ProgressManager.instance.levels;
			Console.WriteLine(string.Format("[scene {0} | state {1} | coins {2} | fuel {3} | level {4}-{5}]", Application.loadedLevelName, game.currentState,
				ProgressManager.instance.game.currency, GameEnergyLogic.instance.fuel, levels.active_pack, levels.active_level));
		}
		if (Host.GuiTexts.Count > 0) Console.WriteLine("[on screen: " + string.Join(" | ", Host.GuiTexts) + "]");
	}
}
