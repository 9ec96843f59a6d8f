/*
 * Drives the player ship. While play runs, a tap flips between climbing and diving and spawns a
 * boost effect, the rotation eases toward that diagonal, and FixedUpdate pushes the body along it.
 * A coroutine keeps spawning jet effects. Hitting a block freezes thrust and steering until the
 * next tap. An enemy ends the game unless the ship is invincible, in which case the enemy is
 * killed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerController : MonoBehaviour {
	[SerializeField] private GameObject collideEffect;
	[SerializeField] private GameObject boostEffect;
	[SerializeField] private GameObject jetEffect;
	[SerializeField] private GameObject explodeEffect;
	[SerializeField] private AudioClip collideBlockSound;
	[SerializeField] private AudioClip explodeSound;
	
	enum Direction {
		Upward, Downward
	}
	
	private Direction direction = Direction.Upward;
	private bool freeze = false;
	private float invincibleTime = 0f;
	
	void Start() {
		StartCoroutine(CreateJetEffect());
	}
	
	void Update() {
		if(Time.deltaTime > 0 && BattleController.Instance.State == BattleController.StateType.Play) {
			// Invincibility counts down only during unpaused play, and its value is passed to the
			// animator each frame.
			if(invincibleTime > 0f) {
				invincibleTime -= Time.deltaTime;
			}
			GetComponent<Animator>().SetFloat("InvincibleTime", invincibleTime);
			
			if(Input.GetMouseButtonDown(0)) {
				freeze = false;
				ToggleAngle();
				
				// boost
				GameObject effectObj = (GameObject) Instantiate(boostEffect, gameObject.transform.localToWorldMatrix.MultiplyPoint(new Vector3(-0.3f, 0, 0)), Quaternion.identity);
				MortalObjectManager.Add(effectObj);
			}
			
			if(!freeze) {
				// animation
				Vector3 dir = new Vector3();
				switch(direction) {
				case Direction.Upward:
					dir.Set(1, 1, 0);
					break;
				case Direction.Downward:
					dir.Set(1, -1, 0);
					break;
				}
				
				// The up vector is dir turned 90 degrees, so local x points along the diagonal;
				// Slerp closes the gap at a rate of 2 per second.
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(new Vector3(0, 0, 1), new Vector3(-dir.y, dir.x, 0)), 2 * Time.deltaTime);
			}
		}
	}
	
	IEnumerator CreateJetEffect() {
		while(true) {
			if(!freeze) {
				// jet
				GameObject effectObj = (GameObject) Instantiate(jetEffect, gameObject.transform.localToWorldMatrix.MultiplyPoint(new Vector3(-0.3f, 0, 0)), Quaternion.identity);
				MortalObjectManager.Add(effectObj);
			}
			
			// Waits 1/(speed+2) seconds between jets: 0.5 s at rest, 0.1 s at speed 8.
			yield return new WaitForSeconds(1f / (rigidbody2D.velocity.magnitude + 2));
		}
	}
	
	void FixedUpdate() {
		if(!freeze) {
			// The force is constant at (6, 12), with y mirrored when diving; nothing is applied
			// while frozen.
			Vector2 force = new Vector2(6f, 12f);
			if(direction == Direction.Downward) {
				force.y *= -1;
			}
			rigidbody2D.AddForce(force);
		}
	}
	
	void OnCollisionEnter2D(Collision2D other) {
		foreach(ContactPoint2D point in other.contacts) {
			GameObject effectObj = (GameObject) Instantiate(collideEffect, point.point, Quaternion.identity);
			// Effect size scales with impact speed over 3, clamped to 1 to 3 times, so speed 6
			// doubles it.
			effectObj.GetComponent<HTSpriteSheet>().size *= Mathf.Clamp(rigidbody2D.velocity.magnitude / 3f, 1f, 3f);
			MortalObjectManager.Add(effectObj);
		}
		
		// BoundBlock contacts, invincibility and the clear state never freeze the ship.
		if(invincibleTime <= 0 && other.collider.tag != "BoundBlock" && BattleController.Instance.State != BattleController.StateType.Clear) {
			freeze = true;
		}
		
		SoundFXManager.Play(collideBlockSound);
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		switch(other.gameObject.tag) {
		case "Enemy":
			if(invincibleTime <= 0) {
				BattleController.Instance.RequestGameOver();
				MortalObjectManager.Add((GameObject)Instantiate(explodeEffect, transform.position, Quaternion.identity));
				SoundFXManager.Play(explodeSound);
				Destroy(gameObject);
			}
			else {
				other.gameObject.GetComponent<EnemyController>().Kill();
			}
			break;
		case "InvincibleItem":
			// Picking up the item resets invincibility to 5 seconds rather than adding to it.
			invincibleTime = 5f;
			break;
		case "Goal":
			BattleController.Instance.RequestClear();
			break;
		}
	}
	
	private void ToggleAngle() {
		rigidbody2D.WakeUp();
		direction = (direction == Direction.Upward) ? Direction.Downward : Direction.Upward;
	}
}
