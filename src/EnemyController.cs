/*
 * Starts the Move animation at a phase set by x, e.g. x 13 gives 0.7, so enemies differ; Kill
 * spawns an effect, plays a sound and destroys the parent.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour 
{
	[SerializeField]
	private GameObject explodeEffect;

	[SerializeField]
	private AudioClip explodeSound;

	void Start () 
	{
		GetComponent<Animator>().Play("Move", 0, 1f - transform.position.x / 10f % 1f);
	}
	
	public void Kill()
	{
		MortalObjectManager.Add((GameObject)Object.Instantiate(explodeEffect, transform.position, Quaternion.identity));
		SoundFXManager.Play(explodeSound);
		Destroy(transform.parent.gameObject);
	}
}
