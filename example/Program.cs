using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: builds the first scene, then reads one command a line (see Host) until the input ends or the game quits.
/// Usage: Example [FirstController] [--prefs FILE]
/// </summary>
public static class Program {
	public static void Main(string[] args) {
		string first = "SplashController", prefs = "PlayerPrefs.txt";
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--prefs" && i + 1 < args.Length) {
				prefs = args[++i];
			} else {
				first = args[i];
			}
		}
		PlayerPrefs.path = Path.GetFullPath(prefs);
		Host.Start(first);
		string line;
		while (!Player.quit && (line = Console.ReadLine()) != null) {
			Host.Run(line, Console.Out);
		}
		// Unity writes the preferences on quit.
		PlayerPrefs.Save();
	}
}
