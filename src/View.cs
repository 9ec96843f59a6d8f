using GameKit;
using System.Collections.Generic;
using UnityEngine;

public abstract class View : MonoBehaviour {
	public bool usingSetActive;
	public bool hasCamera = true;
	public bool activeWhenAwake;
	public bool activeWhenParentShow = true;
	protected List<View> children = new List<View>();
	protected bool forceHide = false;

	private Camera camera_;
	private bool isShow_;

	public bool isShow {
		get { return isShow_; }
		protected set { this.isShow_ = value; }
	}

	private UIPanel uiPanel_;
	public UIPanel uiPanel {
		get {
			if (hasCamera && uiPanel_ == null) {
				uiPanel_ = GetComponent<UIPanel>();
			}
			return uiPanel_;
		}
	}

	private UICamera uiCamera_;
	public UICamera uiCamera {
		get {
			if (hasCamera && camera != null && uiCamera_ == null) {
				uiCamera_ = camera.GetComponent<UICamera>();
			}
			return uiCamera_;
		}
	}

	public Camera camera {
		get {
			if (hasCamera && camera_ == null) {
				// The camera comes from the panel's anchor camera, so the panel must exist when
				// hasCamera is true.
				camera_ = uiPanel.anchorCamera;
			}
			return camera_;
		}
	}

	private Controller controller_;
	public Controller controller {
		get { return controller_; }
		set {
			controller_ = value;
			// these children need reference to a controller
			foreach (View v in children) {
				v.controller = value;
			}
		}
	}


	/// <summary>
	/// Update this instance.
	/// </summary>
	protected virtual void Update() {
		if (forceHide) {
			// Hiding waits until the next Update, so Hide takes effect one frame later.
			SetActive(false);
			forceHide = false;
		}
	}

	/// <summary>
	/// Show this instance.
	/// </summary>
	public virtual void Show() {
		isShow = true;
		// A Hide earlier in this frame no longer applies.
		forceHide = false;
		SetActive(true);
		Init();
		foreach (View v in children) {
			// Only children flagged activeWhenParentShow come back. Others stay hidden until shown
			// directly.
			if (v.activeWhenParentShow) {
				v.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Hide this instance.
	/// </summary>
	public virtual void Hide() {
		// Children are hidden first, each scheduling its own deferred hide.
		foreach (View v in children) {
			v.Hide();
		}
		forceHide = true;
		isShow = false;
	}

	/// <summary>
	/// Init when show.
	/// </summary>
	protected virtual void Init() {}

	/// <summary>
	/// called at first time the script wakes up
	/// </summary>
	protected void Awake () {
		if (activeWhenAwake) {
			SetActive(true);
		} else {
			SetActive(false);
		}
	}

	/// <summary>
	/// Sets the active.
	/// </summary>
	public void SetActive(bool active) {
		// With usingSetActive, the whole object is toggled, which also stops its Update. Otherwise
		// only the camera and UICamera are toggled. With hasCamera false that does nothing.
		if (usingSetActive) {
			gameObject.SetActive(active); // this block rendering time
		} else {
			if (camera != null) {
				camera.enabled = active;
			}
			if (uiCamera != null) {
				uiCamera.enabled = active;
			}
		}
	}
}
