using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The host's part of the loop: runs frames of 1/60 s and turns the player's commands into input.
/// </summary>
public static class Host {
	/// <summary>
	/// "wait 0.5" becomes Round(0.5 / (1/60)) = 30 frames.
	/// </summary>
	public const float FrameTime = 1f / 60f;

	/// <summary>Builds the first scene, whose LocateService switches to the first controller.</summary>
	public static void Start(string firstController) {
		Player.Reset();
		Scenes.Register(firstController);
		Player.LoadScene("Main");
	}

	public static void Frames(int count) {
		// Stops early once Player.quit is set.
		for (int i = 0; i < count && !Player.quit; i++) {
			Player.Frame(FrameTime);
		}
	}

	public static void Run(string command, TextWriter output) {
		// Splits at most once, so the argument keeps its inner spaces, as in a button name with
		// spaces.
		string[] words = command.Trim().Split(new char[] { ' ' }, 2);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0]) {
		case "":
			return;
		case "wait":
			// InvariantCulture reads "0.5" the same in every locale; text that is not a number
			// throws FormatException, and a negative wait runs no frames.
			Frames((int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / FrameTime));
			return;
		case "tap":
			Input.mouseButton = true;
			break;
		case "back":
			Input.key = KeyCode.Escape;
			break;
		case "click":
			GameObject button = GameObject.Find(arg);
			if (button == null) {
				output.WriteLine("no " + arg);
				return;
			}
			// Sends press, release and then click, the order a real tap would give.
			button.SendMessage("OnPress", true);
			button.SendMessage("OnPress", false);
			button.SendMessage("OnClick");
			break;
		case "touch":
		case "hit":
			if (!Contact(words[0] == "touch", arg)) {
				output.WriteLine("no " + arg);
				return;
			}
			break;
		case "pause":
		case "resume":
			foreach (Transform t in Object.FindObjectsOfType<Transform>()) {
				t.gameObject.SendMessage("OnApplicationPause", words[0] == "pause");
			}
			break;
		case "show":
			Show(output);
			return;
		default:
			output.WriteLine("unknown command: " + words[0]);
			return;
		}
		// Commands that change input or send messages run one frame so that their effect takes
		// hold.
		Frames(1);
	}

	/// <summary>A trigger or collision contact between the player and the first active collider whose name starts with name, sent to both.</summary>
	static bool Contact(bool trigger, string name) {
		PlayerController player = Object.FindObjectsOfType<PlayerController>().FirstOrDefault();
		// The player's own collider is left out, so a prefix the player's name shares cannot match
		// it.
		Collider2D other = Object.FindObjectsOfType<Collider2D>().FirstOrDefault((c) => c.name.StartsWith(name) && c.GetComponent<PlayerController>() == null);
		if (player == null || other == null) {
			return false;
		}
		Collider2D self = player.GetComponent<Collider2D>();
		if (trigger) {
			// The other object is told before the player, in both branches.
			other.SendMessage("OnTriggerEnter2D", self);
			player.SendMessage("OnTriggerEnter2D", other);
		} else {
			// The contact point is the midpoint of the two positions: a player at (0, 0) and a
			// block at (32, 0) give (16, 0).
			ContactPoint2D point = new ContactPoint2D { point = (player.transform.position + other.transform.position) * 0.5f };
			other.SendMessage("OnCollisionEnter2D", new Collision2D { collider = self, contacts = new ContactPoint2D[] { point } });
			player.SendMessage("OnCollisionEnter2D", new Collision2D { collider = other, contacts = new ContactPoint2D[] { point } });
		}
		return true;
	}

	/// <summary>Prints the screen as text, one fact a line.</summary>
	public static void Show(TextWriter output) {
		GameKit.Controller controller = Object.FindObjectsOfType<GameKit.Controller>().FirstOrDefault();
		if (controller != null) {
			output.WriteLine("controller: " + controller.GetType().Name);
		}
		string shown = string.Join(", ", Object.FindObjectsOfType<View>().Where((v) => v.isShow).Select((v) => v.GetType().Name));
		// Prints nothing when no View is shown.
		if (shown != "") {
			output.WriteLine("shown: " + shown);
		}
		foreach (NumberLabelController label in Shown<NumberLabelController>()) {
			string digits = string.Concat(label.transform.Cast<Transform>().Select((t) => t.GetComponent<UI2DSprite>()).Where((s) => s != null && s.sprite2D != null).Select((s) => s.sprite2D.name));
			if (digits != "") {
				output.WriteLine("label " + label.name + ": " + digits);
			}
		}
		foreach (UISprite sprite in Shown<UISprite>().Where((s) => s.spriteName != "")) {
			output.WriteLine("sprite " + sprite.name + ": " + sprite.spriteName);
		}
		foreach (UICenterOnChild grid in Shown<UICenterOnChild>()) {
			Vector3[] corners = grid.transform.parent.GetComponent<UIPanel>().worldCorners;
			// Corners 0 and 2 lie opposite each other, so their midpoint is the centre of the
			// panel.
			Vector3 center = (corners[0] + corners[2]) * 0.5f;
			// The help page is the child nearest the panel's centre; First throws on a grid that
			// has no children.
			Transform page = grid.transform.Cast<Transform>().OrderBy((t) => (t.position - center).sqrMagnitude).First();
			output.WriteLine("help page: " + page.name + " (" + page.Find("Title").GetComponent<UI2DSprite>().sprite2D.name + ", " + page.Find("Description").GetComponent<UI2DSprite>().sprite2D.name + ")");
		}
		foreach (Title.StageMap map in Shown<Title.StageMap>()) {
			Transform[] stages = map.transform.Cast<Transform>().Where((t) => t.gameObject.activeSelf && t.GetComponent<UISprite>().alpha > 0f).ToArray();
			output.WriteLine("stages: " + string.Join(", ", stages.Select((t) => t.name)));
			Title.Medjed medjed = map.view.medjed;
			// The marker is the stage button at exactly Medjed's position; with no exact match, no
			// line is printed.
			Transform marker = map.transform.Cast<Transform>().FirstOrDefault((t) => t.position == medjed.transform.position);
			if (marker != null) {
				output.WriteLine("marker: " + marker.name);
			}
		}
		foreach (PyramidsController pyramids in Shown<PyramidsController>()) {
			output.WriteLine("pyramids " + pyramids.GetComponentInParent<View>().name + ": " + string.Join(", ", pyramids.transform.Cast<Transform>().Select((t) => t.GetComponent<UISprite>().color.Equals(Color.white) ? "lit" : "dim")));
		}
		foreach (Map2D.TileMap map in Object.FindObjectsOfType<Map2D.TileMap>()) {
			var kinds = map.transform.Cast<Transform>().SelectMany((layer) => layer.Cast<Transform>()).Select((t) => t.name)
				.Concat(Object.FindObjectsOfType<BrokenBlockController>().Select((b) => b.name))
				.GroupBy((name) => name.Replace("(Clone)", "")).OrderBy((g) => g.Key, StringComparer.Ordinal);
			output.WriteLine("field: " + string.Join(", ", kinds.Select((g) => g.Key + " " + g.Count())));
		}
		output.WriteLine("timeScale: " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
		Position(output, "player", Object.FindObjectsOfType<PlayerController>());
		Position(output, "ghost", Object.FindObjectsOfType<ReplayerController>());
		AudioSource music = Object.FindObjectsOfType<AudioSource>().FirstOrDefault((a) => a.loop && a.isPlaying && a.clip != null);
		if (music != null) {
			output.WriteLine("music: " + music.clip.name);
		}
	}

	/// <summary>The live components of type T, but for those of a View that is not shown.</summary>
	static T[] Shown<T>() where T : Component {
		// A component with no View above it counts as shown.
		return Object.FindObjectsOfType<T>().Where((c) => {
			View view = c.GetComponentInParent<View>();
			return view == null || view.isShow;
		}).ToArray();
	}

	static void Position(TextWriter output, string what, Component[] found) {
		if (found.Length > 0) {
			// Only the first object found is reported, with one decimal and a point as separator.
			Vector3 p = found[0].transform.position;
			output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}: ({1:F1}, {2:F1})", what, p.x, p.y));
		}
	}
}
