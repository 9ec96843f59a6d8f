/*
 * Plays the attached audio two seconds after each enable, once per enable, starting from the first
 * Update.
 */
using UnityEngine;

public class MainTitleSound : MonoBehaviour {
	private const float WaitingTime = 2f;
	private bool isPlay= false;
	
	public void OnEnable() {
		isPlay = false;
	}
	
	public void Update() {
		if(!isPlay) {
			isPlay = true;
			audio.PlayDelayed(WaitingTime);
		}
	}
}
