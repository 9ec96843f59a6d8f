/*
 * Moves its object along a ReplayData path in x and y by elapsed time, holding at the path's end,
 * and leaves z unchanged.
 */
using UnityEngine;

public class ReplayerController : MonoBehaviour {
	private float timeCount = 0;
	private ReplayData replayData;
	
	public ReplayData ReplayData {
		set { this.replayData = value; }
	}
	
	void Update() {
		timeCount += Time.deltaTime;
		float t = Mathf.Min(timeCount, replayData.TimeLength());
		Vector3 newPosition = replayData.EvaluatePosition(t);
		
		Vector3 d = newPosition - transform.position;
		d.z = 0;
		transform.Translate(d);
	}
}
