using System.Collections;
using UnityEngine;

namespace GameKit
{
	public class TimeSliceTaskService : MonoBehaviour
	{
		public void sendRequest(TimeSliceTaskRequest request){
			StartCoroutine (runTask (request));
		}

		/// <summary>
		/// Each request gets its own TimeSliceTask component, destroyed only after completeAction
		/// has run.
		/// </summary>
		IEnumerator runTask(TimeSliceTaskRequest request){
			TimeSliceTask task = gameObject.AddComponent<TimeSliceTask> ();
			yield return StartCoroutine (task.doRequest (request));
			request.completeAction (task.response);
			Destroy (task);
		}
	}
}
