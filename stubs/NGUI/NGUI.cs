// Stand-in for the NGUI widget library: widgets keep their settings, buttons run their EventDelegates; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>Calls a method by name on a target.</summary>
[Serializable]
public class EventDelegate {
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate() {}
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public void Execute() {
		target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(target, null);
	}
}

public class UIWidget : MonoBehaviour {
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public int depth;
	public Pivot pivot = Pivot.Center;
	public int width = 100, height = 100;

	public float alpha { get { return color.a; } set { color.a = value; } }

	public void SetDimensions(int w, int h) { width = w; height = h; }
	public virtual void MakePixelPerfect() {}
}

public class UISprite : UIWidget {
	public string spriteName = "";
}

public class UI2DSprite : UIWidget {
	public Sprite sprite2D;

	public override void MakePixelPerfect() {
		if (sprite2D != null) SetDimensions((int)sprite2D.bounds.size.x, (int)sprite2D.bounds.size.y);
	}
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UIButton : UIWidget {
	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>
	/// Pressing does nothing in this stub, whereas NGUI's button changes its state on press.
	/// </summary>
	protected virtual void OnPress(bool isPressed) {}

	protected virtual void OnClick() {
		if (enabled) foreach (EventDelegate d in onClick) d.Execute();
	}
}

/// <summary>A clipped area of the given size around its position.</summary>
public class UIPanel : MonoBehaviour {
	public Camera anchorCamera;
	public Vector2 clipSize = new Vector2(960, 640);

	public Vector3[] worldCorners {
		get {
			Vector3 c = transform.position, h = new Vector3(clipSize.x / 2, clipSize.y / 2, 0), w = new Vector3(h.x, -h.y, 0);
			return new Vector3[] { c - h, c - w, c + h, c + w };
		}
	}
}

public class UICamera : MonoBehaviour {}

public class UIScrollView : MonoBehaviour {
	public UIPanel panel { get { return GetComponent<UIPanel>(); } }
}

/// <summary>Moves its own transform so that a child sits at the centre of the scroll view's panel.</summary>
public class UICenterOnChild : MonoBehaviour {
	UIPanel panel { get { return transform.parent.GetComponentInParent<UIPanel>(); } }

	Vector3 center { get { Vector3[] c = panel.worldCorners; return (c[0] + c[2]) * 0.5f; } }

	public void CenterOn(Transform target) {
		Vector3 d = center - target.position;
		transform.position = transform.position + new Vector3(d.x, d.y, 0);
	}

	public void Recenter() {
		Vector3 c = center;
		Transform nearest = transform.Cast<Transform>().Where((t) => t.gameObject.activeSelf).OrderBy((t) => (t.position - c).sqrMagnitude).FirstOrDefault();
		if (nearest != null) CenterOn(nearest);
	}
}
