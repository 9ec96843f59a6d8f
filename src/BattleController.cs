/*
 * Runs one stage of play. OnLSWillResume builds the stage, player, optional replay ghost and
 * labels from a BattleParameter, OnLSResume shows them, and Update advances the timer and records
 * the player's path while the state is Play. Items reach the battle through the static Instance to
 * add score or unlock achievements, and the run ends with RequestGameOver or RequestClear; each of
 * these acts only from Play, so the first end request wins. On clear, the recording, score and
 * achievement bits go to the Game save and to GameSocial, and the UI handlers switch between Play
 * and Pause through Time.timeScale.
 */
using UnityEngine;
using System.Collections;
using Map2D;

public class BattleParameter
{
	public ReplayData ReplayData;
	public int Stage;
}

public class BattleController : AppController {
	/// <summary>
	/// Stage loaded when OnLSWillResume gets a null parameter; see GetParameter.
	/// </summary>
	private const int DebugStage = 3;

	public enum StateType
	{
		Play,
		GameOver,
		Clear,
		Pause,
	}

	[SerializeField]
	private GameObject playerPrefab;

	[SerializeField]
	private GameObject replayerPrefab;

	[SerializeField]
	private NumberLabelController scoreLabel;

	[SerializeField]
	private NumberLabelController timeLabel;

	[SerializeField]
	private NumberLabelController highScoreLabel;

	[SerializeField]
	private GameObject[] achievementIconObjects;

	private GameObject stageObject;
	private GameObject playerObject;
	private GameObject replayerObject;
	private Score score;

	private float timeCount;
	private float timeLimit;
	/// <summary>
	/// Achievements taken in this run only, one bit per id; the saved set is read from SaveData and
	/// this set is passed to TryRefreshScore on clear.
	/// </summary>
	private BitArray unlockedAchievements;
	private ReplayData recordingReplayData;
	private StateType state;
	
	public StateType State
	{
		get
		{
			return state;
		}
	}

	public float TimeCount
	{
		get
		{
			return timeCount;
		}
	}

	public float TimeLimit
	{
		get
		{
			return timeLimit;
		}
	}

	private int stage;
	/// <summary>
	/// Saved best score at load; the high-score label changes only once the running base score
	/// passes it.
	/// </summary>
	private int highscoreWhenStart;
	/// <summary>
	/// World-space centre of the start tile, also the first replay sample and the reference point
	/// for the game-over distances.
	/// </summary>
	private Vector3 startingPosition;

	[SerializeField]
	private MusicController musicController;

	/// <summary>
	/// Set in OnLSWillResume and cleared in OnDestroy; item, camera and enemy code reach the battle
	/// through it.
	/// </summary>
	private static BattleController instance = null;

	public static BattleController Instance {
		get
		{
			return instance;
		}
	}

	public GameObject PlayerObject 
	{
		get 
		{
			return playerObject;
		}
	}

	public override bool OnLSWillResume (object parameterObject) {
		BattleParameter parameter = GetParameter(parameterObject);
		instance = this;

		stage = parameter.Stage;

		//初期化
		score = new Score();
		refreshScoreLabel();
		timeCount = 0;
		unlockedAchievements = new BitArray(GameConsts.AchievementCountPerStage, false);
		state = StateType.Play;
		
		//ステージの読み込みと初期化
		GameObject stagePrefab = (GameObject)Resources.Load("Battle/Stage" + parameter.Stage);
		stageObject = (GameObject)Instantiate(stagePrefab);
		stageObject.transform.parent = rootView.transform;

		TileMap tileMap = stageObject.GetComponent<TileMap>();
		tileMap.Deploy();
		foreach (var achievement in stageObject.GetComponentsInChildren<AchievementItemController>(true))
		{
			// Achievements already saved are only grayed: they stay in the stage and can still be
			// taken.
			if (Game.Instance.SaveData.UnlockedAchievements(stage)[achievement.Id])
			{
				achievement.gameObject.GetComponent<SpriteRenderer>().color = Color.gray;
			}
		}
		// Adding 0.5 picks the tile centre, e.g. playerX 4 and playerY 2 become (4.5, 2.5) before
		// the tile-to-world matrix; float.Parse throws if a property is missing or not numeric.
		startingPosition = tileMap.TileToWorldMatrix().MultiplyPoint(new Vector3(float.Parse(tileMap.Properties["playerX"]) + 0.5f, float.Parse(tileMap.Properties["playerY"]) + 0.5f, 0f));
		
		//プレイヤーゴーストの準備
		playerObject = (GameObject)Instantiate(playerPrefab, startingPosition, Quaternion.identity);
		playerObject.transform.parent = rootView.transform;

		//時間制限
		timeLimit = float.Parse(tileMap.Properties["timeLimit"]);
		refreshTimeLabel();
		
		//リプレイ
		recordingReplayData = new ReplayData((int)timeLimit * 60);
		recordingReplayData.Add(0, startingPosition);
		if (parameter.ReplayData != null)
		{
			replayerObject = (GameObject)Instantiate(replayerPrefab, parameter.ReplayData.EvaluatePosition(0f), Quaternion.identity);
			replayerObject.GetComponent<ReplayerController>().ReplayData = parameter.ReplayData;
			replayerObject.transform.parent = rootView.transform;
		}
		
		//HSラベル
		highscoreWhenStart = Game.Instance.SaveData.HighScore(stage);
		highScoreLabel.SetNumber(highscoreWhenStart);
		
		clearView.controller = this;
		
		// Icons show the saved achievements; the loop runs to the saved array's length, so
		// achievementIconObjects needs at least that many entries.
		for (int i = 0; i < Game.Instance.SaveData.UnlockedAchievements(stage).Length; i++)
		{
			achievementIconObjects[i].SetActive(Game.Instance.SaveData.UnlockedAchievements(stage).Get(i));
		}
		
		//環境光
		float defaultAmbientLight = (120f / 255f);
		float ambientLight;
		if (tileMap.Properties.ContainsKey("ambientLight"))
		{
			ambientLight = float.Parse(tileMap.Properties["ambientLight"]) / 255f;
		}
		else
		{
			ambientLight = defaultAmbientLight;
		}
		RenderSettings.ambientLight = new Color(ambientLight, ambientLight, ambientLight);
		// Player light grows as the scene darkens: 2.2 at the default, about 3.18 at ambient 60
		// (2.2 * 195/135), 0 at 255. Takes the first Light found, including inactive ones.
		playerObject.GetComponentsInChildren<Light>(true)[0].intensity = 2.2f * (1f - ambientLight) / (1f - defaultAmbientLight);
		
		clearView.controller = this;

		gameoverView.controller = this;

		return true;
	}

