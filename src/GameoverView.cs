/*
 * Game-over screen: SetData rounds the total and balance up to whole numbers before the view is
 * shown, and Init writes them to their labels and plays the show animation.
 */
using UnityEngine;

public class GameoverView : View {
	/////////////////////////////////////////
	// assigner
	/////////////////////////////////////////
	[SerializeField] private NumberLabelController balance;
	[SerializeField] private NumberLabelController total;
	
	/////////////////////////////////////////
	// field
	/////////////////////////////////////////
	private int balanceValue;
	private int totalValue;
	
	/////////////////////////////////////////
	// accessor
	/////////////////////////////////////////
	public Animator animator { get { return GetComponent<Animator>(); } }
	
	/////////////////////////////////////////
	// method
	/////////////////////////////////////////
	public void SetData(float total, float balance) {
		// Rounds up, so 12.1 shows as 13 and any positive fraction shows as at least 1.
		this.totalValue = Mathf.CeilToInt(total);
		this.balanceValue = Mathf.CeilToInt(balance);
	}
	
	protected override void Init() {
		total.SetNumber(totalValue);
		balance.SetNumber(balanceValue);
		animator.Play("Gameover.Show");
	}

	public void OnFinishedAnimation() {
		
	}
}
