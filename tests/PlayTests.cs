/*
 * Plays the game end to end through Session, which feeds the host's command loop text commands
 * such as wait, tap, click, touch, hit and back, and reads state back from what show prints. Each
 * test opens its own Session, so Game and the preferences start new. Label pulls a number out of
 * that printed text, and PlayerPosition gives the world position of the first PlayerController
 * found.
 */
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The game played through, part by part, on the example's scenes and command loop as a player would.
/// </summary>
public class PlayTests {
	/// <summary>
	/// Matches "label &lt;name&gt;: " followed by digits and commas and drops the commas before
	/// parsing, so "00,005,000" gives 5000; a missing label makes the parse fail.
	/// </summary>
	static int Label(string show, string name) {
		return int.Parse(Regex.Match(show, "label " + name + ": ([0-9,]+)").Groups[1].Value.Replace(",", ""));
	}

	static Vector3 PlayerPosition() {
		// Only the first PlayerController is taken, so the tests expect a single player craft in
		// the scene.
		return Object.FindObjectsOfType<PlayerController>()[0].transform.position;
	}

	[Fact]
	public void StartShowsTheLogoThenOpensTheTitle() {
		using (Session s = new Session()) {
			s.Run("wait 1");
			Assert.Contains("controller: SplashController", s.Show());
			s.Run("wait 4");
			string show = s.Show();
			Assert.Contains("controller: TitleController", show);
			Assert.Contains("shown: TopView", show);
			Assert.Contains("music: title", show);
		}
	}

	[Fact]
	public void TitleStartsWithHelpAndAsksBeforeQuitting() {
		using (Session s = new Session()) {
			s.Run("wait 5");
			// Before the first tap the help button doesn't exist, so the click answers "no
			// HelpBtn"; the tap then opens HelpView over TopView.
			Assert.Contains("no HelpBtn", s.Run("click HelpBtn"));
			s.Run("tap", "wait 1");
			Assert.Contains("shown: TopView, HelpView", s.Show());
			s.Run("back", "wait 1");
			// The newline after TopView shows that it is the only view left.
			Assert.Contains("shown: TopView\n", s.Show());
			// Back on the bare title opens the quit dialog and stops time; cancelling restarts
			// time, and a second back closes a dialog the first one opened.
			string show = s.Run("back", "show");
			Assert.Contains("QuitView", show);
			Assert.Contains("timeScale: 0", show);
			show = s.Run("click QuitCancelBtn", "show");
			Assert.DoesNotContain("QuitView", show);
			Assert.Contains("timeScale: 1", show);
			show = s.Run("back", "back", "show");
			Assert.DoesNotContain("QuitView", show);
			Assert.Contains("timeScale: 1", show);
			s.Run("back", "click QuitBtn");
			Assert.True(Player.quit);
		}
	}

	[Fact]
	public void HelpTurnsItsPagesAndLeadsToTheStageSelect() {
		using (Session s = new Session()) {
			s.Run("wait 5", "tap", "wait 2");
			Transform grid = GameObject.Find("HelpGrid").transform;
			float center = GameObject.Find("HelpScrollView").transform.position.x;
			// Two right clicks reach page 3 and one left click returns to page 2; each time that
			// page's x must match the scroll view's centre to three decimals.
			s.Run("click HelpRightBtn", "click HelpRightBtn");
			Assert.Equal(center, grid.Find("3").position.x, 3);
			s.Run("click HelpLeftBtn");
			Assert.Equal(center, grid.Find("2").position.x, 3);
			s.Run("click HelpNextBtn", "wait 5");
			Assert.Contains("shown: SelectView, StageBoardView", s.Show());
		}
	}

