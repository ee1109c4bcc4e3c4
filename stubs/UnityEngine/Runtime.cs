// Stand-in for Unity's player loop: object lifecycle, frame loop, coroutines, Invoke/SendMessage by name, deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static bool CreatingAsset; // new GameObjects belong to a prefab asset
		internal static int Suspend;        // >0: lifecycle messages wait (objects under construction)
		internal static int ActiveSceneHandle;

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
		static readonly List<ScriptableObject> s_Scriptables = new List<ScriptableObject>();
		static readonly HashSet<ScriptableObject> s_ScriptablesAwake = new HashSet<ScriptableObject>();
		static readonly List<Object> s_StartQueue = new List<Object>();
		static readonly List<Object> s_DestroyQueue = new List<Object>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<Timer> s_Timers = new List<Timer>();
		static readonly Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();

		internal sealed class Timer
		{
			public double Due;
			public Action Action;
			public Object Owner;
			public bool Cancelled;
		}

		// ---- registry ----
		internal static void Register(GameObject go)
		{
			if (!go.m_Asset)
				s_Objects.Add(go);
		}
		internal static IEnumerable<GameObject> LiveObjects()
		{
			for (int i = 0; i < s_Objects.Count; i++)
				if (!s_Objects[i].m_Destroyed)
					yield return s_Objects[i];
		}
		internal static IReadOnlyList<ScriptableObject> Scriptables { get { return s_Scriptables; } }

		// Live objects of a type: components on live GameObjects (active ones unless includeInactive), GameObjects, ScriptableObjects.
		internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
		{
			bool comps = typeof(Component).IsAssignableFrom(type) || type.IsInterface || type == typeof(Object);
			if (type == typeof(GameObject) || type == typeof(Object))
				foreach (GameObject go in LiveObjects().ToList())
					if (includeInactive || go.activeInHierarchy)
						yield return go;
			if (comps)
				foreach (GameObject go in LiveObjects().ToList())
				{
					if (!includeInactive && !go.activeInHierarchy)
						continue;
					foreach (Component c in go.m_Components.ToArray())
						if (!c.m_Destroyed && type.IsInstanceOfType(c))
							yield return c;
				}
			if (typeof(ScriptableObject).IsAssignableFrom(type) || type.IsInterface || type == typeof(Object))
				foreach (ScriptableObject so in s_Scriptables.ToArray())
					if (!so.m_Destroyed && type.IsInstanceOfType(so))
						yield return so;
		}

		// ---- components and lifecycle ----
		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent: '" + type + "' is not a concrete Component type.");
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(type))
				return SetTransform(go, type);
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (t != null && go.GetComponent(t) == null)
						AddComponent(go, typeof(Transform).IsAssignableFrom(t) ? t : Serializer.Concrete(t) ?? t);
			Component c = Attach(go, type);
			Serializer.FillDefaults(c, false);
			if (c is Behaviour b)
				Refresh(b);
			return c;
		}

		// Creates and attaches without lifecycle (used by AddComponent and Instantiate).
		internal static Component Attach(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = go;
			go.m_Components.Add(c);
			if (c is Behaviour b && !go.m_Asset)
				s_Behaviours.Add(b);
			return c;
		}

		// The first Transform, or a RectTransform replacing a plain Transform (as Unity does).
		static Transform SetTransform(GameObject go, Type type)
		{
			Transform old = go.m_Transform;
			if (old != null && (old.GetType() == type || !(type == typeof(RectTransform))))
				return old;
			Transform t = (Transform)Activator.CreateInstance(type, true);
			t.m_GameObject = go;
			go.m_Transform = t;
			if (old == null)
			{
				go.m_Components.Insert(0, t);
				return t;
			}
			t.CopyLocal(old);
			t.m_Parent = old.m_Parent;
			if ((object)old.m_Parent != null)
				old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = t;
			foreach (Transform child in old.m_Children)
			{
				child.m_Parent = t;
				t.m_Children.Add(child);
			}
			go.m_Components[go.m_Components.IndexOf(old)] = t;
			old.m_Destroyed = true;
			return t;
		}

		// Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object and enabled flag.
		internal static void Refresh(Behaviour b)
		{
			if (Suspend > 0 || b.m_Destroyed || b.m_GameObject == null || b.m_GameObject.m_Asset)
				return;
			GameObject go = b.m_GameObject;
			if (go.activeInHierarchy && !b.m_Awoken)
			{
				b.m_Awoken = true;
				if (b is MonoBehaviour)
					Call(b, "Awake");
				if (b.m_Destroyed)
					return;
			}
			bool active = go.activeInHierarchy;
			bool want = active && b.m_Enabled && b.m_Awoken;
			if (want && !b.m_EnabledState)
			{
				b.m_EnabledState = true;
				if (b is MonoBehaviour)
				{
					if (!b.m_Started && !b.m_StartQueued)
					{
						b.m_StartQueued = true;
						s_StartQueue.Add(b);
					}
					Call(b, "OnEnable");
				}
				else
					b.EngineEnable();
			}
			else if (!want && b.m_EnabledState)
			{
				b.m_EnabledState = false;
				if (b is MonoBehaviour)
					Call(b, "OnDisable");
				else
					b.EngineDisable();
			}
			if (!go.activeInHierarchy && b is MonoBehaviour mb)
				StopCoroutines(mb, c => true);
		}

		internal static void RefreshTree(GameObject root)
		{
			if (Suspend > 0 || root.m_Asset || root.m_Destroyed)
				return;
			foreach (GameObject go in Tree(root))
				foreach (Component c in go.m_Components.ToArray())
					if (c is Behaviour b)
						Refresh(b);
		}

		internal static List<GameObject> Tree(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			void Walk(GameObject g)
			{
				list.Add(g);
				foreach (Transform t in g.m_Transform.m_Children.ToArray())
					Walk(t.m_GameObject);
			}
			Walk(root);
			return list;
		}

		internal static void AddScriptable(ScriptableObject so)
		{
			s_Scriptables.Add(so);
			bool asset = CreatingAsset;
			int suspend = Suspend;
			CreatingAsset = false;
			Suspend = 0;
			try
			{
				s_ScriptablesAwake.Add(so);
				Call(so, "Awake");
				if (!so.m_Destroyed)
					Call(so, "OnEnable");
				// Unity sends no Start message to ScriptableObjects; this stub queues one for the
				// next frame whenever the type declares a parameterless Start.
				if (!so.m_Destroyed && FindMethod(so.GetType(), "Start", 0) != null)
					s_StartQueue.Add(so);
			}
			finally
			{
				CreatingAsset = asset;
				Suspend = suspend;
			}
		}

		// ---- destruction ----
		internal static void QueueDestroy(Object obj)
		{
			if (!s_DestroyQueue.Contains(obj))
				s_DestroyQueue.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.m_Destroyed)
				return;
			if (obj is GameObject go)
			{
				if (go.m_Asset)
				{
					Debug.LogError("Destroying assets is not permitted to avoid data loss.");
					return;
				}
				List<GameObject> tree = Tree(go);
				foreach (GameObject g in tree)
					foreach (Component c in g.m_Components.ToArray())
						if (c is Behaviour b && b.m_EnabledState && !b.m_Destroyed)
							Disable(b);
				foreach (GameObject g in tree)
					foreach (Component c in g.m_Components.ToArray())
						if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed)
							Call(mb, "OnDestroy");
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.m_Components)
						c.m_Destroyed = true;
					g.m_Destroyed = true;
				}
				Transform p = go.m_Transform.m_Parent;
				if ((object)p != null)
					p.m_Children.RemoveAll(x => ReferenceEquals(x, go.m_Transform));
			}
			else if (obj is Component comp)
			{
				if (comp is Transform)
				{
					Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
					return;
				}
				if (comp is Behaviour b && b.m_EnabledState)
					Disable(b);
				if (comp is MonoBehaviour mb && mb.m_Awoken)
					Call(mb, "OnDestroy");
				comp.m_Destroyed = true;
				comp.m_GameObject?.m_Components.RemoveAll(x => ReferenceEquals(x, comp));
			}
			else if (obj is ScriptableObject so)
			{
				if (s_ScriptablesAwake.Remove(so))
				{
					Call(so, "OnDisable");
					Call(so, "OnDestroy");
				}
				so.m_Destroyed = true;
				s_Scriptables.RemoveAll(x => ReferenceEquals(x, so));
				Serializer.Forget(so);
			}
			else
				obj.m_Destroyed = true;
		}

		static void Disable(Behaviour b)
		{
			b.m_EnabledState = false;
			if (b is MonoBehaviour)
				Call(b, "OnDisable");
			else
				b.EngineDisable();
		}

		// ---- frame loop ----
		internal static void Frame()
		{
			// Unity advances time by the measured length of each frame; here every frame adds
			// Time.FrameLength to unscaled time and FrameLength times timeScale to game time,
			// whatever wall time passed.
			Time.s_Frame++;
			Time.s_Unscaled += Time.FrameLength;
			Time.s_Time += Time.FrameLength * Time.timeScale;
			SceneManagement.SceneManager.ProcessPending();
			RunStarts();
			// Unity runs FixedUpdate as many times per frame as whole fixed timesteps have
			// elapsed, which can be zero or several; this stub runs the fixed pass exactly once
			// per frame whenever timeScale is above zero.
			if (Time.timeScale > 0f)
			{
				Time.s_InFixed = true;
				try
				{
					UpdatePass("FixedUpdate");
					Physics2D.Step();
					CoroutinePass(typeof(WaitForFixedUpdate));
				}
				finally
				{
					Time.s_InFixed = false;
				}
			}
			UpdatePass("Update");
			TimerPass();
			CoroutinePass(null);
			UpdatePass("LateUpdate");
			CoroutinePass(typeof(WaitForEndOfFrame));
			ProcessDestroyQueue();
			Input.EndFrame();
			Purge();
		}

		static void RunStarts()
		{
			while (s_StartQueue.Count > 0)
			{
				Object o = s_StartQueue[0];
				s_StartQueue.RemoveAt(0);
				if (o is Behaviour b)
				{
					b.m_StartQueued = false;
					if (b.m_Destroyed || !b.m_EnabledState || b.m_Started)
						continue;
					b.m_Started = true;
				}
				else if (o.m_Destroyed)
					continue;
				object r = Call(o, "Start");
				if (r is IEnumerator e && o is MonoBehaviour mb)
					StartCoroutine(mb, e, null);
			}
		}

		static void UpdatePass(string method)
		{
			foreach (Behaviour b in s_Behaviours.ToArray())
				if (b.m_Started && b.m_EnabledState && !b.m_Destroyed && b is MonoBehaviour && FindMethod(b.GetType(), method, 0) != null)
					Call(b, method);
		}

		internal static void ProcessDestroyQueue()
		{
			while (s_DestroyQueue.Count > 0)
			{
				Object[] batch = s_DestroyQueue.ToArray();
				s_DestroyQueue.Clear();
				foreach (Object o in batch)
					DestroyNow(o);
			}
		}

		static void Purge()
		{
			s_Objects.RemoveAll(g => g.m_Destroyed);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
			s_Coroutines.RemoveAll(c => c.m_Done);
			s_Timers.RemoveAll(t => t.Cancelled);
		}

		internal static void Clear()
		{
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_Scriptables.Clear();
			s_ScriptablesAwake.Clear();
			s_StartQueue.Clear();
			s_DestroyQueue.Clear();
			s_Coroutines.Clear();
			s_Timers.Clear();
			CreatingAsset = false;
			Suspend = 0;
			ActiveSceneHandle = 0;
		}

		// ---- timers: Invoke, delayed Destroy, animation events (game time) ----
		internal static Timer Schedule(double due, Action action, Object owner)
		{
			Timer t = new Timer { Due = due, Action = action, Owner = owner };
			s_Timers.Add(t);
			return t;
		}
		internal static void Cancel(object token) { if (token is Timer t) t.Cancelled = true; }
		static void TimerPass()
		{
			foreach (Timer t in s_Timers.ToArray())
			{
				if (t.Cancelled || t.Due > Time.s_Time + 1e-6)
					continue;
				t.Cancelled = true;
				if ((object)t.Owner != null && t.Owner.m_Destroyed)
					continue;
				try
				{
					t.Action();
				}
				catch (Exception e)
				{
					Debug.LogException(Unwrap(e));
				}
			}
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: routine is null");
				return null;
			}
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
			s_Coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
		{
			foreach (Coroutine c in s_Coroutines)
				if (ReferenceEquals(c.m_Owner, owner) && !c.m_Done && match(c))
					c.m_Done = true;
		}

		// Runs the routine until it waits for something not yet done.
		static void Advance(Coroutine c)
		{
			while (!c.m_Done)
			{
				bool more;
				try
				{
					more = c.m_Routine.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(Unwrap(e));
					more = false;
				}
				if (c.m_Done)
					return;
				if (!more)
				{
					c.m_Done = true;
					return;
				}
				object y = c.m_Routine.Current;
				c.m_Wait = y;
				switch (y)
				{
					case WaitForSeconds w:
						c.m_WaitUntil = Time.s_Time + w.m_Seconds;
						return;
					case WaitForEndOfFrame _:
					case WaitForFixedUpdate _:
						return;
					case Coroutine other:
						if (other.m_Done)
							continue;
						return;
					case AsyncOperation op:
						if (op.isDone)
							continue;
						return;
					case CustomYieldInstruction ci:
						if (!ci.keepWaiting)
							continue;
						return;
					case IEnumerator nested:
						Coroutine child = new Coroutine { m_Owner = c.m_Owner, m_Routine = nested };
						s_Coroutines.Add(child);
						Advance(child);
						if (child.m_Done)
							continue;
						c.m_Wait = child;
						return;
					default:
						c.m_Wait = null;
						c.m_ReadyFrame = Time.s_Frame + 1;
						return;
				}
			}
		}

		// kind: null for the pass after Update, else typeof(WaitForFixedUpdate) / typeof(WaitForEndOfFrame).
		static void CoroutinePass(Type kind)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done)
					continue;
				if (c.m_Owner == null || !c.m_Owner.gameObject.activeInHierarchy)
				{
					c.m_Done = true;
					continue;
				}
				object w = c.m_Wait;
				bool ready;
				if (kind != null)
					ready = w != null && w.GetType() == kind;
				else
					switch (w)
					{
						case null: ready = Time.s_Frame >= c.m_ReadyFrame; break;
						case WaitForSeconds _: ready = Time.s_Time + 1e-6 >= c.m_WaitUntil; break;
						case Coroutine other: ready = other.m_Done; break;
						case AsyncOperation op: ready = op.isDone; break;
						case CustomYieldInstruction ci: ready = !ci.keepWaiting; break;
						default: ready = false; break;
					}
				if (ready)
					Advance(c);
			}
		}

		// ---- calls by name ----
		internal static MethodInfo FindMethod(Type type, string name, int argc)
		{
			MethodInfo[] all = Methods(type, name);
			foreach (MethodInfo m in all)
				if (m.GetParameters().Length == argc)
					return m;
			return argc < 0 && all.Length > 0 ? all[0] : null;
		}

		// Methods with that name on the type and its bases (any access), nearest first, engine base classes excluded.
		internal static MethodInfo[] Methods(Type type, string name)
		{
			if (s_Methods.TryGetValue((type, name), out MethodInfo[] found))
				return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
						list.Add(m);
			found = list.ToArray();
			s_Methods[(type, name)] = found;
			return found;
		}

		// Calls a lifecycle method without arguments (if present); exceptions are logged as Unity does.
		internal static object Call(Object target, string method)
		{
			MethodInfo m = FindMethod(target.GetType(), method, 0);
			return m == null ? null : Invoke(m, target, new object[0]);
		}

		static object Invoke(MethodInfo m, object target, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (Exception e)
			{
				Debug.LogException(Unwrap(e));
				return null;
			}
		}

		internal static Exception Unwrap(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			return e;
		}

		// Picks the overload for one optional argument: one parameter if an argument is given, else none; parameters
		// with default values may be left out.
		internal static MethodInfo Pick(Type type, string name, bool hasArg) { return Pick(Methods(type, name), hasArg); }
		internal static MethodInfo Pick(IEnumerable<MethodInfo> methods, bool hasArg)
		{
			MethodInfo[] all = methods.ToArray();
			int n = hasArg ? 1 : 0;
			return Array.Find(all, m => m.GetParameters().Length == n)
				?? Array.Find(all, m => Required(m) <= n && n <= m.GetParameters().Length)
				?? Array.Find(all, m => m.GetParameters().Length == 1 - n && Required(m) <= 1);
		}
		static int Required(MethodInfo m) { return m.GetParameters().Count(p => !p.HasDefaultValue); }

		internal static object[] Args(MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
				args[i] = i == 0 && (value != null || !ps[0].HasDefaultValue) ? Serializer.ConvertArg(value, ps[0].ParameterType)
					: ps[i].HasDefaultValue ? ps[i].DefaultValue : Serializer.ConvertArg(null, ps[i].ParameterType);
			return args;
		}

		// Used by Invoke, StartCoroutine(string) and SendMessage: logs a missing method as Unity does when required.
		internal static object CallMethod(Object target, string methodName, object value, bool required)
		{
			MethodInfo m = Pick(target.GetType(), methodName, value != null);
			if (m == null)
			{
				if (required)
					Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + methodName + " couldn't be called.");
				return null;
			}
			return Invoke(m, target, Args(m, value));
		}

		internal static void SendMessage(GameObject go, string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.m_Destroyed)
					continue;
				MethodInfo m = Pick(c.GetType(), methodName, value != null);
				if (m == null)
					continue;
				received = true;
				Invoke(m, c, Args(m, value));
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Physics messages go to every MonoBehaviour of the object (disabled ones too, as Unity does); coroutine methods start.
		internal static void SendPhysicsMessage(GameObject go, string methodName, object arg)
		{
			if (go == null || !go.activeInHierarchy)
				return;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || c.m_Destroyed)
					continue;
				MethodInfo m = Pick(c.GetType(), methodName, true);
				if (m == null)
					continue;
				object r = Invoke(m, c, Args(m, arg));
				if (r is IEnumerator e)
					StartCoroutine(mb, e, null);
			}
		}

		// Lifecycle message to every awake MonoBehaviour on an active object and every live ScriptableObject.
		internal static void Broadcast(string method, object arg)
		{
			foreach (Behaviour b in s_Behaviours.ToArray())
				if (b is MonoBehaviour && b.m_Awoken && !b.m_Destroyed && b.gameObject.activeInHierarchy)
				{
					MethodInfo m = Pick(b.GetType(), method, arg != null);
					if (m != null)
						Invoke(m, b, Args(m, arg));
				}
			foreach (ScriptableObject so in s_Scriptables.ToArray())
				if (!so.m_Destroyed)
				{
					MethodInfo m = Pick(so.GetType(), method, arg != null);
					if (m != null)
						Invoke(m, so, Args(m, arg));
				}
		}

		// A persistent UnityEvent call: target object or the live instance of targetType; arg if given, else the event's arguments.
		internal static void InvokePersistent(PersistentCall call, object[] eventArgs)
		{
			Object target = call.target;
			// Unity skips a persistent call whose target object is missing; this stub instead
			// looks up a live object of the recorded target type, active ones before inactive, and
			// only warns when none exists.
			if ((object)target == null && !string.IsNullOrEmpty(call.targetType))
			{
				Type t = Serializer.FindType(call.targetType, typeof(Object));
				target = t == null ? null : FindObjects(t, false).FirstOrDefault() ?? FindObjects(t, true).FirstOrDefault();
			}
			if (target == null)
			{
				Debug.LogWarning("UnityEvent: no target for persistent call '" + call.method + "'");
				return;
			}
			object receiver = target;
			int argc = call.hasArg ? 1 : eventArgs.Length;
			MethodInfo m = null;
			// Unity invokes the named method on the GameObject itself; this stub first tries the
			// object's components in order, passing over Transform, and falls back to GameObject's
			// own public methods only when no component matches.
			if (target is GameObject go)
			{
				foreach (Component c in go.m_Components)
					if ((m = Pick(c.GetType(), call.method, argc > 0)) != null && !(c is Transform))
					{
						receiver = c;
						break;
					}
				if (m == null)
					m = typeof(GameObject).GetMethods().FirstOrDefault(x => x.Name == call.method && x.GetParameters().Length == Math.Min(argc, 1));
			}
			else
				m = Pick(target.GetType(), call.method, argc > 0) ?? target.GetType().GetMethods().FirstOrDefault(x => x.Name == call.method);
			if (m == null)
			{
				Debug.LogError("UnityEvent: " + target.GetType().Name + " has no method '" + call.method + "'");
				return;
			}
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
				args[i] = Serializer.ConvertArg(call.hasArg && i == 0 ? call.arg : i < eventArgs.Length ? eventArgs[i] : null, ps[i].ParameterType);
			try
			{
				m.Invoke(receiver, args);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(Unwrap(e)).Throw();
			}
		}
	}
}
