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
		public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
		public T[] GetComponents<T>() { return Collect<T>(this, false, false, true).ToArray(); }
		public Component[] GetComponents(Type type) { return Collect(type, this, false, false, true).ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { List<T> l = Collect<T>(this, true, includeInactive, false); return l.Count > 0 ? l[0] : default(T); }
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive) { List<Component> l = Collect(type, this, true, includeInactive, false); return l.Count > 0 ? l[0] : null; }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect<T>(this, true, includeInactive, true).ToArray(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return Collect(type, this, true, includeInactive, true).ToArray(); }
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public Component GetComponentInParent(Type type)
		{
			for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
			{
				if (!t.m_GameObject.ActiveChain)
					continue;
				Component c = t.m_GameObject.GetComponent(type);
				if (c != null)
					return c;
			}
			return null;
		}

		static List<T> Collect<T>(GameObject go, bool children, bool includeInactive, bool all)
		{
			List<T> result = new List<T>();
			foreach (Component c in Collect(typeof(T), go, children, includeInactive, all))
				result.Add((T)(object)c);
			return result;
		}
		static List<Component> Collect(Type type, GameObject go, bool children, bool includeInactive, bool all)
		{
			List<Component> result = new List<Component>();
			CollectInto(type, go, children, includeInactive, all, result);
			return result;
		}
		// As Unity: the object itself is always searched; inactive children only with includeInactive.
		static void CollectInto(Type type, GameObject go, bool children, bool includeInactive, bool all, List<Component> result)
		{
			foreach (Component c in go.m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed)
				{
					result.Add(c);
					if (!all)
						return;
				}
			if (!children)
				return;
			foreach (Transform t in go.m_Transform.m_Children)
			{
				if (!includeInactive && !t.m_GameObject.ActiveChain)
					continue;
				CollectInto(type, t.m_GameObject, true, includeInactive, all, result);
				if (!all && result.Count > 0)
					return;
			}
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, options, false, false); }
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Engine.SendMessage(this, methodName, parameter, options, true, false); }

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
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.LiveObjects())
				if (go.activeInHierarchy && go.CompareTag(tag))
					return go;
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
		public bool TryGetComponent<T>(out T component) { return m_GameObject.TryGetComponent(out component); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type t, bool includeInactive = false) { return m_GameObject.GetComponentInChildren(t, includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) { return m_GameObject.GetComponentsInChildren(t, includeInactive); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
		public Component GetComponentInParent(Type t) { return m_GameObject.GetComponentInParent(t); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { m_GameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { m_GameObject.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, parameter, options); }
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
