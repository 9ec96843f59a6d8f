/*
 * On start, launches the piece at speed 8 in direction angle plus a random -30 to 30 degrees, with
 * random torque between -100 and 100.
 */
using UnityEngine;

public class BrokenBlockController : MonoBehaviour 
{
	[SerializeField]
	private float angle;

	private float velocity = 8f;

	void Start () 
	{
		float spread = Random.Range(0f, 60f) - 30f;
		rigidbody2D.velocity = new Vector2(velocity * Mathf.Cos(Mathf.Deg2Rad * (angle + spread)), velocity * Mathf.Sin(Mathf.Deg2Rad * (angle + spread)));
		rigidbody2D.AddTorque(Random.Range(0f, 200f) - 100f);
	}
}
