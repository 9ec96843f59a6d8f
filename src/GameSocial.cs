using UnityEngine;

/// <summary>
/// Leaderboards and achievements through the platform's Social API.
/// </summary>
public class GameSocial {
	public static readonly GameSocial instance = new GameSocial();

	/// <summary>
	/// A null callback is allowed; authentication still runs.
	/// </summary>
	public void Init(System.Action<bool> callback) {
		Social.localUser.Authenticate((success) => {
			if(callback != null) {
				callback(success);
			}
		});
	}

	public void ShowAchievement() {
		Social.ShowAchievementsUI();
	}

	public void ShowLeaderBoard() {
		Social.ShowLeaderboardUI();
	}

	public void SaveLeaderboard(string id, long score) {
		// The outcome of the report is ignored, here and in SaveAchievement.
		Social.ReportScore(score, id, (success) => {});
	}

	public void SaveAchievement(string id, double percent) {
		Social.ReportProgress(id, percent, (success) => {});
	}
}