	[Fact]
	public void HelpPagesFollowTheDeviceLanguage() {
		CultureInfo culture = CultureInfo.CurrentUICulture;
		try {
			// Each culture is paired with the prefix of the expected help sprite: a traditional
			// Chinese culture gets Taiwan, and French, a language the game does not name, gets the
			// Japanese pages.
			foreach (string[] pair in new string[][] { new[] { "en-US", "English" }, new[] { "zh-CN", "Chinese" }, new[] { "zh-TW", "Taiwan" }, new[] { "fr-FR", "Japanese" } }) {
				CultureInfo.CurrentUICulture = new CultureInfo(pair[0]);
				using (Session s = new Session()) {
					s.Run("wait 5", "tap", "wait 1");
					Assert.Equal(pair[1] + "Description9", GameObject.Find("HelpGrid").transform.Find("9/Description").GetComponent<UI2DSprite>().sprite2D.name);
				}
			}
		} finally {
			// Restores the culture so that later tests in the process run under the original one.
			CultureInfo.CurrentUICulture = culture;
		}
	}

	[Fact]
	public void StageSelectMovesTheMarkerAndShowsTheBoard() {
		using (Session s = new Session()) {
			s.ToBoard();
			string show = s.Show();
			Assert.Contains("label StageNumber: 01", show);
			Assert.Contains("label StageHighScore: 00,000,000", show);
			Assert.Contains("sprite StageName: Stage1", show);
			// The marker starts on the first stage button, and stage 2 is still locked, so Btn2 is
			// not there to click.
			Assert.Equal(GameObject.Find("Btn1").transform.position, GameObject.Find("Medjed").transform.position);
			Assert.Contains("no Btn2", s.Run("click Btn2"));
			s.Run("click CancelBtn", "wait 1");
			Assert.DoesNotContain("StageBoardView", s.Show());
			s.Run("click Btn1", "wait 1");
			Assert.Contains("StageBoardView", s.Show());
			s.Run("click SelectBackBtn", "wait 1");
			Assert.Contains("TopView", s.Show());
		}
		// a saved unlocked stage of 0 still shows stage 1
		PlayerPrefs.path = Path.GetTempFileName();
		// The save is written into the preferences file before the session starts, so the game
		// reads it on load.
		GameKit.PrefUtil.SetValue("saveData", "{\"unlockedStage\":0}");
		PlayerPrefs.Save();
		using (Session s = new Session(prefs: PlayerPrefs.path)) {
			s.ToBoard();
			Assert.Contains("stages: Btn1\n", s.Show());
		}
	}

	[Fact]
	public void BattleScoresItemsAndTheCraftAnswersTapsAndBlocks() {
		using (Session s = new Session()) {
			s.ToBattle();
			string show = s.Show();
			Assert.Contains("controller: BattleController", show);
			Assert.Contains("music: battle", show);
			// The remaining time is checked as a range of whole seconds instead of one exact
			// value.
			Assert.InRange(Label(show, "TimeLabel"), 16, 18);
			Assert.True(PlayerPosition().x > 4f);
			show = s.Run("touch ScoreItem", "touch Achievement1", "show");
			Assert.Contains("label ScoreLabel: 00,005,000", show);
			Assert.Contains("sprite AchievementIcon1: Achievement1", show);

			// The craft starts climbing; a tap turns it downward, a bounce block keeps it moving,
			// a plain block almost stops it and another tap sets it going again.
			Rigidbody2D body = Object.FindObjectsOfType<PlayerController>()[0].rigidbody2D;
			Assert.True(body.velocity.y > 0);
			s.Run("tap", "wait 1");
			Assert.True(body.velocity.y < 0);
			s.Run("hit BoundBlock", "wait 1");
			Assert.True(body.velocity.magnitude > 1f);
			s.Run("hit Block", "wait 2");
			Assert.True(body.velocity.magnitude < 0.5f);
			s.Run("tap", "wait 1");
			Assert.True(body.velocity.magnitude > 1f);

			// A breakable block leaves two broken pieces behind.
			s.Run("hit BreakableBlock");
			Assert.Equal(2, Object.FindObjectsOfType<BrokenBlockController>().Length);
			// While invincible, touching an enemy doesn't end play; after five more seconds the
			// same touch leads to the game-over view.
			s.Run("touch InvincibleItem", "touch Enemy");
			Assert.Equal(BattleController.StateType.Play, BattleController.Instance.State);
			s.Run("wait 5", "touch Enemy", "wait 2");
			Assert.Contains("shown: GameoverView", s.Show());
		}
	}

