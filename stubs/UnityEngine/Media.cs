// Stand-in for UnityEngine media and rendering components: Sprite, Texture2D, AudioClip, AudioSource, Animator, Animation, CanvasGroup, Camera.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	// A material is only a named reference here.
	public class Material : Object
	{
		internal Material() { }
		public Material(Material source) { name = source.name; color = source.color; }
		public Color color { get; set; } = Color.white;
	}

	[Serializable]
	public class RectOffset
	{
		public int left;
		public int right;
		public int top;
		public int bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; internal set; }
		public Rect rect { get; internal set; }
		public Vector2 pivot { get; internal set; }
		public float pixelsPerUnit { get; internal set; } = 100f;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
		}
	}

	// A clip has no samples here; length is 0 unless set.
	public sealed class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	// Plays nothing: isPlaying lasts the clip's length, or until Stop when looping.
	public sealed class AudioSource : Behaviour
	{
		[NonSerialized] double m_End = -1;
		[NonSerialized] bool m_Looping;
		float m_Volume = 1f;

		public AudioClip clip;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public bool isPlaying { get { return m_Looping || (m_End >= 0 && Time.timeAsDouble < m_End); } }
		public float time { get { return 0f; } set { } }

		public void Play()
		{
			if (clip == null)
				return;
			m_Looping = loop;
			m_End = Time.timeAsDouble + clip.length;
		}
		public void Stop() { m_Looping = false; m_End = -1; }
		public void Pause() { Stop(); }

		internal override void EngineEnable()
		{
			if (playOnAwake && !isPlaying)
				Play();
		}
		internal override void EngineDisable() { Stop(); }
	}

	// One animation event: the method sent to the GameObject, delay seconds after its state or clip starts.
	[Serializable]
	public class AnimationEventInfo
	{
		public string function;
		public float delay;
		public object arg;
	}

	// A trigger, or a bool set true, enters that state. "events" (from asset JSON) maps a state or trigger name ("" or "Entry" for the entry state) to events.
	public sealed class Animator : Behaviour
	{
		[NonSerialized] readonly List<object> m_Pending = new List<object>();
		[SerializeField] Dictionary<string, List<AnimationEventInfo>> events = new Dictionary<string, List<AnimationEventInfo>>();
		public float speed = 1f;

		public void SetTrigger(string name) { Enter(name); }
		public void SetBool(string name, bool value)
		{
			if (value)
				Enter(name);
		}
		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		public void Play(string stateName, int layer, float normalizedTime) { Enter(stateName); }

		// A new state drops the events still pending from the previous one.
		void Enter(string state)
		{
			if (!isActiveAndEnabled || events == null || !events.TryGetValue(state, out List<AnimationEventInfo> list))
				return;
			foreach (object token in m_Pending)
				Engine.Cancel(token);
			m_Pending.Clear();
			foreach (AnimationEventInfo e in list)
			{
				AnimationEventInfo ev = e;
				m_Pending.Add(Engine.Schedule(Time.time + ev.delay / (speed > 0f ? speed : 1f), () =>
				{
					if (isActiveAndEnabled)
						gameObject.SendMessage(ev.function, ev.arg, SendMessageOptions.RequireReceiver);
				}, this));
			}
		}

		internal override void EngineEnable()
		{
			if (events != null)
				Enter(events.ContainsKey("Entry") ? "Entry" : "");
		}
		internal override void EngineDisable()
		{
			foreach (object token in m_Pending)
				Engine.Cancel(token);
			m_Pending.Clear();
		}
	}

	// Legacy clip: a name, a length and events; no curves.
	public sealed class AnimationClip : Object
	{
		public float length { get; internal set; }
		public WrapMode wrapMode { get; set; }
		[SerializeField] internal List<AnimationEventInfo> events = new List<AnimationEventInfo>();
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	// Legacy Animation: "clips" (first one is the default clip); isPlaying for the clip's length.
	public sealed class Animation : Behaviour
	{
		[NonSerialized] double m_End = -1;
		[NonSerialized] string m_Playing;
		[NonSerialized] readonly List<object> m_Pending = new List<object>();
		[SerializeField] List<AnimationClip> clips = new List<AnimationClip>();
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;

		public bool isPlaying { get { return m_Playing != null && (Time.timeAsDouble < m_End || Clip(m_Playing)?.wrapMode == WrapMode.Loop); } }
		public bool IsPlaying(string name) { return isPlaying && m_Playing == name; }
		public bool Play() { return Play(DefaultClip?.name); }
		public bool Play(string animation)
		{
			AnimationClip c = Clip(animation);
			if (c == null || !isActiveAndEnabled)
				return false;
			Stop();
			m_Playing = c.name;
			m_End = Time.timeAsDouble + c.length;
			foreach (AnimationEventInfo e in c.events)
			{
				AnimationEventInfo ev = e;
				m_Pending.Add(Engine.Schedule(Time.time + ev.delay, () =>
				{
					if (isActiveAndEnabled)
						gameObject.SendMessage(ev.function, ev.arg, SendMessageOptions.RequireReceiver);
				}, this));
			}
			return true;
		}
		public void Stop()
		{
			m_Playing = null;
			m_End = -1;
			foreach (object token in m_Pending)
				Engine.Cancel(token);
			m_Pending.Clear();
		}

		AnimationClip DefaultClip { get { return clip != null ? clip : clips.Count > 0 ? clips[0] : null; } }
		AnimationClip Clip(string name)
		{
			if (name == null)
				return null;
			foreach (AnimationClip c in clips)
				if (c != null && c.name == name)
					return c;
			return clip != null && clip.name == name ? clip : null;
		}
		internal override void EngineEnable()
		{
			if (playAutomatically)
				Play();
		}
		internal override void EngineDisable() { Stop(); }
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
		public bool ignoreParentGroups;
	}

	// Orthographic camera without rotation: one screen pixel is 2*orthographicSize/Screen.height world units,
	// the screen centre is the camera's x/y; screen z is the distance in front of the camera.
	public sealed class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float depth;
		public float aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Object o in Engine.FindObjects(typeof(Camera), false))
				{
					Camera c = (Camera)o;
					if (!c.isActiveAndEnabled)
						continue;
					if (c.CompareTag("MainCamera"))
						return c;
					first = first ?? c;
				}
				return first;
			}
		}

		float UnitsPerPixel { get { return Screen.height > 0 ? 2f * orthographicSize / Screen.height : 0f; } }
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float k = UnitsPerPixel;
			return new Vector3(c.x + (position.x - Screen.width / 2f) * k, c.y + (position.y - Screen.height / 2f) * k, c.z + position.z);
		}
	}
}
