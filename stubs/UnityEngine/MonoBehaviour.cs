// Stand-in for UnityEngine.MonoBehaviour, ScriptableObject, coroutines and yield instructions.
using System;
using System.Collections;

namespace UnityEngine
{
	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout = true;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			object r = Engine.CallMethod(this, methodName, value, true);
			return r is IEnumerator e ? Engine.StartCoroutine(this, e, methodName) : null;
		}
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.m_Routine == routine); }
		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, c => c.m_MethodName == methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, c => true); }

		// Invoke by method name after time seconds of game time (as Unity, any access level).
		public void Invoke(string methodName, float time) { Engine.Schedule(Time.time + time, () => Engine.CallMethod(this, methodName, null, true), this); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			Serializer.FillDefaults(so, false);
			Engine.AddScriptable(so);
			return so;
		}
		public static ScriptableObject CreateInstance(string className)
		{
			Type t = Serializer.FindType(className, typeof(ScriptableObject));
			return t != null ? CreateInstance(t) : null;
		}
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal bool m_Done;
		internal object m_Wait;     // what the routine waits for
		internal double m_WaitUntil; // game time for WaitForSeconds, real time for WaitForSecondsRealtime
		internal int m_ReadyFrame;   // yield null: not before this frame
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		double m_End = -1;
		public float waitTime { get; set; }
		public WaitForSecondsRealtime(float time) { waitTime = time; }
		public override bool keepWaiting
		{
			get
			{
				if (m_End < 0)
					m_End = Time.realtimeSinceStartupAsDouble + waitTime;
				if (Time.realtimeSinceStartupAsDouble < m_End)
					return true;
				m_End = -1;
				return false;
			}
		}
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return !m_Predicate(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return m_Predicate(); } }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Done;
		internal float m_Progress;
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Progress; } }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
		/// <summary>
		/// A handler added after Complete has run is never called in this stub, unlike Unity, which
		/// calls a handler added to an already finished operation at once.
		/// </summary>
		public event Action<AsyncOperation> completed;
		internal void Complete()
		{
			m_Progress = 1f;
			m_Done = true;
			completed?.Invoke(this);
		}
	}
}
