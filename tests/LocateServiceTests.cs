/*
 * Drives LocateService between controllers built by registered scenes and checks the order of
 * their lifecycle callbacks. Every recording controller appends its name and callback to one
 * shared static list. The helper resets the player, registers the scenes, loads the main one and
 * clears the log once RecA has started, so each test sees only the switch it makes.
 */
using System.Collections.Generic;
using GameKit;
using UnityEngine;
using Xunit;

public class LocateServiceTests {
	/// <summary>
	/// Resume is always accepted here, so a refusal in a test can only come from the other
	/// controller.
	/// </summary>
	public class RecController : Controller {
		public static List<string> log = new List<string>();
		public override bool OnLSWillResume(object p) { log.Add(name + ".OnLSWillResume"); return true; }
		public override void OnLSResume() { log.Add(name + ".OnLSResume"); }
		public override void OnLSStop() { log.Add(name + ".OnLSStop"); }
		public override void OnLSDestroy() { log.Add(name + ".OnLSDestroy"); }
	}

	// Scenes LsA and LsB hold RecA and RecB; the service starts with RecA.
	static LocateService StartWithA(string other, string otherScene) {
		Player.Reset();
		RecController.log.Clear();
		Player.scenes["LsA"] = () => new GameObject("RecA").AddComponent<RecController>();
		Player.scenes["LsB"] = () => new GameObject("RecB").AddComponent<RecController>();
		LocateService ls = null;
		Player.scenes["LsMain"] = () => {
			ls = Make.Add<LocateService>(new GameObject("LocateService"),
				"controllerNameList", new List<string> { "RecA", other },
				"sceneNameList", new List<string> { "LsA", otherScene },
				"firstController", "RecA");
		};
		Player.LoadScene("LsMain");
		Host.Frames(5);
		Assert.Equal(new[] { "RecA.OnLSWillResume", "RecA.OnLSResume" }, RecController.log);
		RecController.log.Clear();
		return ls;
	}

	[Fact]
	public void SwitchResumesNewThenStopsAndDestroysOld() {
		LocateService ls = StartWithA("RecB", "LsB");
		GameObject a = GameObject.Find("RecA");
		bool? result = null;
		ls.switchController("RecB", null, (ok) => result = ok);
		Host.Frames(5);
		// The new controller is asked first, the old one is stopped before the new one resumes,
		// and the old one is destroyed last; its object then stays in the scene but inactive.
		Assert.Equal(new[] { "RecB.OnLSWillResume", "RecA.OnLSStop", "RecB.OnLSResume", "RecA.OnLSDestroy" }, RecController.log);
		Assert.True(result);
		Assert.False(a.activeSelf);
	}

	[Fact]
	public void RefusedResumeRollsBackAndKeepsCurrent() {
		GameObject t3 = null;
		Player.scenes["Ls3"] = () => {
			t3 = new GameObject("TestScene3Controller");
			GameObject root = new GameObject("rootView");
			root.transform.parent = t3.transform;
			Make.Add<TestScene3Controller>(t3, "rootView", root);
		};
		LocateService ls = StartWithA("TestScene3Controller", "Ls3");
		GameObject a = GameObject.Find("RecA");
		bool? result = null;
		// TestScene3Controller refuses to resume, so the switch reports false, its object is
		// deactivated, RecA stays active and no RecA callback runs at all.
		ls.switchController("TestScene3Controller", null, (ok) => result = ok);
		Host.Frames(5);
		Assert.False(result);
		Assert.False(t3.activeSelf);
		Assert.True(a.activeSelf);
		Assert.Empty(RecController.log);
	}
}
