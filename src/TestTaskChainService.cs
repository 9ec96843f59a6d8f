/*
 * Button handler that builds a chain of five logging actions, each with a delay, and passes it to
 * TaskChainService.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameKit;

public class TestTaskChainService : MonoBehaviour {
	
	void Start (){

	}

	void Update (){
		
	}

	public void OnClick(){
		TaskChainService service = GameKit.ServiceUtil.Service<TaskChainService> ();

		Dictionary<System.Action, float> taskChain = new Dictionary<System.Action, float>();

		// In insertion order, if the click happens at time t, task1 logs at t, task2 at t+3, and
		// task3 and task4 both at t+5; task5 logs at t+7.5.
		taskChain.Add(() => {
			Debug.Log("this is task1 / Time : " + Time.time);
		}, 3);

		taskChain.Add(() => {
			Debug.Log("this is task2 / Time : " + Time.time);
		}, 2);

		taskChain.Add(() => {
			Debug.Log("this is task3 / Time : " + Time.time);
		}, 0);

		taskChain.Add(() => {
			Debug.Log("this is task4 / Time : " + Time.time);
		},  2.5f);


		taskChain.Add(() => {
			Debug.Log("this is task5 / Time : " + Time.time);
		},  0);

		service.doTaskChain (taskChain);
	}

}
