using System.Collections.Generic;
using UnityEngine;
using static Make;

/// <summary>
/// What Unity's scene files hold: each scene's objects, built in code, with the fields set as the inspector would.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Both lists keep the same order, index for index; LocateService gets copies, so these stay
	/// unchanged.
	/// </summary>
	static readonly List<string> controllers = new List<string> { "SplashController", "TitleController", "BattleController", "TestScene1Controller", "TestScene2Controller", "TestScene3Controller" };
	static readonly List<string> sceneNames = new List<string> { "Splash", "Title", "Battle", "TestScene1", "TestScene2", "TestScene3" };

	public static void Register(string firstController) {
		// The lambda captures firstController, so every later load of Main starts from the same
		// controller.
		Player.scenes["Main"] = () => MainScene(firstController);
		Player.scenes["Splash"] = Splash;
		Player.scenes["Title"] = Title;
		Player.scenes["Battle"] = Battle;
		for (int i = 1; i <= 3; i++) {
			// The copy n is needed because all the lambdas would otherwise share the one loop
			// variable and see its value after the loop, 4.
			int n = i;
			Player.scenes["TestScene" + n] = () => TestScene(n);
		}
	}

	static void MainScene(string firstController) {
		// Assets are registered here, before any scene that uses Assets.player, ghost, torch,
		// bonus or newIcon, so Main must load first.
		Assets.Register();
		GameObject locate = Obj("LocateService");
		Add<GameKit.LocateService>(locate, "controllerNameList", new List<string>(controllers), "sceneNameList", new List<string>(sceneNames), "firstController", firstController);
		Add<AppLocateService>(Obj("AppLocateService"), "locate", locate.GetComponent<GameKit.LocateService>());
		Add<GameKit.TimeSliceTaskService>(Obj("TimeSliceTaskService"));
		Add<GameKit.TaskChainService>(Obj("TaskChainService"));
		Add<MortalObjectManager>(Obj("MortalObjectManager"));
		GameObject wipe = Obj("Wipe");
		Add<UIPanel>(wipe, "anchorCamera", Add<Camera>(wipe));
		Add<Animator>(wipe);
		Add<WipeView>(wipe, "usingSetActive", false);
		// The test services exist only when the run starts from a test scene.
		if (firstController.StartsWith("TestScene")) {
			Add<TestLocateService>(Obj("TestLocateService"));
			GameObject chain = Obj("TestTaskChainService");
			Button("TaskChainBtn", chain, Add<TestTaskChainService>(chain), "OnClick");
		}
	}

	static void Splash() {
		GameObject camera = Obj("Camera");
		camera.tag = "MainCamera";
		Add<Camera>(camera);
		GameObject controller = Obj("SplashController");
		GameObject root = Obj("SplashRoot", controller);
		SplashController splash = Add<SplashController>(controller, "rootView", root);
		GameObject logo = Obj("Logo", root);
		Add<Logo>(logo, "controller", splash);
		// The logo starts in Logo.Show. Assets.RegisterClips gives that clip OnStartSound at 0.2 s
		// and OnFinishSlpash at 2.5 s.
		Add<Animator>(logo, "state", "Logo.Show");
		Add<AudioSource>(logo, "clip", new AudioClip { name = "logo" });
	}

	static GameObject View<T>(string name, GameObject parent) where T : View {
		GameObject g = Obj(name, parent);
		Add<Animator>(g);
		// The views built here hide through SetActive, unlike the Wipe view in MainScene, which is
		// given false.
		Add<T>(g, "usingSetActive", true);
		return g;
	}

	static void Pyramids(GameObject parent) {
		GameObject pyramids = Obj("Pyramids", parent);
		Add<PyramidsController>(pyramids);
		for (int i = 0; i < 3; i++) {
			// An empty sprite name keeps the pyramids out of Host.Show's sprite lines; they are
			// reported through their colour instead.
			Sprite("Pyramid" + i, pyramids, "");
		}
	}

	static void Title() {
		GameObject controller = Obj("TitleController");
		GameObject root = Obj("TitleRoot", controller);
		TitleController title = Add<TitleController>(controller, "rootView", root);

		GameObject camera = Obj("TitleCamera", root);
		Add<Camera>(camera);
		Add<UICamera>(camera);
		Add<UICrushingCamera>(camera);

		GameObject top = View<TopView>("TopView", root);
		Add<UIPanel>(top, "anchorCamera", camera.GetComponent<Camera>());
		GameObject logo = Sprite("TitleLogo", top, "TitleLogo");
		// When the crush finishes, TitleController.OnFinishedCrushTitle runs.
		Add<UICrushingWidget>(logo).onFinished.Add(new EventDelegate(title, "OnFinishedCrushTitle"));
		Add<UIBlinkingSprite>(Sprite("TapToStart", top, "TapToStart"));
		GameObject music = Obj("TitleMusic", top);
		Add<AudioSource>(music, "clip", new AudioClip { name = "title" }, "loop", true);
		Add<MainTitleSound>(music);
		Set(top.GetComponent<TopView>(), "titleLogo", logo.GetComponent<UICrushingWidget>());
		Set(top.GetComponent<TopView>(), "helpBtn", Button("HelpBtn", top, title, "OnTapHelp", true).GetComponent<UIButton>());
		Button("AchievementBtn", top, title, "OnTapAchievement", true);
		Button("LeaderboardBtn", top, title, "OnTapLeaderboard", true);

		GameObject help = View<HelpView>("HelpView", root);
		HelpView helpView = help.GetComponent<HelpView>();
		GameObject board = Obj("HelpBoard", help);
		Add<AnimationHandler>(board, "view", helpView);
		GameObject scroll = Obj("HelpScrollView", board);
		// The 600-wide clip matches the spacing of the pages below, so each page fills the panel.
		Add<UIPanel>(scroll, "clipSize", new Vector2(600f, 400f));
		GameObject grid = Obj("HelpGrid", scroll);
		for (int i = 1; i <= 9; i++) {
			// Pages "1" to "9" lie 600 apart in x: page 1 at 0, page 9 at 4800. The numbers match
			// the nine help sprites per language in Assets.
			GameObject page = Obj(i.ToString(), grid, (i - 1) * 600f);
			Add<UI2DSprite>(Obj("Title", page, 0f, 150f));
			Add<UI2DSprite>(Obj("Description", page));
		}
		// The grid's parent, HelpScrollView, holds the UIPanel that Host.Show and UICenterOnChild
		// measure against.
		Set(helpView, "helpGrid", Add<UICenterOnChild>(grid));
		Add<Contents>(grid);
		Set(helpView, "scrollView", Add<UIScrollView>(scroll));
		Set(helpView, "helpBoard", Add<Animator>(board));
		Set(helpView, "backBtn", Button("HelpBackBtn", board, title, "OnTapHelpToTitle").GetComponent<UIButton>());
		Set(helpView, "nextBtn", Button("HelpNextBtn", board, title, "OnTapHelpToNext").GetComponent<UIButton>());
		Set(helpView, "rightBtn", Button("HelpRightBtn", board, helpView, "OnTapRightBtn").GetComponent<UIButton>());
		Set(helpView, "leftBtn", Button("HelpLeftBtn", board, helpView, "OnTapLeftBtn").GetComponent<UIButton>());

		GameObject select = View<SelectView>("SelectView", root);
		GameObject medjed = Obj("Medjed", select);
		Add<Animator>(medjed);
		Button("SelectBackBtn", select, title, "OnTapBackOnSelect", true);

		GameObject stageBoard = View<StageBoardView>("StageBoardView", root);
		GameObject translucence = Obj("Translucence", stageBoard);
		Pyramids(stageBoard);
		StageBoardView boardView = stageBoard.GetComponent<StageBoardView>();
		Set(boardView, "stageName", Sprite("StageName", stageBoard, "").GetComponent<UISprite>());
		Set(boardView, "stageNumber", Number("StageNumber", stageBoard, 2, false));
		Set(boardView, "highscore", Number("StageHighScore", stageBoard, 8, true));
		// The true argument also finds an inactive child; Pyramids made exactly one, so index 0 is
		// it.
		Set(boardView, "pyramids", stageBoard.GetComponentsInChildren<PyramidsController>(true)[0]);
		Set(boardView, "trunslucence", translucence);
		Button("BattleBtn", stageBoard, title, "OnTapBattle", true);
		Button("CancelBtn", stageBoard, select.GetComponent<SelectView>(), "OnTapCancel", true);
		Set(select.GetComponent<SelectView>(), "boardView", boardView);
		Set(select.GetComponent<SelectView>(), "medjed", Add<Title.Medjed>(medjed));

		GameObject quit = View<QuitView>("QuitView", root);
		Button("QuitBtn", quit, title, "OnTapQuit", true);
		Button("QuitCancelBtn", quit, title, "OnTapQuitCancel", true);

		Set(title, "topView", top.GetComponent<TopView>());
		Set(title, "helpView", helpView);
		Set(title, "selectView", select.GetComponent<SelectView>());
		Set(title, "boardView", boardView);
		Set(title, "quitView", quit.GetComponent<QuitView>());
	}

	static void Battle() {
		GameObject controller = Obj("BattleController");
		GameObject root = Obj("BattleRoot", controller);
		// The prefabs come from Assets, which MainScene filled.
		BattleController battle = Add<BattleController>(controller, "rootView", root, "playerPrefab", Assets.player, "replayerPrefab", Assets.ghost);

		GameObject camera = Obj("MainCamera", root, 0f, 0f);
		camera.tag = "MainCamera";
		// z = -10 puts the camera in front of the z = 0 plane.
		camera.transform.localPosition = new Vector3(0f, 0f, -10f);
		Add<Camera>(camera);
		GameObject back = Obj("Back", camera);
		Add<SpriteRenderer>(back);
		GameObject torchCamera = Obj("TorchCamera", camera);
		Add<Camera>(torchCamera);
		Add<CameraController>(camera, "backInstance", back, "torchCamera", torchCamera, "torchPrefab", Assets.torch);

		GameObject hud = Obj("HUD", root);
		Set(battle, "scoreLabel", Number("ScoreLabel", hud, 8, true));
		Set(battle, "timeLabel", Number("TimeLabel", hud, 3, false));
		Set(battle, "highScoreLabel", Number("HighScoreLabel", hud, 8, true));
		GameObject[] icons = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			icons[i] = Sprite("AchievementIcon" + i, hud, "Achievement" + i);
		}
		Set(battle, "achievementIconObjects", icons);
		Button("PauseBtn", hud, battle, "OnPushPause", true);

		GameObject music = Obj("Music", root);
		foreach (string clip in new string[] { "battle", "fail", "success" }) {
			// Three looping sources sit on one object, in the order battle, fail, success.
			Add<AudioSource>(music, "clip", new AudioClip { name = clip }, "loop", true);
		}
		Set(battle, "musicController", Add<MusicController>(music));

		GameObject clear = View<ClearView>("ClearView", root);
		ClearView clearView = clear.GetComponent<ClearView>();
		clearView.rest = Number("Rest", clear, 3, false);
		clearView.score = Number("ClearScore", clear, 8, true);
		clearView.highscore = Number("ClearHighScore", clear, 8, true);
		Pyramids(clear);
		// As above, the single PyramidsController made by Pyramids.
		clearView.pyramids = clear.GetComponentsInChildren<PyramidsController>(true)[0];
		clearView.titleBtn = Button("TitleBtn", clear, battle, "OnTapHome", true).transform;
		clearView.retryBtn = Button("RetryBtn", clear, battle, "OnTapRetry", true).transform;
		clearView.nextBtn = Button("NextBtn", clear, battle, "OnTapNext", true).transform;
		Set(clearView, "bonus", Assets.bonus);
		Set(clearView, "newIcon", Assets.newIcon);
		battle.clearView = clearView;

		GameObject gameover = View<GameoverView>("GameoverView", root);
		Set(gameover.GetComponent<GameoverView>(), "balance", Number("Balance", gameover, 4, false));
		Set(gameover.GetComponent<GameoverView>(), "total", Number("Total", gameover, 4, false));
		Button("GameoverTitleBtn", gameover, battle, "OnTapHome", true);
		Button("GameoverRetryBtn", gameover, battle, "OnTapRetry", true);
		battle.gameoverView = gameover.GetComponent<GameoverView>();

		GameObject pause = View<PauseView>("PauseView", root);
		Button("PlayBtn", pause, battle, "OnTapPlay", true);
		Button("PauseHomeBtn", pause, battle, "OnTapHome", true);
		Button("PauseRetryBtn", pause, battle, "OnTapRetry", true);
		battle.pauseView = pause.GetComponent<PauseView>();
	}

	static void TestScene(int n) {
		string name = "TestScene" + n + "Controller";
		GameObject controller = Obj(name);
		GameObject root = Obj("TestScene" + n + "Root", controller);
		GameObject label = Obj("CountLabel", root);
		// The type is looked up by name in the assembly of TestScene1Controller, so each
		// TestSceneNController must live there.
		GameKit.Controller scene = (GameKit.Controller)controller.AddComponent(typeof(TestScene1Controller).Assembly.GetType(name));
		Set(scene, "countUpLable", Add<UILabel>(label));
		Set(scene, "rootView", root);
		for (int i = 1; i <= 3; i++) {
			// The handlers are named onClickScene1 to onClickScene3.
			Button("Scene" + i + "Btn", root, scene, "onClickScene" + i);
		}
	}
}
