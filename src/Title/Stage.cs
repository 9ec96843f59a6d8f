/*
 * Ten stage display names, each led by its stage number, indexed from zero.
 */
using UnityEngine;

namespace Title {
	public class Stage {
	  public static readonly string[] StageNames = {
			" 1  アルマムーンの入口",
			" 2  狭壁の通気口",
			" 3  生贄の回廊",
			" 4  小坑跡",
			" 5  中空の間",
			" 6  振舞の道",
			" 7  無限回廊",
			" 8  呪い参道",
			" 9  光速通路",
			"10 王の間"
		};
	}
}
