// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners and persistent calls (from asset JSON).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
	public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

	// A call wired in the asset: a method by name on the target object (a GameObject: its first component having
	// the method, else the GameObject itself) or, when only a type name is given, on that type's live instance.
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string targetType;
		public string method;
		public object arg;
		public bool hasArg;
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
		[NonSerialized] internal readonly List<Delegate> m_Listeners = new List<Delegate>();

		public void RemoveAllListeners() { m_Listeners.Clear(); }

		protected void InvokeAll(object[] args)
		{
			foreach (PersistentCall call in m_PersistentCalls.ToArray())
				Engine.InvokePersistent(call, args);
			foreach (Delegate d in m_Listeners.ToArray())
				d.DynamicInvoke(args);
		}
		internal void Add(Delegate d) { if (d != null) m_Listeners.Add(d); }
		internal void Remove(Delegate d) { int i = m_Listeners.LastIndexOf(d); if (i >= 0) m_Listeners.RemoveAt(i); }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke() { InvokeAll(new object[0]); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 arg0) { InvokeAll(new object[] { arg0 }); }
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
		public void Invoke(T0 arg0, T1 arg1) { InvokeAll(new object[] { arg0, arg1 }); }
	}

	[Serializable]
	public class UnityEvent<T0, T1, T2> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1, T2> call) { Remove(call); }
		public void Invoke(T0 arg0, T1 arg1, T2 arg2) { InvokeAll(new object[] { arg0, arg1, arg2 }); }
	}
}
