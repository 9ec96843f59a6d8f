/*
 * Coroutine that calls the request's doRequest once and then waits frame by frame until isDone
 * returns true, after which it stores the request's response.
 */
using System.Collections;
using UnityEngine;

namespace GameKit
{
    public class TimeSliceTask : MonoBehaviour
    {
		public TimeSliceTaskRequest request{ get; private set; }
		public TimeSliceTaskResponse response{ get; private set; }
	
		public IEnumerator doRequest(TimeSliceTaskRequest request){

			this.request = request;
			this.request.doRequest ();

			while(!this.request.isDone()){
				yield return null;
			}
			response = this.request.response;
		}

    }
}
