using UnityEngine;

/// <summary>
/// A object manager
/// </summary>
public class MortalObjectManager : MonoBehaviour {

	private static MortalObjectManager instance;
	private GameObject root;

	/// <summary>
	/// called at first time the script wakes up
	/// </summary>
	void Awake() {
		if (instance == null) {
			instance = this;
		} else {
			Destroy(this);
		}
	}

	/// <summary>
	/// called when the script destorys
	/// </summary>
	private void OnDestroy() {
		if (instance == this) {
			instance = null;
		}
	}
	
	/// <summary>
	/// Add the specified object.
	/// </summary>
	public static void Add(GameObject obj) {
		// The root is created on first use under this manager, so an Add after Release starts a
		// new container. The instance must already exist.
		if (instance.root == null) {
			instance.root = new GameObject("MortalObjectManager");
			instance.root.transform.parent = instance.transform;
		}
		obj.transform.parent = instance.root.transform;
	}

	/// <summary>
	/// Release all objects.
	/// </summary>
	public static void Release() {
		if (instance.root != null) {
			// Destroying the root also destroys every object added since the last Release.
			Destroy(instance.root);
			instance.root = null;
		}
	}
}
