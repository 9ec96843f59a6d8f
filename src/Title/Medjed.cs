/*
 * Moves this object to the stage button found by name under btnRoot, either at once or animated.
 * The animated path stores the stage and callback, and the move-in end event jumps to the button
 * and plays move-out. The move-out end event then runs the stored callback; Init returns the
 * object to a fixed start point.
 */
using UnityEngine;

namespace Title {
	public class Medjed : MonoBehaviour {
		public Animator animator { get { return GetComponent<Animator>(); } }
		private static readonly Vector3 StartPosition = new Vector3(-393.8f, -263.7f, 0f);
		[HideInInspector] public Transform btnRoot;
		private System.Action onFinished;
		private int nextStageId;
		
		public void Move(int stageId) {
			transform.position = btnRoot.Find("Btn" + stageId).position;
		}
		
		public void Init() {
			transform.position = StartPosition;
		}
		
		public void Move(int stageId, bool animation, System.Action onFinished) {
			if(animation) {
				MoveIn();
				
				this.nextStageId = stageId;
				this.onFinished = onFinished;
			} else {
				Move(stageId);
			}
		}
		
		private void MoveIn() {
			animator.Play("Medjed.MoveIn");
		}
		
		public void OnFinishedMoveIn() {
			Move(nextStageId);
			MoveOut();
		}
		
		private void MoveOut() {
			animator.Play("Medjed.MoveOut");
		}
		
		public void OnFinishedMoveOut() {
			if(onFinished != null) {
				onFinished();
			}
		}
	}
}
