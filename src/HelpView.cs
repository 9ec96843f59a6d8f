/*
 * Help screen with horizontally paged content. Init shows either the back or the next button,
 * depending on whether the player has played before, and plays the show animation. The side
 * buttons center the nearest page to the left or right of the panel's center. Hide only plays an
 * animation; the real hide and the one-shot onFinished callback wait for OnFinishedHide.
 */
using UnityEngine;
using System;

public class HelpView : View {
	[SerializeField]
	UICenterOnChild helpGrid;
	[SerializeField]
	UIScrollView scrollView;

	[SerializeField]
	Animator helpBoard;
	[SerializeField]
	UIButton backBtn ;
	[SerializeField]
	UIButton nextBtn ;
	[SerializeField]
	UIButton rightBtn ;
	[SerializeField]
	UIButton leftBtn ;

	float lapseTime ;

	public Action onFinished ;

	protected void Awake() {
		base.Awake () ;
		float ratio = (float)Screen.height / Screen.width ;
		// On screens whose height-to-width ratio is above 2:3, both side buttons move inward by 36
		// times the ratio; at 1024x768 the ratio is 0.75, so each moves 27 units.
		if(ratio > 0.6666667f) {
			float adjust = 36f * ratio ;
			rightBtn.transform.position = new Vector3(
				rightBtn.transform.position.x - adjust,
				rightBtn.transform.position.y,
				rightBtn.transform.position.z) ;
			leftBtn.transform.position = new Vector3(
				leftBtn.transform.position.x + adjust,
				leftBtn.transform.position.y,
				leftBtn.transform.position.z) ;
		}
	}

	protected override void Init() {
		bool hasPlayed = ((TitleController)controller).HasPlayed() ;
		backBtn.gameObject.SetActive(hasPlayed) ;
		nextBtn.gameObject.SetActive(!hasPlayed) ;

		helpBoard.Play("HelpBoard.Show") ;
	}

	public override void Hide() {
		helpBoard.Play("HelpBoard.Hide") ;
	}

	public void OnFinishedHide() {
		base.Hide() ;

		if(onFinished != null) {
			onFinished() ;
			onFinished = null ;
		}
	}

	protected override void Update () {
		base.Update () ;

		// lapseTime only grows, so pages are recentered every frame only during the first second
		// of updates.
		if(lapseTime < 1f) {
			helpGrid.Recenter() ;
		}
		lapseTime += Time.deltaTime ;
	}

	public void OnTapRightBtn() {
		Vector3[] corners = scrollView.panel.worldCorners;
		Vector3 center = (corners[2] + corners[0]) * 0.5f ;
		
		Transform next = null ;
		foreach (Transform t in helpGrid.transform) {
			// The squared-distance test above 10 skips the page already at the center; of the
			// pages to the right, the one with the smallest x wins.
			if (t.position.x > center.x && Vector3.SqrMagnitude(t.position-center) > 10) {
				if (next == null || next.position.x > t.position.x) {
					next = t ;
				}
			}
		}

		if (next != null) {
			helpGrid.CenterOn(next) ;
		}
	}
	
	public void OnTapLeftBtn() {
		Vector3[] corners = scrollView.panel.worldCorners;
		Vector3 center = (corners[2] + corners[0]) * 0.5f ;
		
		Transform next = null ;
		foreach (Transform t in helpGrid.transform) {
			if (t.position.x < center.x && Vector3.SqrMagnitude(t.position-center) > 10) {
				if (next == null || next.position.x < t.position.x) {
					next = t ;
				}
			}
		}
		
		if (next != null) {
			helpGrid.CenterOn(next) ;
		}
	}
}
