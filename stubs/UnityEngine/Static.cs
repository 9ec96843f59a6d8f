// Stand-in for the Unity engine's static services (UnityEngine): time, input, screen, application, resources,
// player preferences, logging, physics queries, the Social game service and the Android runtime.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine {
	public static class Time {
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode { None, Escape, Menu, Home }

	/// <summary>The host sets a key, the mouse button and its position for one frame.</summary>
	public static class Input {
		public static KeyCode key;
		public static bool mouseButton;
		public static Vector3 mousePosition;
		public static bool GetKeyDown(KeyCode k) { return k == key; }
		/// <summary>
		/// Only button 0 can ever report a press here, unlike Unity, where buttons 1 and 2 report
		/// their own presses.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseButton; }
		internal static void Clear() { key = KeyCode.None; mouseButton = false; }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public static class Screen {
		public static int width = 960, height = 640;
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft, autorotateToLandscapeRight;
		public static ScreenOrientation orientation;
	}

	public enum SystemLanguage { Chinese, English, Japanese, Unknown }

	public static class Application {
		public static SystemLanguage systemLanguage {
			get {
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName) {
				case "zh": return SystemLanguage.Chinese;
				case "en": return SystemLanguage.English;
				case "ja": return SystemLanguage.Japanese;
				default: return SystemLanguage.Unknown;
				}
			}
		}

		/// <summary>
		/// The scene is loaded at once and the returned operation is already done, unlike Unity,
		/// which loads it over later frames.
		/// </summary>
		public static AsyncOperation LoadLevelAdditiveAsync(string name) {
			Player.LoadScene(name);
			return new AsyncOperation { isDone = true };
		}

		public static void Quit() { Player.quit = true; }
	}

	/// <summary>Assets the host registers; a TextAsset not registered is read from Resources/ beside the program.</summary>
	public static class Resources {
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static void Register(string path, Object asset) {
			GameObject g = asset as GameObject;
			if (g != null) foreach (GameObject o in Player.Hierarchy(g)) o.asset = true;
			asset.name = asset.name ?? Path.GetFileName(path);
			assets[path] = asset;
		}

		public static Object Load(string path) {
			Object asset;
			if (assets.TryGetValue(path, out asset)) return asset;
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }

		/// <summary>
		/// Only registered assets are found, and files under Resources/ are never listed, unlike
		/// Unity, whose LoadAll loads every asset under the folder.
		/// </summary>
		public static T[] LoadAll<T>(string folder) where T : Object {
			return assets.Where((a) => a.Key.StartsWith(folder + "/")).Select((a) => a.Value).OfType<T>().ToArray();
		}
	}

	/// <summary>Kept in memory; loaded from and saved to the file PlayerPrefs.path (stand-in only) when one is set.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		static string path_;

		public static string path {
			get { return path_; }
			set {
				path_ = value;
				prefs.Clear();
				if (value == null || !File.Exists(value) || new FileInfo(value).Length == 0) return;
				foreach (var p in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(value))) {
					prefs[p.Key] = p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetString();
				}
			}
		}

		public static string GetString(string key, string defaultValue = "") { object v; return prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void Save() { if (path_ != null) File.WriteAllText(path_, JsonSerializer.Serialize(prefs)); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	public struct RaycastHit {}

	/// <summary>There are no 3D colliders here, so a ray hits nothing.</summary>
	public static class Physics {
		public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }
	}

	public static class RenderSettings {
		public static Color ambientLight;
	}

	public static class LayerMask {
		static List<string> names = new List<string> { "Default" };
		/// <summary>
		/// An unknown name is appended and given the next index, so the first new name gets 1,
		/// unlike Unity, which returns -1 for a layer that is not defined.
		/// </summary>
		public static int NameToLayer(string name) {
			if (!names.Contains(name)) names.Add(name);
			return names.IndexOf(name);
		}
	}

	/// <summary>A local stand-in of the game service: it signs in at once, keeps the best score per board and the progress per achievement, and prints them when shown.</summary>
	public static class Social {
		public class LocalUser {
			public bool authenticated;
			public void Authenticate(Action<bool> callback) { authenticated = true; callback(true); }
		}

		public static LocalUser localUser = new LocalUser();
		public static Dictionary<string, long> scores = new Dictionary<string, long>();
		public static Dictionary<string, double> progress = new Dictionary<string, double>();

		public static void ReportScore(long score, string board, Action<bool> callback) {
			long best;
			if (localUser.authenticated && (!scores.TryGetValue(board, out best) || best < score)) scores[board] = score;
			callback(localUser.authenticated);
		}

		public static void ReportProgress(string id, double percent, Action<bool> callback) {
			double done;
			if (localUser.authenticated && (!progress.TryGetValue(id, out done) || done < percent)) progress[id] = percent;
			callback(localUser.authenticated);
		}

		public static void ShowAchievementsUI() { foreach (var p in progress) Debug.Log("achievement " + p.Key + ": " + p.Value.ToString("0.##") + "%"); }
		public static void ShowLeaderboardUI() { foreach (var s in scores) Debug.Log("leaderboard " + s.Key + ": " + s.Value); }
	}

	/// <summary>The Android runtime's stand-in: there is no JVM here, so objects only keep their class name.</summary>
	public class AndroidJavaObject : IDisposable {
		public string className;
		public AndroidJavaObject(string className) { this.className = className; }
		public void Dispose() {}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) {}
		/// <summary>
		/// Gives a new object named after the field instead of the field's value, unlike Unity,
		/// which reads the Java static field.
		/// </summary>
		public T GetStatic<T>(string fieldName) { return (T)(object)new AndroidJavaObject(fieldName); }
	}
}
