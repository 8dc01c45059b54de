// The host's part as a console program: it registers the scenes that Scenes builds, starts one,
// steps frames, and plays the player's and the physics' part from commands typed on standard input.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	const string Help = "commands: tap <object> | hold <object> <seconds> | button <label> | key <key> [seconds] | scroll <0..1> | wait <seconds> | show | finish | lost | coin | ram | crash | hit <damage> | quit";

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
			case "hold":
				float held = 0;
				string name = rest;
				if (command == "hold" && !SplitSeconds(rest, out name, out held)) return false;
				GameObject target = GameObject.Find(name);
				if (target == null)
				{
					Console.WriteLine("no active object named \"" + name + "\"");
					return true;
				}
				if (command == "tap") Tap(target);
				else Hold(target, held);
				break;
			case "button":
				if (!Host.GuiTexts.Contains(rest))
				{
					Console.WriteLine("no button \"" + rest + "\" on screen");
					return true;
				}
				Host.ClickGui(rest);
				break;
			case "key":
				KeyCode key;
				string keyName = rest;
				float keyHeld = 0;
				if (rest.Contains(" ") && !SplitSeconds(rest, out keyName, out keyHeld)) return false;
				if (!Enum.TryParse(keyName, true, out key)) return false;
				if (keyHeld > 0)
				{
					Host.KeyDown(key);
					Host.Run(keyHeld);
					Host.KeyUp(key);
				}
				else Host.PressKey(key);
				break;
			case "scroll":
				float position;
				ScrollRect scroll = UnityEngine.Object.FindObjectOfType<ScrollRect>();
				if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out position)) return false;
				if (scroll == null)
				{
					Console.WriteLine("nothing to scroll");
					return true;
				}
				scroll.horizontalNormalizedPosition = position;
				break;
			case "wait":
				float seconds;
				if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return false;
				Host.Run(seconds);
				return true;
			case "show":
				foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>())
					if (root.parent == null) Show(root);
				return true;
			case "finish":
			case "lost":
			case "coin":
			case "ram":
			case "crash":
			case "hit":
				float damage = 0;
				if (command == "hit" && !float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out damage)) return false;
				RaceManager race = RaceManager.instance;
				if (race == null)
				{
					Console.WriteLine("no race is running");
					return true;
				}
				if (command == "finish") race.CarFinished(race.car);
				else if (command == "lost") race.CarLost(race.car);
				else if (command == "coin") race.coins++;
				else if (command == "ram") race.enemiesRammed++;
				else if (command == "crash") race.obstaclesCrashed++;
				else race.carController.Hit(damage);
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
		Vector2 point = ScreenPoint(target);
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

	/// <summary>"name 2.5": the name before the last space, and the seconds after it.</summary>
	static bool SplitSeconds(string text, out string name, out float seconds)
	{
		int space = text.LastIndexOf(' ');
		name = space < 0 ? text : text.Substring(0, space);
		seconds = 0;
		return space > 0 && float.TryParse(text.Substring(space + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds);
	}

	static Vector2 ScreenPoint(GameObject target)
	{
		return Camera.main != null ? (Vector2)Camera.main.WorldToScreenPoint(target.transform.position) : Vector2.zero;
	}

	/// <summary>Presses an object where it stands, lets the game run, and releases it.</summary>
	static void Hold(GameObject target, float seconds)
	{
		Vector2 point = ScreenPoint(target);
		Host.PointerDown(target, point);
		Host.Run(seconds);
		Host.PointerUp(target, point);
	}

	/// <summary>The active texts and labels under an object, and its gauges that are not full, in scene order.</summary>
	static void Show(Transform t)
	{
		if (!t.gameObject.activeInHierarchy) return;
		Text text = t.GetComponent<Text>();
		UILabel label = t.GetComponent<UILabel>();
		Image image = t.GetComponent<Image>();
		if (text != null && text.enabled) Console.WriteLine(t.name + ": " + text.text);
		if (label != null && label.enabled) Console.WriteLine(t.name + ": " + label.text);
		if (image != null && image.enabled && image.fillAmount < 1) Console.WriteLine(t.name + ": " + Mathf.RoundToInt(image.fillAmount * 100) + "%");
		foreach (Transform child in t) Show(child);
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
