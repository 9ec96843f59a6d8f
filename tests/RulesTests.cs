/*
 * Unit checks of game rules away from the scenes: replay interpolation and its end clamp, the time
 * bonus in Score, which replay Game keeps for a stage, and how NumberLabelController lays out
 * digit sprites, read back as a string of sprite names.
 */
using System.Reflection;
using GameKit;
using UnityEngine;
using Xunit;

public class RulesTests {
	[Fact]
	public void ReplayInterpolatesAndClampsAfterLastPoint() {
		ReplayData r = new ReplayData(2);
		r.Add(0f, new Vector3(0f, 0f, 0f));
		r.Add(2f, new Vector3(4f, -2f, 0f));
		Assert.Equal(2f, r.TimeLength());
		// At 0.5 s, a quarter of the way from (0, 0) at 0 s to (4, -2) at 2 s, the point is (1,
		// -0.5); past 2 s the last point is held.
		Vector2 mid = r.EvaluatePosition(0.5f);
		Assert.Equal(1f, mid.x, 4);
		Assert.Equal(-0.5f, mid.y, 4);
		Vector2 end = r.EvaluatePosition(5f);
		Assert.Equal(4f, end.x, 4);
		Assert.Equal(-2f, end.y, 4);
		// still known once the points are turned into curves
		Assert.Equal(2f, r.TimeLength());
	}

	[Fact]
	public void ScoreAddsTruncatedTimeBonus() {
		Score s = new Score();
		s.Increase(300);
		s.SetRemainTime(2.5f);
		// 300 points plus 17500 for 2.5 s gives 17800, and 0.00009 s is worth well under one
		// point, so it truncates to no bonus.
		Assert.Equal(17800, s.Value());
		s.SetRemainTime(0.00009f);
		Assert.Equal(300, s.Value());
	}

	[Fact]
	public void GameKeepsBetterReplayAndReplacesOnEqualScore() {
		Player.Reset();
		PlayerPrefs.path = null;
		new GameObject("TimeSliceTaskService").AddComponent<TimeSliceTaskService>();
		// Clears Game's private static instance so that Initialize builds a new one.
		typeof(Game).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		Game.Initialize();
		ReplayData a = new ReplayData(1) { Score = 100 };
		ReplayData worse = new ReplayData(1) { Score = 50 };
		ReplayData equal = new ReplayData(1) { Score = 100 };
		Game.Instance.SetReplayData(1, a);
		// A lower score leaves the stored replay in place, while an equal score replaces it.
		Game.Instance.SetReplayData(1, worse);
		Assert.Same(a, Game.Instance.ReplayData[1]);
		Game.Instance.SetReplayData(1, equal);
		Assert.Same(equal, Game.Instance.ReplayData[1]);
	}

	static string Read(NumberLabelController n) {
		string s = "";
		foreach (UI2DSprite d in n.GetComponentsInChildren<UI2DSprite>()) {
			s += d.sprite2D.name;
		}
		return s;
	}

	/// <summary>
	/// Builds a label whose digit sprites are named by their digit, so Read shows the layout; with
	/// a null comma sprite the number is only zero-padded, as 123 in five places reads 00123.
	/// </summary>
	static NumberLabelController Label(int length, Sprite comma) {
		Sprite[] digits = new Sprite[10];
		for (int i = 0; i < 10; i++) {
			digits[i] = new Sprite { name = i.ToString() };
		}
		GameObject g = new GameObject("L");
		Make.Add<UIWidget>(g);
		return Make.Add<NumberLabelController>(g, "numberSprites", digits, "commaSprite", comma,
			"length", length, "size", 32, "width", 20);
	}

	[Fact]
	public void NumberLabelGroupsDigitsAndPadsWithZeros() {
		Player.Reset();
		NumberLabelController withComma = Label(7, new Sprite { name = "," });
		withComma.SetNumber(1234567);
		Assert.Equal("1,234,567", Read(withComma));
		NumberLabelController plain = Label(5, null);
		plain.SetNumber(123);
		Assert.Equal("00123", Read(plain));
	}
}
