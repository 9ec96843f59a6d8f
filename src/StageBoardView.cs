/*
 * Stage info board. SetData picks the stage, and showing fills the name sprite, saved highscore,
 * number and achievement pyramids, plays the show animation and turns on trunslucence. Hide only
 * starts the hide animation, and its end event turns trunslucence off and shows the title wipe.
 * HideImmediately turns it off at once without showing the wipe.
 */
using UnityEngine;

public class StageBoardView : View {
	public Animator animator { get { return GetComponent<Animator>(); } }
	public UISprite stageName;
	public NumberLabelController highscore;
	public NumberLabelController stageNumber;
	public PyramidsController pyramids;
	[SerializeField] private GameObject trunslucence;
	
	private int stageId;
	
	void Awake() {
		base.Awake();
		
		// Clears the name and pyramids at start so nothing stale shows before Init.
		this.stageName.spriteName = string.Empty;
		pyramids.Clear();
	}
	
	public void SetData(int stageId) {
		this.stageId = stageId;
	}
	
	protected override void Init() {
		SetStageName();
		this.highscore.SetNumber(Game.Instance.SaveData.HighScore(stageId));
		this.stageNumber.SetNumber(stageId);
		SetPyramids();
		
		animator.Play("StageBoard.Show");
		trunslucence.SetActive(true);
	}
	
	private void SetStageName() {
		stageName.spriteName = "Stage" + stageId;
		stageName.MakePixelPerfect();
	}
	
	private void SetPyramids() {
		System.Collections.BitArray achievements = Game.Instance.SaveData.UnlockedAchievements(stageId);
		pyramids.Show(achievements);
	}
	
	public override void Hide () {
		animator.Play("StageBoard.Hide");
		isShow = false;
	}
	
	public void OnFinishedHide() {
		trunslucence.SetActive(false);
		((TitleController)controller).wipeView.Show();
	}
	
	public void HideImmediately() {
		animator.Play("StageBoard.HideImmediately");
		trunslucence.SetActive(false);
		isShow = false;
	}
}
