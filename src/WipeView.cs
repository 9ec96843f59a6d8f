/*
 * Plays named wipe transitions. Each method picks an animation and shows the view, whose Init
 * plays it, except SelectOut, which plays it directly without Show. Animation events fire the
 * onShowedSelect and onFinished callbacks, clearing each so it runs once per transition.
 */
using UnityEngine;

public class WipeView : View {
	private string animationName;
	public System.Action onFinished;
	public System.Action onShowedSelect;
	
	private Animator animator {  get { return GetComponent<Animator>(); } }
	
	public void SetAnimation(string name) {
		this.animationName = name;
	}
	
	protected override void Init() {
		animator.Play(animationName);
	}
	
	public void SelectIn() {
		SetAnimation("Wipe.Select.Show");
		Show();
	}
	
	public void OnReadyShowedSelect() {
		if(this.onShowedSelect != null) {
			this.onShowedSelect();
			this.onShowedSelect = null;
		}
	}
	
	public void SelectOut() {
		SetAnimation("Wipe.Select.Hide");
		animator.Play(animationName);
	}
	
	public void SelectToBattle() {
		SetAnimation("Wipe.Select.WipeIn");
		Show();
	}
	
	public void WipeIn() {
		SetAnimation("Wipe.WipeIn");
		Show();
	}
	
	public void WipeOut() {
		SetAnimation("Wipe.WipeOut");
		Show();
	}
	
	public void OnFinishedAnimation() {
		if(this.onFinished != null) {
			// Cleared before the call, so the callback may set the next transition's one.
			System.Action action = this.onFinished;
			this.onFinished = null;
			action();
		}
	}
}
