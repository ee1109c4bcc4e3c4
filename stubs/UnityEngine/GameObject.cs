// Stand-in for UnityEngine.GameObject, Component and Behaviour: components, activation, tags, layers, messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
		[NonSerialized] internal Transform m_Transform;
		[NonSerialized] internal bool m_ActiveSelf = true;
		[NonSerialized] internal bool m_Asset;       // part of a prefab asset: never live
		[NonSerialized] internal bool m_DontDestroy; // root kept across scene loads
		[NonSerialized] internal int m_Scene;
		[NonSerialized] string m_Tag = "Untagged";
		/// <summary>
		/// Any int is stored here, unlike Unity, which logs an error for a layer outside 0 to 31.
		/// </summary>
		[NonSerialized] public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_Asset = Engine.CreatingAsset;
			m_Scene = Engine.ActiveSceneHandle;
			Engine.Register(this);
			bool rect = false;
			foreach (Type t in components)
				rect |= typeof(RectTransform).IsAssignableFrom(t);
			AddComponent(rect ? typeof(RectTransform) : typeof(Transform));
			foreach (Type t in components)
				if (!typeof(Transform).IsAssignableFrom(t))
					AddComponent(t);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy { get { return !m_Asset && !m_Destroyed && ActiveChain; } }
		// activeSelf of this object and all its parents (ignoring asset state)
		internal bool ActiveChain
		{
			get
			{
				for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf)
						return false;
				return true;
			}
		}
		/// <summary>
		/// Any string is accepted here, and null or empty becomes Untagged, unlike Unity, which
		/// throws for a tag not defined in the tag manager.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; } }
		public bool CompareTag(string tag) { return m_Tag == tag; }
		public SceneManagement.Scene scene
		{
			get
			{
				GameObject r = m_Transform.root.m_GameObject;
				return SceneManagement.SceneManager.SceneFromHandle(m_Asset ? 0 : r.m_DontDestroy ? SceneManagement.SceneManager.DontDestroyHandle : r.m_Scene);
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || m_Destroyed)
				return;
			m_ActiveSelf = value;
			Engine.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed)
					return c;
			return null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
		public Component GetComponentInChildren(Type type, bool includeInactive) { return FirstInChildren(type, this, includeInactive); }
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
			{
				if (!t.m_GameObject.ActiveChain)
					continue;
				Component c = t.m_GameObject.GetComponent(typeof(T));
				if (c != null)
					return (T)(object)c;
			}
			return default(T);
		}

		// As Unity: the object itself is always searched; inactive children only with includeInactive.
		static Component FirstInChildren(Type type, GameObject go, bool includeInactive)
		{
			Component found = go.GetComponent(type);
			foreach (Transform t in go.m_Transform.m_Children)
			{
				if (found != null)
					break;
				if (includeInactive || t.m_GameObject.ActiveChain)
					found = FirstInChildren(type, t.m_GameObject, includeInactive);
			}
			return found;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, options); }

		// Find: active objects only, by name or by path "A/B/C" ("/A/B" for a root).
		public static GameObject Find(string name)
		{
			if (name == null)
				return null;
			bool rooted = name.StartsWith("/");
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1])
					continue;
				Transform t = go.m_Transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0 && match; i--)
				{
					t = t.m_Parent;
					match = t != null && t.name == parts[i];
				}
				if (match && (!rooted || (object)t.m_Parent == null))
					return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return (object)m_GameObject != null ? m_GameObject.m_Transform : null; } }
		internal override string GetName() { return (object)m_GameObject != null ? m_GameObject.name : ""; }
		internal override void SetName(string value) { if ((object)m_GameObject != null) m_GameObject.name = value; }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public bool CompareTag(string tag) { return m_GameObject.CompareTag(tag); }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		[NonSerialized] internal bool m_Enabled = true;
		[NonSerialized] internal bool m_Awoken;       // Awake sent
		[NonSerialized] internal bool m_EnabledState; // OnEnable sent and not yet OnDisable
		[NonSerialized] internal bool m_Started;
		[NonSerialized] internal bool m_StartQueued;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				Engine.Refresh(this);
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && (object)m_GameObject != null && m_GameObject.activeInHierarchy; } }

		// Hooks for engine behaviours (non-MonoBehaviour) to follow the lifecycle.
		internal virtual void EngineEnable() { }
		internal virtual void EngineDisable() { }
	}
}