	public override void OnLSResume ()
	{
		// Set before WipeOut so the wipe hides itself when it finishes.
		wipeView.onFinished = () => {
			wipeView.Hide();
		};
		wipeView.WipeOut();

		rootView.SetActive(true);
		Camera.main.GetComponent<CameraController>().Resume(stageObject);

		musicController.Play("battle");

		isLoaded = true;
	}

	private bool isLoaded;

	public override void OnLSStop() 
	{
		isLoaded = false;
		
		rootView.SetActive(false);
		musicController.Stop();
	}
	
	public override void OnLSDestroy()
	{
		MortalObjectManager.Release();

		if (playerObject != null)
		{
			Destroy(playerObject);
			playerObject = null;
		}
		
		if (stageObject != null)
		{
			Destroy(stageObject);
			stageObject = null;
		}

		if (replayerObject != null)
		{
			Destroy(replayerObject);
			replayerObject = null;
		}
	}

	private void OnDestroy()
	{
		instance = null;
	}

	void Update () 
	{
		base.Update();

		// While isLoaded is false one frame is skipped before timing and recording go on; OnLSStop
		// clears the flag and OnLSResume sets it.
		if (!isLoaded)
		{
			isLoaded = true;
			return;
		}

		if (state != StateType.Play)
			return;

		timeCount += Time.deltaTime;

		// Frames with zero deltaTime add no replay sample and leave the label alone; timeCount is
		// the sample's timestamp.
		if (Time.deltaTime > 0)
		{
			refreshTimeLabel();
			
			recordingReplayData.Add(timeCount, playerObject.transform.position);
		}

		if (timeCount >= timeLimit)
		{
			RequestGameOver();
		}
	}

	public void IncreaseScore(int s)
	{
		if (state != StateType.Play)
			return;
		score.Increase(s);
		refreshScoreLabel();
		refreshHighscoreLabel();
	}

	/// <summary>
	/// id indexes both the bit array and the icon array, so it must be below both lengths; a
	/// repeated id sets the same bit again.
	/// </summary>
	public void UnlockAchievement(int id)
	{
		if (state != StateType.Play)
			return;
		unlockedAchievements.Set(id, true);

		achievementIconObjects[id].SetActive(true);
	}

	/// <summary>
	/// Needs an object tagged Goal; the view gets the start-to-goal and player-to-goal distances.
	/// The fail music and view follow after a 1 s delay.
	/// </summary>
	public void RequestGameOver()
	{
		if (state != StateType.Play)
			return;
		
		state = StateType.GameOver;
		Vector3 goalPosition = GameObject.FindGameObjectWithTag("Goal").transform.position;
		gameoverView.SetData(Vector3.Distance(startingPosition, goalPosition), Vector3.Distance(playerObject.transform.position, goalPosition));
		musicController.Stop();
		
		DelayTask.Request(() => {
			musicController.Play("fail");
			gameoverView.Show();
		}, 1.0f);
	}

