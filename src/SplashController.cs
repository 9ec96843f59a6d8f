/*
 * Splash scene controller. Resuming initializes Game. Once OnFinishSlpash is called, Update waits
 * until Game reports loaded and then hands off through appLocate a single time. Start removes a
 * root object named Camera, and stop and destroy hide or destroy the root view.
 */
using UnityEngine;

public class SplashController : AppController {
	private bool readyNextScene = false;
	
	public override bool OnLSWillResume(object parameterObject) {
		Game.Initialize();
		return true;
	}
	
	public override void OnLSResume() {
		if(rootView != null) {
			rootView.SetActive(true);
		}
	}
	
	public override void OnLSStop() {
		if(rootView != null) {
    		rootView.SetActive(false);
		}
   	}
	
	public override void OnLSDestroy() {
		if(rootView != null) {
			GameObject.Destroy(rootView);
			rootView = null;
		}
		
		MortalObjectManager.Release();
	}

	void Awake() {
	}

	public void Start() {
		GameObject mainCamera = GameObject.Find("/Camera");
		if(mainCamera != null) {
			GameObject.Destroy(mainCamera);
		}
	}
	
	void Update() {
		if(Game.Instance.isLoaded && readyNextScene) {
			appLocate.OnFinishSlpash();
			readyNextScene = false;
		}
	}
	
	public void OnFinishSlpash() {
		readyNextScene = true;
	}
	
	public override void OnPushBack() {
		Debug.Log("PushBack");
	}
}
