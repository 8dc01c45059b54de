/*
 * Starts the built example program as a separate dotnet process and writes commands to its
 * standard input. The tests then compare its printed lines. The child gets the test's PlayerPrefs
 * path through PLAYERPREFS_PATH, so its saves land in the file this test owns.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ExampleTests : EngineTest
{
	/// <summary>Runs the example program with the commands on standard input; its output lines.</summary>
	static string[] RunExample(string commands)
	{
		string dir = AppContext.BaseDirectory;
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(dir, "Examples.dll"))
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			WorkingDirectory = dir
		};
		start.Environment["PLAYERPREFS_PATH"] = PlayerPrefs.path;
		using (Process example = Process.Start(start))
		{
			// Closing input after writing lets the program see end of input and exit.
			example.StandardInput.Write(commands);
			example.StandardInput.Close();
			// Output is read to the end before WaitForExit, so the child never blocks on a full
			// pipe. Carriage returns and blank lines are dropped.
			string[] output = example.StandardOutput.ReadToEnd().Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0).ToArray();
			example.WaitForExit();
			return output;
		}
	}

	/// <summary>
	/// Runs the README's sample race through the example program, fed on standard input as the
	/// README shows, and expects the README's transcript.
	/// </summary>
	[Fact]
	public void Example_PlaysTheReadmesSampleRace_AndPrintsTheCoinsAndProgressOfTheRoundTrip()
	{
		string[] readme = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "../../../../README.md"));
		// The sample is the indented shell line that starts with "    $ printf" and pipes into
		// dotnet run. Its commands sit between the first pair of single quotes, with each literal
		// \n turned into a newline.
		int at = Array.FindIndex(readme, l => l.StartsWith("    $ printf") && l.EndsWith("| dotnet run --project examples"));
		string commands = readme[at].Split('\'')[1].Replace("\\n", "\n");
		// The expected transcript is the lines after it up to the first blank line, with four
		// spaces of indentation removed.
		string[] expected = readme.Skip(at + 1).TakeWhile(l => l.Length > 0).Select(l => l.Substring(4)).ToArray();
		Assert.Equal(expected, RunExample(commands));
		Assert.Contains("119", File.ReadAllText(PlayerPrefs.path));
	}

	[Fact]
	public void Example_HoldsTheTurboAndPicksUpACoin_AndShowPrintsTheHud()
	{
		// Only lines from the echoed "> show" on are checked, so earlier output cannot satisfy the
		// asserts.
		string[] shown = RunExample("tap Cell 1-1\ntap Start\nwait 4\nhold RightHandControlls/Turbo 2\ncoin\nshow\n").SkipWhile(l => l != "> show").ToArray();
		Assert.Contains("Coins: 1", shown);
		Assert.Contains("Turbo: 50%", shown);
		Assert.Contains("Position: 1/4", shown);
	}
}
