/*
 * On any 2D trigger contact, records achievement id in the running battle, spawns a pickup effect
 * held by MortalObjectManager, plays its sound and destroys the item.
 */
using UnityEngine;

public class AchievementItemController : MonoBehaviour 
{
	[SerializeField]
	private int id;

	public int Id
	{
		get
		{
			return id;
		}
	}

	[SerializeField]
	private GameObject gettingEffect;

	[SerializeField]
	private AudioClip gettingSound;

	void OnTriggerEnter2D(Collider2D other)
	{
		BattleController.Instance.UnlockAchievement(id);
		MortalObjectManager.Add((GameObject)Object.Instantiate(gettingEffect, transform.position, Quaternion.identity));
		SoundFXManager.Play(gettingSound);
		Object.Destroy(gameObject);
	}
}
