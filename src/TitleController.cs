/*
 * Runs the title scene. On resume it links its views to itself and acts on the passed parameter:
 * Top shows the top view, Select wipes into stage select and then opens the map, and Battle shows
 * the wipe and leaves for battle on the next Update. Tap handlers chain the wipe, help, select and
 * board views through the wipe's one-shot callbacks. A PlayerPrefs flag records that a battle has
 * been started.
 */
using UnityEngine;
using Title;

public class TitleController : AppController {
	public TopView topView;
	public HelpView helpView;
	public SelectView selectView;
	public StageBoardView boardView;
	public QuitView quitView;
	public Title.TitleParameter parameter;
	public int stage;
	private bool forceBattle = false;
	
	public override bool OnLSWillResume(object parameterObject) {
		this.topView.controller = this;
		this.helpView.controller = this;
		this.selectView.controller = this;
		this.boardView.controller = this;
		
		// A null parameter is replaced by a default one whose stage is 1.
		parameter = (Title.TitleParameter) parameterObject;
		if(parameter == null) {
			parameter = new Title.TitleParameter();
		}
		
		switch(parameter.actionType) {
		case ActionType.Top:
			// Suggests the stage before the unlocked one, kept within 1 and the stage count:
			// unlocked 5 gives 4, and unlocked 1 gives 1.
			stage = Mathf.Clamp(Game.Instance.SaveData.UnlockedStage - 1, 1, GameConsts.StageCount);
			break;
		case ActionType.Select:
		case ActionType.Battle:
			stage = parameter.stage;
			break;
		}
		return true;
	}
	
	public override void OnLSResume() {
		rootView.SetActive(true);

		switch(parameter.actionType) {
		case ActionType.Top:
			wipeView.Hide();
			topView.Show();
			break;
		case ActionType.Select:
			wipeView.onShowedSelect = () => {
				selectView.Show();
			};
			wipeView.onFinished = () => {
				selectView.ShowMap();
			};
			wipeView.SelectIn();
			break;
		case ActionType.Battle:
			wipeView.Show();
			forceBattle = true;
			break;
		}
	}
	
	public override void OnLSStop() {
		rootView.SetActive(false);
   	}
	
	public override void OnLSDestroy() {
		MortalObjectManager.Release();
	}
	
	public void OnFinishedCrushTitle() {
		GameSocial.instance.Init(null);
	}
	
	public void OnTapAchievement() {
		GameSocial.instance.ShowAchievement();
	}
	
	public void OnTapLeaderboard() {
		GameSocial.instance.ShowLeaderBoard();
	}

	public void OnTapHelp() {
		helpView.Show();
	}
	
	public void OnTapHelpToTitle() {
		helpView.Hide();
	}
	
	public void OnTapHelpToNext() {
		ShowSelect();
		
		helpView.onFinished = () => {
			topView.Hide();
		};
		
		helpView.Hide();
	}
	
	public void OnTapStart() {
		SoundFXManager.Play("ButtonPush");
		// First-time players get help instead of going straight to the select screen.
		if (HasPlayed()) {
			ShowSelect();
			topView.Hide();
		}
		else {
			helpView.Show();
		}
	}
	
	private void ShowSelect() {
		wipeView.onShowedSelect = () => {
			selectView.Show();
		};
		wipeView.onFinished = () => {
			selectView.ShowMap();
		};
		wipeView.SelectIn();
	}
	
	public void OnTapBackOnSelect() {
		wipeView.SelectOut();
		
		if(HasPlayed()) {
			topView.Show();
		}
		else {
			topView.Show();
			helpView.Show();
		}
		selectView.Hide();
	}
	
	public void OnTapBattle() {
		SoundFXManager.Play("ButtonPush");
		wipeView.onFinished = () => {
			selectView.HideImmediately();
			appLocate.OnTapBattle(stage);
			// The played flag is set only after the wipe into battle finishes.
			PlayerPrefs.SetInt(KeyHasPlayed, 1);
		};
		wipeView.SelectToBattle();
	}
	
	public override void OnPushBack() {
		// Back closes the topmost open view in this order, so an open board closes before the
		// select screen under it.
		if(quitView.isShow) {
			OnTapQuitCancel();
		} else if (helpView.isShow) {
			OnTapHelpToTitle();
		} else if(boardView.isShow) {
			selectView.OnTapCancel();
		} else if (selectView.isShow) {
			OnTapBackOnSelect();
		} else {
			quitView.Show();
			// Time stops while the quit dialog is open, and cancelling restores a scale of 1.
			Time.timeScale = 0f;
		}
	}
	
	public void Update() {
		base.Update();
		
		if(forceBattle) {
			appLocate.GoBattle(stage);
			forceBattle = false;
		}
	}
	
	private const string KeyHasPlayed = "Title.hasPlayed";
	public bool HasPlayed() {
		return PlayerPrefs.GetInt(KeyHasPlayed, 0) != 0;
	}
	public void Played() {
		PlayerPrefs.SetInt(KeyHasPlayed, 1);
	}
	
	public void OnTapQuit() {
		Application.Quit();
	}
	
	public void OnTapQuitCancel() {
		quitView.Hide();
		Time.timeScale = 1f;
	}
}
