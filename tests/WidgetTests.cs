/*
 * Each test builds a component on an inactive GameObject, sets its fields through Make.Add,
 * advances frames with Host.Frames, and then checks the visible state.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The game's own widgets and managers, driven frame by frame.</summary>
public class WidgetTests {
	/// <summary>
	/// xUnit makes a new instance for each test, so Player.Reset runs before every test.
	/// </summary>
	public WidgetTests() {
		Player.Reset();
	}

	/// <summary>
	/// The object starts inactive so that fields are set before the component is enabled.
	/// </summary>
	static T Inactive<T>(params object[] fields) where T : Component {
		GameObject g = new GameObject(typeof(T).Name);
		g.SetActive(false);
		return Make.Add<T>(g, fields);
	}

	[Fact]
	public void ViewShownAgainInTheFrameOfItsHideStaysShown() {
		QuitView v = Inactive<QuitView>("usingSetActive", true, "hasCamera", false);
		v.gameObject.SetActive(true);
		// Show, Hide and Show run in the same frame, and after that frame the object must still be
		// active.
		v.Show();
		v.Hide();
		v.Show();
		Host.Frames(1);
		Assert.True(v.gameObject.activeSelf);
	}

	[Fact]
	public void WipeCallbackMaySetTheNextOne() {
		WipeView w = Inactive<WipeView>();
		bool second = false;
		// The callback replaces itself, so the second call must run the replacement.
		w.onFinished = () => { w.onFinished = () => second = true; };
		w.OnFinishedAnimation();
		w.OnFinishedAnimation();
		Assert.True(second);
	}

	[Fact]
	public void LabelAnimationTypesAndStopsWhenEmptied() {
		UILabelAnimation a = Inactive<UILabelAnimation>();
		a.gameObject.AddComponent<UILabel>();
		a.gameObject.SetActive(true);
		a.SetText("abc", null);
		// 0.05 s a character, from the first frame
		Host.Frames(8);
		Assert.Equal("ab", a.uiLabel.text);
		TextWriter error = Console.Error;
		StringWriter log = new StringWriter();
		// Error output is captured so the test can check that emptying logs nothing, and the
		// finally block restores it even if a frame throws.
		Console.SetError(log);
		try {
			a.Empty();
			Host.Frames(2);
		} finally {
			Console.SetError(error);
		}
		Assert.Equal("", log.ToString());
		Assert.Equal("", a.uiLabel.text);
	}

	[Fact]
	public void MortalObjectManagerOutlivesADuplicate() {
		new GameObject("First").AddComponent<MortalObjectManager>();
		new GameObject("Second").AddComponent<MortalObjectManager>();
		Host.Frames(1);
		GameObject effect = new GameObject("Effect");
		MortalObjectManager.Add(effect);
		MortalObjectManager.Release();
		Host.Frames(1);
		// Unity's == treats a destroyed object as null.
		Assert.True(effect == null);
	}
}
