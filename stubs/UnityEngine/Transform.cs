// Stand-in for the Unity engine's Transform (UnityEngine): a real parent/child hierarchy with local and world poses.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parent_;
		internal List<Transform> children = new List<Transform>();

		public Transform parent {
			get { return parent_; }
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				bool was = gameObject.live;
				if (parent_ != null) parent_.children.Remove(this);
				parent_ = value;
				if (value != null) value.children.Add(this);
				rotation = r;
				position = p;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
				if (!was && gameObject.live) Player.Activate(gameObject);
				else if (was && !gameObject.live) Player.Deactivate(gameObject);
			}
		}

		public Transform root { get { return parent_ == null ? this : parent_.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 position {
			get { return parent_ == null ? localPosition : parent_.localToWorldMatrix.MultiplyPoint(localPosition); }
			set {
				if (parent_ == null) { localPosition = value; return; }
				Vector3 d = Quaternion.Inverse(parent_.rotation) * (value - parent_.position), s = parent_.lossyScale;
				localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
			}
		}

		public Quaternion rotation {
			get { return parent_ == null ? localRotation : parent_.rotation * localRotation; }
			set { localRotation = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value; }
		}

		public Vector3 lossyScale { get { return parent_ == null ? localScale : Vector3.Scale(parent_.lossyScale, localScale); } }

		public Matrix4x4 localToWorldMatrix {
			get {
				Matrix4x4 m = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return parent_ == null ? m : parent_.localToWorldMatrix * m;
			}
		}

		public Transform Find(string path) {
			Transform t = this;
			foreach (string name in path.Split('/')) {
				t = t.children.Find((c) => c.name == name);
				if (t == null) return null;
			}
			return t;
		}

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public void Translate(Vector3 translation) { position = position + rotation * translation; }
	}
}
