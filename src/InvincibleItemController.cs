/*
 * On any trigger contact, spawns a pickup effect held by MortalObjectManager, plays its sound and
 * destroys the item.
 */
using UnityEngine;

public class InvincibleItemController : MonoBehaviour 
{
	[SerializeField]
	private GameObject gettingEffect;

	[SerializeField]
	private AudioClip gettingSound;

	void OnTriggerEnter2D(Collider2D other)
	{
		MortalObjectManager.Add((GameObject)Object.Instantiate(gettingEffect, transform.position, Quaternion.identity));
		SoundFXManager.Play(gettingSound);
		Object.Destroy(gameObject);
	}
}
