/*
 * Follows the player horizontally during play and scrolls a background texture and a loop of
 * torches behind it. Resume puts the camera at the stage's vertical centre, makes four torches
 * once and lines them up; LateUpdate eases a lead offset ahead of the player, moves the camera and
 * recycles torches from one end of the list to the other to cover the torch camera's view. Outside
 * Play the last player position and target are kept, so the camera settles and stops.
 */
using UnityEngine;
using System.Collections.Generic;
using Map2D;

public class CameraController : MonoBehaviour 
{
	private const float torchInterval = 10f;

	private float currentOffset;
	private float finalOffset;
	private float playerPositionX;

	[SerializeField]
	private GameObject backInstance;

	[SerializeField]
	private GameObject torchCamera;

	[SerializeField]
	private GameObject torchPrefab;

	private List<GameObject> torchObjects;

	public void Resume(GameObject stageObject)
	{
		var tileMap = stageObject.GetComponent<TileMap>();
		transform.position = new Vector3(
			stageObject.transform.position.x, 
			stageObject.transform.position.y + tileMap.Height() * stageObject.transform.lossyScale.y / 2f, 
			Camera.main.transform.position.z);
		// Starts the lead at 3, the same base as LateUpdate's target.
		currentOffset = 3f;

		if (torchObjects == null)
		{
			//トーチ生成
			torchObjects = new List<GameObject>();
			for (int i = 0; i < 4; ++i)
			{
				var torchObject = (GameObject)Instantiate(torchPrefab);
				torchObject.transform.parent = transform.root;
				torchObjects.Add(torchObject);
			}
		}
		
		//トーチ配置
		int index = 0;
		foreach (var torchObject in torchObjects)
		{
			// Torches sit 10 units apart from the camera's x and 4.08 below its y.
			torchObject.transform.localPosition = new Vector3(transform.position.x + index * torchInterval, transform.position.y - 4.08f, 0);
			index++;
		}
	}

	void LateUpdate () 
	{
		if (BattleController.Instance.State == BattleController.StateType.Play)
		{
			playerPositionX = BattleController.Instance.PlayerObject.transform.position.x;
			// Lead grows with horizontal speed: at velocity 12 the target is 3 + 2 = 5 units
			// ahead, and moving left at 18 it is 0.
			finalOffset = 3f + BattleController.Instance.PlayerObject.rigidbody2D.velocity.x / 6;
		}
		
		// Frame-rate independent easing closes 98% of the gap per second; at 60 fps delta is about
		// 0.063 per frame.
		float delta = 1f - Mathf.Pow(0.02f, Time.deltaTime);
		currentOffset = Mathf.Lerp(currentOffset, finalOffset, delta);
		
		//カメラ移動
		var nextCameraPosition = new Vector3(currentOffset + playerPositionX, transform.position.y, transform.position.z);
		var deltaCameraPosition = nextCameraPosition - transform.position;
		transform.Translate(deltaCameraPosition);
		
		//背景移動
		Vector2 backgroundOffset = new Vector2(nextCameraPosition.x / 100, 0);
		backInstance.renderer.material.mainTextureOffset = backgroundOffset;
		
		//トーチ移動
		var nextTorchCameraPosition = Vector3.Scale(nextCameraPosition, new Vector3(0.5f, 1f, 1f));
		torchCamera.transform.position = nextTorchCameraPosition;

		float halfWidth = torchCamera.camera.orthographicSize * torchCamera.camera.aspect;
		// The list stays sorted by x, 10 apart: while the leftmost torch is inside the left edge
		// the rightmost moves 10 left of it, and the second loop does the reverse; the list must
		// come from Resume.
		while (torchObjects[0].transform.position.x > nextTorchCameraPosition.x - halfWidth)
		{
			var torchObject = torchObjects[torchObjects.Count - 1];
			torchObjects.RemoveAt(torchObjects.Count - 1);
			torchObject.transform.position = new Vector3(torchObjects[0].transform.position.x - torchInterval, torchObject.transform.position.y, torchObject.transform.position.z);
			torchObjects.Insert(0, torchObject);
		}
		while (torchObjects[torchObjects.Count - 1].transform.position.x < nextTorchCameraPosition.x + halfWidth)
		{
			var torchObject = torchObjects[0];
			torchObjects.RemoveAt(0);
			torchObject.transform.position = new Vector3(torchObjects[torchObjects.Count - 1].transform.position.x + torchInterval, torchObject.transform.position.y, torchObject.transform.position.z);
			torchObjects.Add(torchObject);
		}
	}
}
