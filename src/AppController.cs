/*
 * Base for screen controllers. It hides the root view on Awake and checks each frame for the Menu,
 * Escape or Home key, passing any press to the subclass's OnPushBack. It also fetches the locate
 * service on first use.
 */
using UnityEngine;

public abstract class AppController : GameKit.Controller {
	[SerializeField]
	protected GameObject rootView;

	AppLocateService appLocate_;

	public AppLocateService appLocate {
		get {
			if (appLocate_ == null) {
				appLocate_ = GameKit.ServiceUtil.Service<AppLocateService>();
			}
			return appLocate_;
		}
	}
	
	void Awake() {
		rootView.SetActive(false);
	}
	
	void Start () {
	}
	
	public void Update () {
		if(IsTapSystemMenu ()) {	
			OnPushBack() ;
		}
	}

	public abstract void OnPushBack() ;

	public WipeView wipeView {
		get {
			return GameObject.Find("/Wipe").GetComponent<WipeView>();
		}
	}
	
	bool IsTapSystemMenu() {
		return (
			Input.GetKeyDown(KeyCode.Menu)
			|| Input.GetKeyDown(KeyCode.Escape)
			|| Input.GetKeyDown(KeyCode.Home)
			) ;
	}
}
