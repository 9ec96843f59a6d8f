/*
 * Shows the stage-clear result. SetData copies score, whole seconds left, highscore and
 * achievements before the view is shown, and Init fills the labels and plays the show animation.
 * OnFinishedAnimation then starts a count-down in Update that moves one second of remaining time
 * into the score per step and lifts the highscore label once it is passed. At zero the score snaps
 * to the exact total, and a new-record icon appears if the highscore was beaten; Hide destroys
 * that icon.
 */
using UnityEngine;
using System.Collections;

public class ClearView : View {
	/////////////////////////////////////////
	// constant
	/////////////////////////////////////////
	private const float Duration = 0.8f;
	
	/////////////////////////////////////////
	// assigner
	/////////////////////////////////////////
	public NumberLabelController rest;
	public NumberLabelController score;
	public NumberLabelController highscore;
	[SerializeField] private GameObject bonus;
	[SerializeField] private GameObject newIcon;
	public PyramidsController pyramids;
	public Transform titleBtn;
	public Transform retryBtn;
	public Transform nextBtn;
	
	/////////////////////////////////////////
	// field
	/////////////////////////////////////////
	private int restValue;
	private int scoreValue;
	private int totalValue;
	private int highscoreValue;
	private System.Collections.BitArray achievementValue;
	private bool isShow;
	private float scorePerTime;
	private float lapseTime;
	private bool isCompleted;
	private bool isHighscore;
	private GameObject newIconObject;
	
	/////////////////////////////////////////
	// accessor
	/////////////////////////////////////////
	public Animator animator { get { return GetComponent<Animator>(); } }
	
	/////////////////////////////////////////
	// method
	/////////////////////////////////////////
	public void SetData(Score score, int highscore, System.Collections.BitArray achievements, bool isCompleted) {
		this.scoreValue = score.BaseValue;
		// Truncates to whole seconds, so 3.5 s counts down from 3; the fraction reaches the score
		// only through the final snap to the total.
		this.restValue = (int) score.RemainTime;
		this.totalValue = score.Value();
		// The shown highscore starts at the larger of the saved one and the base score, so
		// isHighscore is set only when the count-down passes it.
		this.highscoreValue = Mathf.Max(highscore, scoreValue);
		this.achievementValue = achievements;
		this.isCompleted = isCompleted;
	}
	
	protected override void Init() {
		pyramids.Show(achievementValue);
		rest.SetNumber(restValue);
		score.SetNumber(scoreValue);
		highscore.SetNumber(highscoreValue);
		animator.Play("Clear.Show");
		
		if(isCompleted) {
			nextBtn.gameObject.SetActive(false);
			// With no next button, retry moves 90 units left of that button and title 390 units
			// left, both at retry's y and z.
			retryBtn.localPosition = new Vector3(nextBtn.localPosition.x - 90f, retryBtn.localPosition.y, retryBtn.localPosition.z);
			titleBtn.localPosition = new Vector3(nextBtn.localPosition.x - 390f, retryBtn.localPosition.y, retryBtn.localPosition.z);
		}
		
		isHighscore = false;
	}

	public void OnFinishedAnimation() {
		ShowScore();
	}
	
	public override void Hide() {
		base.Hide();
		
		if(newIconObject != null) {
			Destroy(newIconObject);
		}
	}
	
	private void ShowScore() {
		lapseTime = 0f;
		// Spreads the count-down over Duration seconds: with 10 seconds left, each step waits 0.08
		// s.
		scorePerTime = Duration / restValue;
		isShow = true;
	}
	
	protected override void Update () {
		base.Update();
		
		if(isShow) {
			if(lapseTime > scorePerTime) {
				restValue--;
				rest.SetNumber(restValue);
				
				// The last step sets the exact total, which also holds the fraction of a second
				// the 7000-per-step additions leave out.
				if(restValue == 0) {
					scoreValue = totalValue;
				}
				else {
					scoreValue += Score.TimeBonusPerSec;
				}
				score.SetNumber(scoreValue);
				
				if(highscoreValue < scoreValue) {
					highscoreValue = scoreValue;
					highscore.SetNumber(highscoreValue);
					isHighscore = true;
				}
				
				// A floating bonus appears when the count reaches 7, 4, 1 and so on, which is
				// every third step.
				if(restValue % 3 == 1) {
					ShowBonus(Score.TimeBonusPerSec);
				}
				lapseTime = 0f;
			}
			else {
				lapseTime += Time.deltaTime;
			}
			
			if(restValue <= 0) {
				isShow = false;
				
				if(isHighscore) {
					ShowNewIcon();
				}
			}
		}
	}
	
	private void ShowBonus(int v) {
		// The empty parent sits 25 units left and is destroyed after Duration, taking the bonus
		// label under it along.
		GameObject origin = new GameObject();
		origin.transform.parent = this.transform;
		origin.transform.localPosition = new Vector3(-25f, 0f, 0f);
		origin.transform.localScale = new Vector3(1f, 1f, 1f);
		origin.layer = LayerMask.NameToLayer("Battle.Clear");
		Destroy(origin, Duration);
		
		GameObject bonus = (GameObject) Instantiate(this.bonus);
		bonus.transform.parent = origin.transform;
		bonus.transform.localPosition = new Vector3(0f, 0f, 0f);
		bonus.transform.localScale = new Vector3(1f, 1f, 1f);
		bonus.layer = LayerMask.NameToLayer("Battle.Clear");
		bonus.GetComponent<NumberLabelController>().SetNumber(v);
	}
	
	private void ShowNewIcon() {
		newIconObject = (GameObject) Instantiate(newIcon);
		newIconObject.transform.parent = this.transform;
		newIconObject.transform.localPosition = new Vector3(-69f, 132f, 0f);
		newIconObject.transform.localScale = new Vector3(1f, 1f, 1f);
		newIconObject.layer = LayerMask.NameToLayer("Battle.Clear");
	}
}