	[Fact]
	public void ClearCountsTheTimeBonusSavesReportsAndOpensTheNextStage() {
		using (Session s = new Session()) {
			s.ToBattle();
			s.Run("touch ScoreItem", "touch Achievement0", "touch Goal", "wait 4");
			string show = s.Show();
			Assert.Contains("shown: ClearView", show);
			Assert.Contains("label Rest: 000", show);
			Assert.Contains("sprite NewIcon(Clone): New", show);
			int score = Label(show, "ClearScore");
			// The clear score must exceed the 5000 from the item plus ten seconds of time bonus,
			// so the remaining time is added in.
			Assert.True(score > 5000 + 10 * Score.TimeBonusPerSec);
			Assert.Equal(score, Game.Instance.SaveData.HighScore(1));
			Assert.Equal(2, Game.Instance.SaveData.UnlockedStage);
			// Only achievement 0 was touched, so only the first of the three flags is set.
			Assert.Equal(new bool[] { true, false, false }, Game.Instance.SaveData.UnlockedAchievements(1).Cast<bool>());
			Assert.Equal(score, Social.scores["leaderboard1"]);
			s.Run("click NextBtn", "wait 5");
			Assert.Contains("label StageNumber: 02", s.Show());
		}
	}

	[Fact]
	public void RetryAfterAClearRacesTheBestRunsGhost() {
		using (Session s = new Session()) {
			s.ToBattle();
			s.Run("touch Goal", "wait 4", "click RetryBtn", "wait 3");
			Assert.Contains("controller: BattleController", s.Show());
			// After a clear, a retry puts the best run's ghost on the stage; one more second must
			// carry it further right.
			Vector3 ghost = Object.FindObjectsOfType<ReplayerController>()[0].transform.position;
			s.Run("wait 1");
			Assert.True(Object.FindObjectsOfType<ReplayerController>()[0].transform.position.x > ghost.x);
		}
	}

	[Fact]
	public void ClearWithTheLastStageOpenHasNoNextButton() {
		using (Session s = new Session()) {
			s.ToBoard();
			// Clearing stage 9 opens stage 10, so a clear then has no next button and the retry
			// button takes the x of -90.
			Game.Instance.TryRefreshScore(9, 0, true, new BitArray(3));
			s.Run("click BattleBtn", "wait 3", "touch Goal", "wait 4");
			Assert.Contains("no NextBtn", s.Run("click NextBtn"));
			Assert.Equal(-90f, GameObject.Find("RetryBtn").transform.localPosition.x);
		}
	}

	[Fact]
	public void GameOverShowsTheDistancesAndRetryGoesThroughTheTitle() {
		using (Session s = new Session()) {
			s.ToBattle();
			// The start point is fixed at (1.5, 3.5, 0), and both printed distances are rounded up
			// with CeilToInt.
			Vector3 start = new Vector3(1.5f, 3.5f, 0f);
			// Steps one frame at a time until play ends by itself, so the player's position is
			// captured at the moment of failure.
			while (BattleController.Instance.State == BattleController.StateType.Play) {
				Host.Frames(1);
			}
			Vector3 player = PlayerPosition(), goal = GameObject.FindGameObjectWithTag("Goal").transform.position;
			s.Run("wait 1.5");
			string show = s.Show();
			Assert.Contains("shown: GameoverView", show);
			Assert.Contains("music: fail", show);
			Assert.Equal(Mathf.CeilToInt(Vector3.Distance(start, goal)), Label(show, "Total"));
			Assert.Equal(Mathf.CeilToInt(Vector3.Distance(player, goal)), Label(show, "Balance"));
			s.Run("click GameoverRetryBtn", "wait 3");
			show = s.Show();
			Assert.DoesNotContain("GameoverView", show);
			// Retrying through the title starts a new battle with the clock near its full limit
			// again.
			Assert.InRange(Label(show, "TimeLabel"), 16, 19);
		}
	}