	public void RequestClear()
	{
		if (state != StateType.Play)
			return;

		// Uses the base score read before SetRemainTime, while the replay and the save below use
		// score.Value() after it.
		int newHighscore = Mathf.Max(highscoreWhenStart, score.BaseValue);
		state = StateType.Clear;
		
		//リプレイ保存
		recordingReplayData.Completed = true;
		
		//ScorePanel表示
		score.SetRemainTime(timeLimit - timeCount);
		recordingReplayData.Score = score.Value();
		
		// Read before the save calls so clearView is told whether every stage was already unlocked
		// before this clear.
		int unlockedStageBeforeClear = Game.Instance.SaveData.UnlockedStage;
		Game.Instance.SetReplayData(stage, recordingReplayData);
		Game.Instance.TryRefreshScore(stage, score.Value(), true, unlockedAchievements);

		// Sends the saved high score for the stage after TryRefreshScore has run.
		GameSocial.instance.SaveLeaderboard("leaderboard" + stage,Game.Instance.SaveData.HighScore(stage));
		GameSocial.instance.SaveAchievement("achievement" + stage, GetAchievementPercent());

		
		clearView.SetData(score, newHighscore, Game.Instance.SaveData.UnlockedAchievements(stage), unlockedStageBeforeClear == GameConsts.StageCount);
		
		musicController.Play("success");
		clearView.Show();
	}

	/// <summary>
	/// Counts set bits in the saved set for this stage and divides by AchievementCountPerStage,
	/// e.g. 2 of 3 gives about 66.67.
	/// </summary>
	private float GetAchievementPercent()
	{
		int numUnlocked = 0;
		foreach(var gotAchievement in Game.Instance.SaveData.UnlockedAchievements(stage))
		{
			if ((bool)gotAchievement)
				numUnlocked++;
		}		

		return ((float)numUnlocked / GameConsts.AchievementCountPerStage)* 100f;
	}

	#region 表示更新
	
	private void refreshScoreLabel()
	{
		scoreLabel.SetNumber(score.BaseValue);
	}

	private void refreshHighscoreLabel()
	{
		int newScore = score.BaseValue;
		if (highscoreWhenStart < newScore)
		{
			highScoreLabel.SetNumber(newScore);
		}
	}

	private void refreshTimeLabel()
	{
		// Clamped at 0 and truncated for display, e.g. 12.8 remaining shows 12.
		float remainTime = timeLimit - timeCount;
		if (remainTime < 0)
			remainTime = 0;
		timeLabel.SetNumber((int)remainTime);
	}
	#endregion

	#region UI
	
	public ClearView clearView;

	public GameoverView gameoverView;
	public PauseView pauseView;
	
	public void OnTapHome()
	{
		// Only the time scale is restored: the state stays Pause, so the battle does not run again
		// before it is stopped, and HideView hides the pause view.
		Time.timeScale = 1f;
		HideView();
		appLocate.GoTitle();
	}
	
	public void OnTapRetry()
	{
		// Time.timeScale goes back to 1 for the wipe; a paused battle stays paused until the switch.
		Time.timeScale = 1f;
		wipeView.onFinished = () => {
			HideView();
			appLocate.GoRetry(stage);
		};
		wipeView.WipeIn();
	}
	
	/// <summary>
	/// Unlike OnTapRetry, the views hide and the switch is requested at once, without waiting for
	/// the wipe's onFinished.
	/// </summary>
	public void OnTapNext()
	{
		wipeView.WipeIn();
		HideView();
		appLocate.GoSelect(stage + 1);
	}
	
	public void OnTapPlay()
	{
		Resume();
	}
	
	/// <summary>
	/// In Play the back button pauses; otherwise Resume acts only from Pause, so in Clear or
	/// GameOver back does nothing.
	/// </summary>
	public override void OnPushBack()
	{
		if (state == StateType.Play)
		{
			OnPushPause();
		}
		else
		{
			Resume();
		}
	}
	
	private void Resume()
	{
		if (state == StateType.Pause)
		{
			pauseView.Hide();
			Time.timeScale = 1f;
			state = StateType.Play;
		}
	}
	
	/// <summary>
	/// A null parameter gives DebugStage and any replay stored for it; any other object is cast and
	/// throws if it is not a BattleParameter.
	/// </summary>
	private BattleParameter GetParameter(object parameter)
	{
		if (parameter == null)
		{
			BattleParameter bp = new BattleParameter();
			bp.Stage = DebugStage;
			Game.Instance.ReplayData.TryGetValue(bp.Stage, out bp.ReplayData);
			return bp;
		}
		else
		{
			return (BattleParameter)parameter;
		}
	}
	
	/// <summary>
	/// Hides only the view for the current state; in Play nothing is hidden.
	/// </summary>
	private void HideView()
	{
		switch (state)
		{
		case StateType.Clear:
			clearView.Hide();
			break;
		case StateType.GameOver:
			gameoverView.Hide();
			break;
		case StateType.Pause:
			pauseView.Hide();
			break;
		}
	}
	
	public void OnPushPause()
	{
		if (state == StateType.Play)
		{
			pauseView.Show();
			Time.timeScale = 0f;
			state = StateType.Pause;
		}
	}

	/// <summary>
	/// Going to the background pauses a running battle.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus == true)
			OnPushPause();
	}
	
	#endregion
}
