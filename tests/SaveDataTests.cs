/*
 * Checks SaveData's rules on scores and unlocks and its round trip through PlayerPrefs. Each test
 * starts from a reset player, no preferences file and a TimeSliceTaskService, and runs frames so
 * that the pending save or load can finish.
 */
using System.Collections;
using GameKit;
using UnityEngine;
using Xunit;

public class SaveDataTests {
	public SaveDataTests() {
		Player.Reset();
		PlayerPrefs.path = null;
		new GameObject("TimeSliceTaskService").AddComponent<TimeSliceTaskService>();
	}

	static BitArray None() { return new BitArray(3); }

	[Fact]
	public void ScoreOnlyRisesAndAClearUnlocksTheNextStageUpToTen() {
		SaveData s = new SaveData();
		Assert.True(s.TryRefreshSaveData(1, 100, false, None()));
		Assert.False(s.TryRefreshSaveData(1, 50, false, None()));
		Assert.Equal(100, s.HighScore(1));
		Assert.Equal(1, s.UnlockedStage);
		// a better score alone is not saved
		Host.Frames(5);
		Assert.Equal("", PlayerPrefs.GetString("saveData"));

		// Clearing stage n unlocks stage n+1, capped at 10, and clearing an earlier stage never
		// lowers the unlocked stage.
		s.TryRefreshSaveData(1, 0, true, None());
		Assert.Equal(2, s.UnlockedStage);
		s.TryRefreshSaveData(9, 0, true, None());
		Assert.Equal(10, s.UnlockedStage);
		s.TryRefreshSaveData(10, 0, true, None());
		Assert.Equal(10, s.UnlockedStage);
		s.TryRefreshSaveData(1, 0, true, None());
		Assert.Equal(10, s.UnlockedStage);
	}

	[Fact]
	public void AClearIsSavedEncryptedAndLoadsBack() {
		SaveData s = new SaveData();
		s.TryRefreshSaveData(3, 1200, true, new BitArray(new[] { true, false, false }));
		// The lower 900 keeps 1200 as the best, while the achievement flags are merged to true,
		// false, true, and the clear of stage 3 unlocks stage 4.
		s.TryRefreshSaveData(3, 900, true, new BitArray(new[] { false, false, true }));
		Host.Frames(5);
		string raw = PlayerPrefs.GetString("saveData");
		Assert.NotEmpty(raw);
		Assert.DoesNotContain("scores", raw);

		SaveData t = new SaveData();
		t.Load();
		// Loading finishes over frames, so the test polls for up to 20 of them.
		for (int i = 0; i < 20 && !t.isLoaded; i++) {
			Host.Frames(1);
		}
		Assert.True(t.isLoaded);
		Assert.Equal(1200, t.HighScore(3));
		bool[] bits = new bool[3];
		t.UnlockedAchievements(3).CopyTo(bits, 0);
		Assert.Equal(new[] { true, false, true }, bits);
		Assert.Equal(4, t.UnlockedStage);
	}
}
