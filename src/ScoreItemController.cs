/*
 * On any trigger contact, adds 5000 to the battle score (ignored outside Play), spawns an effect,
 * plays a sound and destroys itself.
 */
using UnityEngine;

public class ScoreItemController : MonoBehaviour 
{
	[SerializeField]
	private GameObject gettingEffect;

	[SerializeField]
	private AudioClip gettingSound;

	void OnTriggerEnter2D(Collider2D other)
	{
		BattleController.Instance.IncreaseScore(5000);
		MortalObjectManager.Add((GameObject)Object.Instantiate(gettingEffect, transform.position, Quaternion.identity));
		SoundFXManager.Play(gettingSound);
		Object.Destroy(gameObject);
	}
}
