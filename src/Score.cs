/*
 * Holds a base score and the remaining time; the total adds 7000 per remaining second, truncated,
 * so 2.5 s adds 17500.
 */
using UnityEngine;

public class Score {
	public const int TimeBonusPerSec = 7000;
	
	private int baseValue = 0;
	private float remainTime = 0f;
	
	public int BaseValue { get { return baseValue; } }
	public float RemainTime { get { return remainTime; } }
	
	public void Increase(int v) {
		this.baseValue += v;
	}
	
	public void SetRemainTime(float t) {
		this.remainTime = t;
	}
	
	public int Value() {
		return baseValue + TimeBonus();
	}
	
	public int TimeBonus() {
		return (int)(remainTime * TimeBonusPerSec);
	}
}
