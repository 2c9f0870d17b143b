// Part of the engine stand-in: the engine's Transform (hierarchy and local/world placement) and Space.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		Vector3 m_localPosition = Vector3.zero;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;

		/// <summary>
		/// A public constructor, unlike Unity, where Transform cannot be created with new and comes
		/// only with its GameObject.
		/// </summary>
		public Transform() {}

		bool HasParent { get { return !ReferenceEquals(parentTransform, null); } }

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = Quaternion.Normalize(value); } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }

		public Vector3 position {
			get { return HasParent ? parentTransform.TransformPoint(m_localPosition) : m_localPosition; }
			set { m_localPosition = HasParent ? parentTransform.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation {
			get { return HasParent ? parentTransform.rotation * m_localRotation : m_localRotation; }
			set { localRotation = HasParent ? Quaternion.Inverse(parentTransform.rotation) * value : value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// This stub multiplies the scales axis by axis and ignores any rotation between parent and
		/// child, unlike Unity, whose lossyScale is read from the world matrix and so does reflect
		/// rotated parents.
		/// </summary>
		public Vector3 lossyScale { get { return HasParent ? Vector3.Scale(parentTransform.lossyScale, m_localScale) : m_localScale; } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
		public void SetParent(Transform p, bool worldPositionStays) {
			if (ReferenceEquals(p, parentTransform)) return;
			for (Transform t = p; !ReferenceEquals(t, null); t = t.parentTransform)
				if (ReferenceEquals(t, this)) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (HasParent) parentTransform.children.Remove(this);
			parentTransform = p;
			if (HasParent) p.children.Add(this);
			if (!worldPositionStays) return;
			position = pos;
			rotation = rot;
			Vector3 ps = HasParent ? p.lossyScale : Vector3.one;
			m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
		}

		public Transform root { get { Transform t = this; while (!ReferenceEquals(t.parentTransform, null)) t = t.parentTransform; return t; } }
		public bool IsChildOf(Transform p) {
			for (Transform t = this; !ReferenceEquals(t, null); t = t.parentTransform) if (ReferenceEquals(t, p)) return true;
			return false;
		}
		public Transform Find(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform c in t.children) if (c && c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 v = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
			return HasParent ? parentTransform.TransformPoint(v) : v;
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 v = HasParent ? parentTransform.InverseTransformPoint(p) : p;
			v = Quaternion.Inverse(m_localRotation) * (v - m_localPosition);
			return new Vector3(Div(v.x, m_localScale.x), Div(v.y, m_localScale.y), Div(v.z, m_localScale.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo) {
			position += relativeTo == Space.World ? translation : TransformDirection(translation);
		}

		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
		public void Rotate(Vector3 eulers, Space relativeTo) {
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = m_localRotation * q;
			else rotation = q * rotation;
		}
		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Transform target) { LookAt(target, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { if (target) LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}
}
