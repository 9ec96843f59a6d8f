using System.Collections.Generic;
using UnityEngine;
using static Make;

/// <summary>
/// What Unity's asset folders hold: prefabs, blank placeholder sprites and sounds, and the animation clips with their events.
/// </summary>
public static class Assets {
	/// <summary>
	/// digits[i] is the blank sprite named by the digit i, so Host.Show can read a number label
	/// back by joining its sprite names.
	/// </summary>
	public static Sprite[] digits;
	public static Sprite comma;
	public static GameObject player, ghost, effect, torch, bonus, newIcon;

	static AudioClip Sound(string name) {
		return new AudioClip { name = name };
	}

	static Sprite Blank(string name) {
		return new Sprite { name = name };
	}

	/// <summary>
	/// Digits and comma are made first because RegisterBattle hands them to the bonus prefab's
	/// NumberLabelController.
	/// </summary>
	public static void Register() {
		digits = new Sprite[10];
		for (int i = 0; i < 10; i++) {
			digits[i] = Blank(i.ToString());
		}
		comma = Blank(",");
		Asset("Sounds/Fx/ButtonPush", Sound("ButtonPush"));
		foreach (string language in new string[] { "Japanese", "English", "Chinese", "Taiwan" }) {
			foreach (string type in new string[] { "Title", "Description" }) {
				for (int i = 1; i <= 9; i++) {
					Asset("Title/Sprite/Help/" + language + "/" + type + "/" + i, Blank(language + type + i));
				}
			}
		}
		RegisterBattle();
		RegisterTitle();
		RegisterClips();
	}

	static void RegisterBattle() {
		AudioClip get = Sound("Get"), hit = Sound("Hit"), explode = Sound("Explode");
		// This one effect prefab fills every effect field below.
		effect = Asset("Battle/Effect", Obj("Effect"));
		Add<HTSpriteSheet>(effect);
		torch = Asset("Battle/Torch", Obj("Torch"));
		Add<Light>(torch);
		bonus = Asset("Battle/Bonus", Obj("Bonus"));
		Add<UIWidget>(bonus);
		Add<NumberLabelController>(bonus, "numberSprites", digits, "commaSprite", comma, "length", 4, "size", 24, "width", 16);
		newIcon = Asset("Battle/NewIcon", Sprite("NewIcon", null, "New"));

		player = Obj("Player");
		player.tag = "Player";
		Add<PlayerController>(player, "collideEffect", effect, "boostEffect", effect, "jetEffect", effect, "explodeEffect", effect,
			"collideBlockSound", hit, "explodeSound", explode);
		Add<Rigidbody2D>(player, "drag", 2f);
		Add<Animator>(player);
		Add<Collider2D>(player);
		Add<Light>(Obj("PlayerLight", player));
		Asset("Battle/Player", player);
		ghost = Asset("Battle/Ghost", Obj("Ghost"));
		Add<ReplayerController>(ghost);

		// the tiles that Resources/Battle/Tiles.xml names
		Tile("Block", null);
		Tile("BoundBlock", "BoundBlock");
		// The same piece prefab fills both slots of brokenBlocks.
		GameObject piece = Asset("Battle/BrokenBlock", Obj("BrokenBlock"));
		Add<BrokenBlockController>(piece, "angle", 90f);
		Add<Rigidbody2D>(piece);
		Add<BreakableBlockController>(Tile("BreakableBlock", null), "brokenBlocks", new GameObject[] { piece, piece }, "breakEffect", effect, "breakSound", hit);
		Add<ScoreItemController>(Tile("ScoreItem", null), "gettingEffect", effect, "gettingSound", get);
		Add<InvincibleItemController>(Tile("InvincibleItem", "InvincibleItem"), "gettingEffect", effect, "gettingSound", get);
		// Ids 0 to 2 pair with the three AchievementIcon sprites that Scenes.Battle puts on the
		// HUD.
		for (int i = 0; i < 3; i++) {
			Add<AchievementItemController>(Tile("Achievement" + i, null), "id", i, "gettingEffect", effect, "gettingSound", get);
		}
		GameObject enemy = Obj("Enemy");
		GameObject body = Obj("EnemyBody", enemy);
		body.tag = "Enemy";
		Add<Collider2D>(body);
		Add<Animator>(body);
		Add<EnemyController>(body, "explodeEffect", effect, "explodeSound", explode);
		Asset("Battle/Enemy", enemy);
		Tile("Goal", "Goal");

		// Ten stages, each loading its tiles from Battle/Maps/StageN; RegisterTitle makes the same
		// number of stage buttons.
		for (int stage = 1; stage <= 10; stage++) {
			GameObject map = Obj("Stage" + stage);
			Add<Map2D.TileMap>(map, "tileXml", Resources.Load<TextAsset>("Battle/Maps/Stage" + stage), "tileFolder", "Battle", "unit", 32f);
			Asset("Battle/Stage" + stage, map);
		}
	}

