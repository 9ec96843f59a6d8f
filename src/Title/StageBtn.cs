/*
 * Stage buttons are named Btn plus the stage id, so Btn3 gives 3; a click on an enabled button
 * reports that id to its view.
 */
using UnityEngine;

namespace Title {
	public class StageBtn : MonoBehaviour {
		private const string Prefix = "Btn";
		[HideInInspector] public SelectView view;
		
		void OnClick() {
			if(GetComponent<UIButton>().enabled) {
				this.view.OnTapStageButton(GetStageId(name));
			}
		}
		
		public static int GetStageId(string btnName) {
			return int.Parse(btnName.Replace(Prefix, string.Empty));
		}
		public static string GetBtnName(int stageId) {
				return Prefix + stageId;
		}
	}
}
