using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's first scene in this process as the program does, with a new Game and its own preferences file,
/// and keeps what the game logs.
/// </summary>
public sealed class Session : IDisposable {
	public readonly string prefs;
	readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;

	public Session(string firstController = "SplashController", string prefs = null) {
		this.prefs = prefs ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
		Console.SetOut(log);
		PlayerPrefs.path = this.prefs;
		// Game is made once per process; the program starts with none loaded.
		typeof(Game).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		Host.Start(firstController);
	}

	/// <summary>Runs commands, one a line, and answers what show printed.</summary>
	public string Run(params string[] commands) {
		StringWriter output = new StringWriter();
		foreach (string command in commands) {
			Host.Run(command, output);
		}
		return output.ToString();
	}

	public string Show() { return Run("show"); }

	public string Log { get { return log.ToString(); } }

	public void Dispose() {
		Console.SetOut(console);
	}

	/// <summary>From a fresh start to the stage board of stage 1, as a first-time player gets there.</summary>
	public void ToBoard() {
		Run("wait 5", "tap", "wait 1", "click HelpNextBtn", "wait 5");
	}

	public void ToBattle() {
		ToBoard();
		Run("click BattleBtn", "wait 3");
	}
}