	/// <summary>
	/// Registers the tile prefab under Battle/name, with a blank sprite of the same name; a null
	/// tag keeps the default tag.
	/// </summary>
	static GameObject Tile(string name, string tag) {
		GameObject g = Asset("Battle/" + name, Obj(name));
		if (tag != null) {
			g.tag = tag;
		}
		Add<SpriteRenderer>(g, "sprite", Blank(name));
		Add<Collider2D>(g);
		return g;
	}

	static void RegisterTitle() {
		GameObject map = Obj("Map");
		Add<Title.StageMap>(map);
		Add<Animator>(map);
		for (int i = 1; i <= 10; i++) {
			// x = -400 + 85i runs from -315 for Btn1 to 450 for Btn10; y is 60 for odd i and -60
			// for even i.
			GameObject btn = Obj("Btn" + i, map, -400f + 85f * i, (i % 2) * 120f - 60f);
			// Host.Show lists a stage only once its button is active and its alpha is above 0, so
			// every stage starts unlisted.
			Add<UISprite>(btn, "color", new Color(1f, 1f, 1f, 0f));
			Add<UIButton>(btn);
			Add<Title.StageBtn>(btn);
			btn.SetActive(false);
		}
		Asset("Title/Prefab/Map", map);
	}

	static void RegisterClips() {
		Clip("Logo.Show", 2.5f, Event(0.2f, "OnStartSound"), Event(2.5f, "OnFinishSlpash"));
		Clip("Wipe.Select.Show", 1f, Event(0.5f, "OnReadyShowedSelect"), Event(1f, "OnFinishedAnimation"));
		Clip("Wipe.Select.Hide", 0.5f);
		Clip("Wipe.Select.WipeIn", 0.5f, Event(0.5f, "OnFinishedAnimation"));
		Clip("Wipe.WipeIn", 0.5f, Event(0.5f, "OnFinishedAnimation"));
		Clip("Wipe.WipeOut", 0.5f, Event(0.5f, "OnFinishedAnimation"));
		Clip("HelpBoard.Show", 0.3f);
		Clip("HelpBoard.Hide", 0.3f, Event(0.3f, "Attach", "OnFinishedHide"));
		List<AnimationEvent> stages = new List<AnimationEvent>();
		// Eleven events, at 0.1 s steps from 0.1 s to 1.1 s; the last one falls on the clip's
		// length.
		for (int i = 1; i <= 11; i++) {
			stages.Add(Event(0.1f * i, "OnShowStage", i));
		}
		Clip("StageMap.Show", 1.1f, stages.ToArray());
		Clip("Medjed.MoveIn", 0.3f, Event(0.3f, "OnFinishedMoveIn"));
		Clip("Medjed.MoveOut", 0.3f, Event(0.3f, "OnFinishedMoveOut"));
		Clip("StageBoard.Show", 0.3f);
		Clip("StageBoard.Hide", 0.3f, Event(0.3f, "OnFinishedHide"));
		Clip("Clear.Show", 1f, Event(1f, "OnFinishedAnimation"));
		Clip("Gameover.Show", 1f, Event(1f, "OnFinishedAnimation"));
	}
}
