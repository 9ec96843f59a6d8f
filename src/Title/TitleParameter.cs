/*
 * Entry request for the title scene: an action type and a stage that defaults to 1.
 */
using UnityEngine;

namespace Title {
	public class TitleParameter {
		public ActionType actionType;
		public int stage = 1;
	}
}
