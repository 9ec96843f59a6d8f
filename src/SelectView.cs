/*
 * Stage select screen. ShowMap loads the map prefab, links the map and medjed to this view, and
 * shows the unlocked stages. A stage chosen by tap, or by the map's animation end when nothing was
 * tapped, is stored in the title controller and medjed moves there. When that move finishes, the
 * wipe hides and the stage board opens; Hide destroys the map.
 */
using UnityEngine;
using Title;

public class SelectView : View {
	/////////////////////////////////////////
	// assigner
	/////////////////////////////////////////
	public StageBoardView boardView;
	private StageMap stageMap;
	public Title.Medjed medjed;
	
	/////////////////////////////////////////
	// field
	/////////////////////////////////////////
	private bool tappedStageBtn = false;
	
	/////////////////////////////////////////
	// accessor
	/////////////////////////////////////////
	public Animator animator { get { return GetComponent<Animator>(); } }
	
	/////////////////////////////////////////
	// method
	/////////////////////////////////////////
	void Awake() {
		base.Awake();
	}
	
	protected override void Init() {
		medjed.Init();
		tappedStageBtn = false;
	}
	
	public void ShowMap() {
		stageMap = ((GameObject)Instantiate(Resources.Load<GameObject>("Title/Prefab/Map"))).GetComponent<StageMap>();
		stageMap.transform.parent = this.transform;
		stageMap.name = "Map";
		stageMap.view = this;
		// Medjed looks up its target buttons under the newly created map.
		medjed.btnRoot = stageMap.transform;
		stageMap.Show(Game.Instance.SaveData.UnlockedStage);
	}
	
	public void OnFinishedAnimationStageMap(int unlockedStage) {
		// The map's animation end chooses a stage only when no stage button was tapped first.
		if(!tappedStageBtn) {
			ChangeStage(unlockedStage);
		}
	}
	
	public void OnTapCancel() {
		medjed.Init();
		boardView.Hide();
	}
	
	public void OnTapStageButton(int stageId) {
		tappedStageBtn = true;
		ChangeStage(stageId);
	}
	
	public void HideImmediately() {
		this.boardView.HideImmediately();
		Hide();
	}
	
	public override void Hide() {
		base.Hide();
		
		if(stageMap != null) {
			Destroy(stageMap.gameObject);
		}
	}
	
	private void ChangeStage(int stageId) {
		((TitleController)controller).stage = stageId;
		medjed.Move(stageId, true, () => {
			((TitleController)controller).wipeView.Hide();
			boardView.SetData(stageId);
			boardView.Show();
		});
	}
}
