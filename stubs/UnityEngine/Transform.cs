// Stand-in for the Unity engine (not rebuilt): the transform hierarchy, positions kept local to the parent.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		internal Transform parent_;
		internal List<Transform> children = new List<Transform>();

		public Transform parent { get { return parent_; } set { SetParent(value, true); } }
		public Transform root { get { return parent_ == null ? this : parent_.root; } }

		public Vector3 position {
			// The stub has no scale, so world position leaves scale out; Unity also multiplies
			// localPosition by each parent's scale.
			get { return parent_ == null ? localPosition : parent_.position + parent_.rotation * localPosition; }
			set { localPosition = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * (value - parent_.position); }
		}
		public Quaternion rotation {
			get { return parent_ == null ? localRotation : parent_.rotation * localRotation; }
			set { value = value.normalized; localRotation = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value; }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public void SetParent(Transform p, bool worldPositionStays) {
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (parent_ != null) parent_.children.Remove(this);
			parent_ = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays) { position = pos; rotation = rot; }
		}

		public void Translate(Vector3 v) { position += rotation * v; }
		public void Rotate(Vector3 eulers) { Rotate(eulers.x, eulers.y, eulers.z); }
		public void Rotate(float x, float y, float z) { rotation = rotation * Quaternion.Euler(x, y, z); }
		public Vector3 TransformDirection(Vector3 v) { return rotation * v; }
		public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
