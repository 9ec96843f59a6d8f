/*
 * Holds per-stage high scores, per-stage achievement bits and the highest unlocked stage, and
 * stores them as JSON in preferences. Load deserializes through a callback from the time-slice
 * task service and sets isLoaded only once that callback has filled the dictionaries, so readers
 * should wait for it. TryRefreshSaveData merges one stage's result and may call Save, which
 * serializes through the same service and writes the string when called back.
 */
using GameKit;
using System.Collections;
using System.Collections.Generic;

public class SaveData {
	public bool isLoaded;

	/// <summary>
	/// score of each stage
	/// </summary>
	private Dictionary<int, int> highScores = new Dictionary<int, int>();

	/// <summary>
	/// unlocked achievements of each stage
	/// </summary>
	private Dictionary<int, BitArray> unlockedAchievements = new Dictionary<int, BitArray>();

	/// <summary>
	/// highest stage which player unlocked
	/// </summary>
	private int unlockedStage = 1;

	/// <summary>
	/// Stages with no recorded score report 0.
	/// </summary>
	public int HighScore(int stage) {
		int score = 0;
		highScores.TryGetValue(stage, out score);
		return score;
	}

	public BitArray UnlockedAchievements(int stage) {
		BitArray achievements;
		if (unlockedAchievements.TryGetValue(stage, out achievements)) {
			return achievements;
		}
		// Unknown stages get a fresh all-false array that is not stored, so changing it leaves the
		// save data untouched.
		return new BitArray(GameConsts.AchievementCountPerStage, false);
	}

	public int UnlockedStage {
		get {
			return unlockedStage;
		}
	}

	/// <summary>
	/// save data after playing a stage
	/// </summary>
	public bool TryRefreshSaveData(int stage, int score, bool completed, BitArray achievements) {
		bool isRefreshed = false;
		bool isImproved = false;

		// high score
		if (HighScore(stage) < score) {
			isImproved = true;
			highScores[stage] = score;
		}

		// if a player cleared the stage
		if (completed) {
			// achievements
			BitArray prev = new BitArray(UnlockedAchievements(stage));
			prev.Or(achievements);
			if (prev != UnlockedAchievements(stage)) {
				// The dictionary's own array is created all false on first completion; the merge
				// then ORs into it in place.
				if (! unlockedAchievements.ContainsKey(stage)) {
					unlockedAchievements.Add(stage, new BitArray(GameConsts.AchievementCountPerStage, false));
				}
				UnlockedAchievements(stage).Or(achievements);
				isRefreshed = true;
			}

			// upgrade stage info
			if (unlockedStage < stage + 1 && stage + 1 <= GameConsts.StageCount) {
				isRefreshed = true;
				unlockedStage = stage + 1;
			}
		}

		if (isRefreshed) {
			Save();
		}
		return isImproved;
	}

	/// <summary>
	/// Save this instance.
	/// </summary>
	private void Save () {
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("scores", highScores);
		// Each BitArray is copied into a bool array, so the stored form is a plain list that
		// FinishJSONDeSerialize reads back as List<object>.
		Dictionary<int, bool[]> dict = new Dictionary<int, bool[]>();
		foreach (KeyValuePair<int, BitArray> pair in unlockedAchievements) {
			bool[] ary = new bool[pair.Value.Length];
			pair.Value.CopyTo(ary, 0);
			dict.Add(pair.Key, ary);
		}
		data.Add("achievements", dict);
		data.Add("unlockedStage", unlockedStage);
		// The preference is written only when FinishJSONSerialize is called back with the JSON.
		var service = ServiceUtil.Service<TimeSliceTaskService>();
		var request = new SerializeRequestJSON(data, FinishJSONSerialize);
		service.sendRequest(request);
	}

	private void FinishJSONSerialize (TimeSliceTaskResponse response) {
		var r = (SerializeResponseJSON)response;
		var json = r.json;
		PrefUtil.SetValue("saveData", json);
	}

	public void Load() {
		isLoaded = false;
		var json = PrefUtil.GetString("saveData");
		if (! string.IsNullOrEmpty(json)) {
			var service = ServiceUtil.Service<TimeSliceTaskService>();
			var request = new DeSerializeRequestJSON(json, FinishJSONDeSerialize);
			service.sendRequest(request);
		} else {
			// With nothing stored, the defaults stand and loading completes at once.
			isLoaded = true;
		}
	}

	private void FinishJSONDeSerialize (TimeSliceTaskResponse response) {
		var r = (DeSerializeResponseJSON)response;
		var data = r.dictionary;

		// high scores
		if (data.ContainsKey("scores")) {
			foreach (var pair in (Dictionary<string, object>)data["scores"]) {
				// Deserialized JSON gives string keys and boxed long numbers, so keys are parsed
				// and values unboxed as long before narrowing to int.
				highScores.Add(int.Parse(pair.Key), (int)(long)pair.Value);
			}
		}

		// achievements
		if (data.ContainsKey("achievements")) {
			foreach (var pair in (Dictionary<string, object>)data["achievements"]) {
				// Each stage's array length comes from the stored list, not from
				// AchievementCountPerStage, and bits are set in list order.
				unlockedAchievements.Add(int.Parse(pair.Key), new BitArray(((List<object>)pair.Value).Count, false));
				var cnt = 0;
				foreach (bool a in (List<object>)pair.Value) {
					unlockedAchievements[int.Parse(pair.Key)].Set(cnt, a);
					++cnt;
				}
			}
		}

		// upgrade stage info
		if (data.ContainsKey("unlockedStage")) {
			unlockedStage = (int)(long)data["unlockedStage"];
		}

		isLoaded = true;
	}
}
