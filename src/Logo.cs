/*
 * Animation events here play the logo sound and end the splash.
 */
using UnityEngine;

public class Logo : MonoBehaviour {
	public AppController controller;
	
	public void OnStartSound() {
		GetComponent<AudioSource>().Play();
	}
	
	public void OnFinishSlpash() {
		((SplashController)controller).OnFinishSlpash();
	}
}
