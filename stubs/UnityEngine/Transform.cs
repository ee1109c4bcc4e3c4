// Stand-in for UnityEngine.Transform and RectTransform: hierarchy, sibling order, local/world TRS.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform m_Parent;
		[NonSerialized] internal readonly List<Transform> m_Children = new List<Transform>();
		[NonSerialized] Vector3 m_LocalPosition;
		[NonSerialized] Quaternion m_LocalRotation = Quaternion.identity;
		[NonSerialized] Vector3 m_LocalScale = Vector3.one;
		/// <summary>
		/// Set only by this transform's own setters and by SetParent, and never cleared here;
		/// unlike Unity, moving a parent does not mark its children as changed.
		/// </summary>
		[NonSerialized] public bool hasChanged;

		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == m_Parent)
				return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if ((object)m_Parent != null)
				m_Parent.m_Children.Remove(this);
			m_Parent = parent;
			if (parent != null)
			{
				parent.m_Children.Add(this);
				m_GameObject.m_DontDestroy = false;
			}
			else
				m_GameObject.m_Scene = Engine.ActiveSceneHandle;
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = parent != null ? parent.lossyScale : Vector3.one;
				m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			hasChanged = true;
			Engine.RefreshTree(m_GameObject);
		}
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Transform root { get { Transform t = this; while ((object)t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index)
		{
			if (index < 0 || index >= m_Children.Count)
				throw new UnityException("Transform child out of bounds");
			return m_Children[index];
		}
		// Find by name or "A/B" path among children (active or not).
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.m_Children)
					if (c.name == part)
					{
						next = c;
						break;
					}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}
		public void SetAsFirstSibling() { MoveInParent(0); }
		public void SetAsLastSibling() { MoveInParent(int.MaxValue); }
		void MoveInParent(int index)
		{
			if ((object)m_Parent == null)
				return;
			m_Parent.m_Children.Remove(this);
			m_Parent.m_Children.Insert(Math.Min(index, m_Parent.m_Children.Count), this);
		}
		/// <summary>
		/// Enumerates a copy of the children taken at the call, so reparenting or reordering inside
		/// a foreach neither skips nor repeats a child; Unity's enumerator reads the live child
		/// list by index.
		/// </summary>
		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; hasChanged = true; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; hasChanged = true; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; hasChanged = true; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 position
		{
			get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { localPosition = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return (object)m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { localRotation = (object)m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		// Scale ignoring rotation (as Unity's lossyScale approximates).
		public Vector3 lossyScale { get { return (object)m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
			return (object)m_Parent == null ? p : m_Parent.TransformPoint(p);
		}
		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = (object)m_Parent == null ? position : m_Parent.InverseTransformPoint(position);
			p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
			return new Vector3(Div(p.x, m_LocalScale.x), Div(p.y, m_LocalScale.y), Div(p.z, m_LocalScale.z));
		}

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo) { position += relativeTo == Space.Self ? rotation * translation : translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }

		internal void CopyLocal(Transform from)
		{
			m_LocalPosition = from.m_LocalPosition;
			m_LocalRotation = from.m_LocalRotation;
			m_LocalScale = from.m_LocalScale;
		}
	}

	// Anchors are taken at the parent's pivot: anchoredPosition is localPosition's x/y.
	public sealed class RectTransform : Transform
	{
		[NonSerialized] Vector2 m_SizeDelta = new Vector2(100f, 100f);
		[NonSerialized] public Vector2 pivot = new Vector2(0.5f, 0.5f);
		[NonSerialized] public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		[NonSerialized] public Vector2 anchorMax = new Vector2(0.5f, 0.5f);

		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
		// Size: sizeDelta plus the anchors' share of the parent rect.
		public Rect rect
		{
			get
			{
				RectTransform p = m_Parent as RectTransform;
				Vector2 size = m_SizeDelta + (p != null ? Vector2.Scale(anchorMax - anchorMin, p.rect.size) : Vector2.zero);
				return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
			}
		}

		internal void CopyRect(RectTransform from)
		{
			m_SizeDelta = from.m_SizeDelta;
			pivot = from.pivot;
			anchorMin = from.anchorMin;
			anchorMax = from.anchorMax;
		}
	}
}
