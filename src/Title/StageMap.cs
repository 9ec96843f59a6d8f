/*
 * Activates and enables the buttons up to the unlocked stage, at least 1, points them at the
 * select view and plays the map animation. The animation's per-stage event makes each named button
 * opaque. At the first stage past the unlocked one, it stops the animator and tells the view to
 * pick the stage before.
 */
using UnityEngine;

namespace Title {
	public class StageMap : MonoBehaviour {
		public Animator animator { get { return GetComponent<Animator>(); } }
		[HideInInspector] public SelectView view;
		private int unlockedStage;
		
		public void Show(int unlockedStage) {
			this.unlockedStage = Mathf.Max(1, unlockedStage);
			foreach(Transform btn in transform) {
				UIButton button = btn.GetComponent<UIButton>();
				int id = StageBtn.GetStageId(btn.name);
				if(id <= this.unlockedStage) {
					btn.gameObject.SetActive(true);
					button.enabled = (id <= this.unlockedStage);
					btn.GetComponent<StageBtn>().view = this.view;
				}
			}
			
			animator.enabled = true;
			animator.Play("StageMap.Show");
		}
		
		public void OnShowStage(int stageId) {
			if(this.unlockedStage < stageId) {
				animator.enabled = false;
				view.OnFinishedAnimationStageMap(stageId-1);
			}
			
			UISprite btn = transform.Find(StageBtn.GetBtnName(stageId)).GetComponent<UISprite>();
			btn.alpha = 1f;
		}
		
		public void Hide() {
			animator.enabled = true;
			animator.Play("StageMap.Idle");
		}
	}
}
