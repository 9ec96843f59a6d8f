/*
 * Runs the actions in a dictionary one after another on a coroutine, waiting the paired number of
 * seconds after each action.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
	
namespace GameKit
{
    public class TaskChainService : MonoBehaviour
    {
        public void doTaskChain(Dictionary<Action, float> taskChain)
		{
			StartCoroutine (doTask (taskChain));
		}

		IEnumerator doTask(Dictionary<Action, float> taskChain)
		{
			// The actions run in the Dictionary's enumeration order; an interval of zero or less
			// runs the next action in the same frame.
			foreach (KeyValuePair<Action, float> item in taskChain) {
				Action action = item.Key;
				float interval = item.Value;

				action ();

				if(interval > 0){
					yield return new WaitForSeconds(interval);
				}
			}
		}

    }
}
