/*
 * Title top screen: showing resets the logo and shows the help button only after a first play, and
 * a click whose ray hits no 3D collider starts the game through the controller.
 */
using UnityEngine;

public class TopView : View {
	/////////////////////////////////////////
	// assigner
	/////////////////////////////////////////
	[SerializeField] private UICrushingWidget titleLogo;
	[SerializeField] private UIButton helpBtn;
	
	/////////////////////////////////////////
	// method
	/////////////////////////////////////////
	protected override void Init () {
		titleLogo.Reset();
		helpBtn.gameObject.SetActive(((TitleController)controller).HasPlayed());
	}
	
	protected override void Update () {
		base.Update();
		if(Input.GetMouseButtonDown(0)) {
			// Clicks that hit a collider, such as buttons, are left to those objects.
			Ray ray = camera.ScreenPointToRay(Input.mousePosition);
			if(Physics.RaycastAll(ray).Length == 0) {
				((TitleController)controller).OnTapStart();
			}
		}
	}
}
