/*
 * Tests that DelayTask.Request counts its one-second delay in scaled time: the frames run at
 * timeScale 0 must not bring the action closer, so it has not run after 90 frames and runs only
 * after 40 more at normal speed.
 */
using System;
using GameKit;
using UnityEngine;
using Xunit;

public class DelayTaskTests {
	[Fact]
	public void ActionRunsAfterDelayInScaledTime() {
		Player.Reset();
		new GameObject("TaskChainService").AddComponent<TaskChainService>();
		bool ran = false;
		// DelayTask is internal to the game assembly
		typeof(Game).Assembly.GetType("DelayTask").GetMethod("Request")
			.Invoke(null, new object[] { (Action)(() => ran = true), 1f });

		Host.Frames(30);
		Assert.False(ran);
		Time.timeScale = 0f;
		Host.Frames(60);
		Time.timeScale = 1f;
		Assert.False(ran);
		Host.Frames(40);
		Assert.True(ran);
	}
}
