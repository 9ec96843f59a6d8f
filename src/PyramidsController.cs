/*
 * Tints the child sprites named Pyramid0 to Pyramid2 to show a stage's unlocked achievements:
 * white when the matching bit is set, dark grey otherwise. Clear darkens every one. Children are
 * looked up by name on each call.
 */
using System.Collections;
using UnityEngine;

public class PyramidsController : MonoBehaviour {
	private const string Prefix = "Pyramid";
	private int showingCount;

	public void Clear() {
		for (int i = 0; i < GameConsts.AchievementCountPerStage; ++i) {
			UISprite obj = transform.Find(GetPyramidName(i)).GetComponent<UISprite>();
			ShowSprite(obj, false);
		}
	}

	public void Show(BitArray achievements) {
		for (int i = 0; i < GameConsts.AchievementCountPerStage; ++i) {
			UISprite obj = transform.Find(GetPyramidName(i)).GetComponent<UISprite>();
			ShowSprite(obj, achievements[i]);
		}
	}

	private void ShowSprite(UISprite sprite, bool isShow) {
		if (isShow) {
			sprite.color = Color.white;
		} else {
			// Each colour channel is 5/16, about 0.31, and alpha stays at 1.
			sprite.color = new Color(5f/16f, 5f/16f, 5f/16f);
		}
	}

	private string GetPyramidName (int id) {
		return Prefix + id;
	}

	private int GetPyramidId (string name) {
		return int.Parse(name.Replace(Prefix, string.Empty));
	}
}
