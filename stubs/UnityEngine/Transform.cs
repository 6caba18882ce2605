// Part of the engine stand-in: the transform hierarchy with local and world poses.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform m_Parent;
		Vector3 m_LocalPosition;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;

		public override Transform transform { get { return this; } }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.localToWorldMatrix.MultiplyPoint3x4(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		/// <summary>
		/// Read-only in this stub, unlike Unity, where setting eulerAngles rotates the transform.
		/// </summary>
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		/// <summary>
		/// Multiplies scales axis by axis and ignores the parents' rotations, unlike Unity, which
		/// derives lossyScale from the world matrix and so gives other values under a rotated,
		/// non-uniformly scaled parent.
		/// </summary>
		public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
				return m_Parent == null ? local : m_Parent.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool wasActive = gameObject.runsCallbacks;
			if (m_Parent != null)
				m_Parent.children.Remove(this);
			m_Parent = parent;
			if (parent != null)
			{
				parent.children.Add(this);
				MarkPrefab(parent.gameObject.isPrefab);
			}
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
				m_LocalScale = new Vector3(Divide(scale.x, ps.x), Divide(scale.y, ps.y), Divide(scale.z, ps.z));
			}
			if (!EngineHost.suppressActivation && wasActive != gameObject.runsCallbacks)
				EngineHost.ActivationChanged(gameObject, !wasActive);
		}

		static float Divide(float a, float b) { return b == 0 ? a : a / b; }

		void MarkPrefab(bool prefab)
		{
			gameObject.isPrefab = prefab;
			foreach (Transform child in children)
				child.MarkPrefab(prefab);
		}

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform child in t.children)
					if (child.name == part && !child.destroyed)
					{
						found = child;
						break;
					}
				if (found == null)
					return null;
				t = found;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public void DetachChildren()
		{
			foreach (Transform child in children.ToArray())
				child.SetParent(null, true);
		}

		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0)
				rotation = Quaternion.LookRotation(dir, worldUp);
		}

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? rotation * translation : translation;
		}

		public Vector3 TransformPoint(Vector3 point) { return localToWorldMatrix.MultiplyPoint3x4(point); }

		internal void CopyLocal(Transform source)
		{
			m_LocalPosition = source.m_LocalPosition;
			m_LocalRotation = source.m_LocalRotation;
			m_LocalScale = source.m_LocalScale;
			if (this is RectTransform && source is RectTransform)
				((RectTransform)this).sizeDelta = ((RectTransform)source).sizeDelta;
		}

		// A RectTransform added to an object takes the place of its Transform.
		internal void TakeOver(Transform old)
		{
			CopyLocal(old);
			m_Parent = old.m_Parent;
			if (m_Parent != null)
				m_Parent.children[m_Parent.children.IndexOf(old)] = this;
			foreach (Transform child in old.children)
			{
				child.m_Parent = this;
				children.Add(child);
			}
			old.destroyed = true;
		}
	}

	public class RectTransform : Transform
	{
		public delegate void ReapplyDrivenProperties(RectTransform driven);

		/// <summary>
		/// Only sizeDelta is kept here, as a plain field that lays nothing out, unlike Unity's
		/// RectTransform with its anchors, pivot and layout.
		/// </summary>
		public Vector2 sizeDelta;
	}
}