	[Fact]
	public void BackAndBackgroundPauseTheBattle() {
		using (Session s = new Session()) {
			s.ToBattle();
			string show = s.Run("back", "show");
			Assert.Contains("shown: PauseView", show);
			Assert.Contains("timeScale: 0", show);
			Vector3 paused = PlayerPosition();
			s.Run("wait 2");
			// With timeScale 0 the player does not move during the two-second wait.
			Assert.Equal(paused, PlayerPosition());
			Assert.Contains("timeScale: 1", s.Run("click PlayBtn", "show"));
			// Sending the game to the background and back also leaves the battle on the pause view
			// with time stopped.
			show = s.Run("pause", "resume", "show");
			Assert.Contains("shown: PauseView", show);
			Assert.Contains("timeScale: 0", show);
			Assert.Contains("timeScale: 1", s.Run("back", "show"));
			// home from a pause in the last frame of the time limit: the stopped battle stays paused
			while (BattleController.Instance.TimeLimit - BattleController.Instance.TimeCount > 0.01f) {
				Host.Frames(1);
			}
			s.Run("back", "click PauseHomeBtn", "wait 2", "tap", "wait 5", "click BattleBtn", "wait 3");
			show = s.Show();
			Assert.Contains("controller: BattleController", show);
			Assert.DoesNotContain("GameoverView", show);
		}
	}

	[Fact]
	public void SaveDataSurvivesARestart() {
		string prefs;
		int score;
		using (Session s = new Session()) {
			s.ToBattle();
			s.Run("touch Goal", "wait 4");
			score = Game.Instance.SaveData.HighScore(1);
			prefs = s.prefs;
			PlayerPrefs.Save();
		}
		// The raw field name doesn't appear in the preferences file, as the save is not stored as
		// plain text.
		Assert.DoesNotContain("scores", File.ReadAllText(prefs));
		using (Session s = new Session(prefs: prefs)) {
			// On restart the help button is present at once and the board opens on stage 2, the
			// stage the earlier clear unlocked.
			s.Run("wait 5", "click HelpBtn", "wait 1");
			Assert.Contains("HelpView", s.Show());
			s.Run("click HelpBackBtn", "wait 1", "tap", "wait 5");
			Assert.Contains("label StageNumber: 02", s.Show());
			s.Run("click Btn1", "wait 2");
			Assert.Equal(score, Label(s.Show(), "StageHighScore"));
		}
	}

	[Fact]
	public void TestScenesSwitchTheThirdRefusesAndTheTaskChainKeepsItsIntervals() {
		using (Session s = new Session("TestScene1Controller")) {
			s.Run("wait 1", "click Scene2Btn", "wait 1");
			Assert.Contains("controller: TestScene2Controller", s.Show());
			Assert.Contains("TestScene2Controller : switching success", s.Log);
			s.Run("click Scene3Btn", "wait 1");
			Assert.Contains("TestScene3Controller : switching false", s.Log);
			Assert.Contains("controller: TestScene2Controller", s.Show());
			s.Run("click Scene1Btn", "wait 1", "click Scene1Btn", "wait 1");
			// Reads the service's private param by reflection; the two visits to scene 1 leave its
			// counter at 2.
			TestParam param = (TestParam)typeof(TestLocateService).GetField("param", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
				.GetValue(GameObject.Find("TestLocateService").GetComponent<TestLocateService>());
			Assert.Equal(2, param.countupNum);
			s.Run("click TaskChainBtn", "wait 9");
			// Collects the times the chain's five tasks print and expects offsets of 0, 3, 5, 5
			// and 7.5 seconds from the first, to one decimal place.
			float[] times = Regex.Matches(s.Log, @"this is task\d / Time : ([0-9.]+)").Select((m) => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();
			Assert.Equal(5, times.Length);
			float[] expected = { 0f, 3f, 5f, 5f, 7.5f };
			for (int i = 0; i < 5; i++) {
				Assert.Equal(expected[i], times[i] - times[0], 1);
			}
		}
	}
}
