using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Plays the game as a person would: the host program started, the commands typed on its standard input, the screen read back.
public static class Game
{
	public static string NewPrefs() => Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

	// Saved settings as a later launch finds them, written through GameSaver.
	public static string Saved(params (string name, string value)[] values)
	{
		lock (typeof(Game))
		{
			string prefs = NewPrefs();
			Environment.SetEnvironmentVariable("PLAYER_PREFS", prefs);
			UnityEngine.PlayerPrefs.Load();
			GameSaver.Instance.Setup();
			foreach (var (name, value) in values)
				GameSaver.Instance.Save(name, value);
			return prefs;
		}
	}

	// What each show printed that begins so: a screen ("scene") or an object ("NAME:").
	public static List<string> Shown(string screen, string start) => Regex.Split(screen, @"\n(?=\S)").Where(b => b.StartsWith(start)).ToList();

	// The world position that show printed for an object.
	public static float[] Position(string shown) => shown.Split("position (")[1].Split(")")[0].Split(", ").Select(float.Parse).ToArray();

	// With VR on: the head turned 30 degrees turns the ship, the Recenter button clears the pose, looking at the button holds the heading with the head turned again, and looking away lets the head turn it on.
	public static string Recenter(string ship) => $"head 30 0 0\nwait 0.5\nshow {ship}\npress Recenter\nwait 0.5\nshow {ship}\nhead 30 0 0\ngaze Recenter\nwait 0.5\nshow {ship}\npress Recenter\ngaze\nhead 30 0 0\nwait 0.5\nshow {ship}";

	// The ship held the heading that the turned head gave it, each time the Recenter commands showed it, until the gaze left the button.
	public static void HeldAfterRecenter(string screen, string ship)
	{
		var shown = Shown(screen, ship + ":").TakeLast(4).ToList();
		Assert.All(shown.Take(3), held => Assert.Contains("rotation (0.00, 45.00, 0.00)", held));
		Assert.Contains("rotation (0.00, 90.00, 0.00)", shown[3]);
	}

	public static string Play(string prefs, string commands)
	{
		var start = new ProcessStartInfo("dotnet", "\"" + typeof(Host.Program).Assembly.Location + "\"")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			WorkingDirectory = Path.GetTempPath(),
		};
		start.Environment["PLAYER_PREFS"] = prefs;
		using Process host = Process.Start(start);
		var log = host.StandardError.ReadToEndAsync();
		var screen = host.StandardOutput.ReadToEndAsync();
		host.StandardInput.Write(commands + "\nquit\n");
		host.StandardInput.Close();
		host.WaitForExit();
		string tail = log.Result.Length > 3000 ? log.Result.Substring(log.Result.Length - 3000) : log.Result;
		Assert.True(host.ExitCode == 0, "the host failed:\n" + tail);
		return screen.Result;
	}
}
