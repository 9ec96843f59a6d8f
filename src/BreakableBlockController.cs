/*
 * On any 2D collision, the block spawns a break effect held by MortalObjectManager, plays its
 * sound, throws out one copy of each broken-piece prefab and destroys itself.
 */
using UnityEngine;

public class BreakableBlockController : MonoBehaviour 
{
	[SerializeField]
	private GameObject[] brokenBlocks;
	
	[SerializeField]
	private GameObject breakEffect;

	[SerializeField]
	private AudioClip breakSound;

	void OnCollisionEnter2D(Collision2D col)
	{
		MortalObjectManager.Add((GameObject)Object.Instantiate(breakEffect, transform.position, Quaternion.identity));

		SoundFXManager.Play(breakSound);

		foreach (var brokenBlock in brokenBlocks)
		{
			var renderer = GetComponent<SpriteRenderer>();
			// Pieces start at the sprite's bounds centre in world space, so an off-centre pivot
			// still breaks from the middle; each piece is destroyed after 3 s.
			Vector3 spawnPosition = transform.localToWorldMatrix.MultiplyPoint(renderer.sprite.bounds.center);

			GameObject instance = (GameObject)Object.Instantiate(brokenBlock, spawnPosition, transform.rotation);
			MortalObjectManager.Add(instance);
			Object.Destroy(instance, 3f);
		}

		Destroy(gameObject);
	}
}
