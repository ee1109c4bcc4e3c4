// Stand-in for UnityEngine 2D physics: box colliders, Rigidbody2D, Enter messages, the Physics2D queries the game makes, LayerMask.
// Bounds are axis-aligned (rotation ignored). Bodies move by their velocity with no collision response.
// Layers and their interactions come from ProjectSettings/Physics2D.json next to the game (EngineHost.SettingsRoot):
//   { "layers": ["Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Coins", ...],  (index = layer)
//     "ignore": [["Coins", "Coins"], ["Coins", "UI"]] }                                                   (pairs that do not interact)
// Without the file: Unity's built-in layers, all interacting.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
	[Flags]
	public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

	public struct LayerMask
	{
		public static int NameToLayer(string layerName) { return Array.IndexOf(Physics2D.Settings.names, layerName); }
	}

	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
		public float mass = 1f;
		public float drag;
		public bool simulated = true;
		public RigidbodyConstraints2D constraints;
		public RigidbodyType2D bodyType;

		// A force over one fixed step.
		public void AddForce(Vector2 force)
		{
			if (bodyType == RigidbodyType2D.Dynamic && mass > 0f)
				velocity += force / mass * Time.fixedDeltaTime;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		internal Rigidbody2D attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody2D>(); } }
		internal Vector2 Center()
		{
			Vector3 s = transform.lossyScale;
			Vector3 p = transform.position;
			return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
		}
		internal virtual Vector2 HalfSize() { return Vector2.zero; }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Vector2 HalfSize() { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2f, Math.Abs(size.y * s.y) / 2f); }
	}

	public class Collision2D
	{
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
	}

	public static class Physics2D
	{
		const int DefaultRaycastLayers = ~(1 << 2); // all but "Ignore Raycast"
		static readonly Vector2 gravity = new Vector2(0f, -9.81f);

		internal class LayerSettings
		{
			public string[] names = new string[32];
			public bool[,] ignore = new bool[32, 32];
		}
		static LayerSettings s_Settings;
		static readonly HashSet<(Collider2D, Collider2D)> s_Touching = new HashSet<(Collider2D, Collider2D)>();

		internal static LayerSettings Settings { get { return s_Settings ?? (s_Settings = LoadSettings()); } }
		static LayerSettings LoadSettings()
		{
			LayerSettings s = new LayerSettings();
			string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
			for (int i = 0; i < 32; i++)
				s.names[i] = i < builtIn.Length ? builtIn[i] : "";
			string file = Path.Combine(EngineHost.SettingsRoot, "Physics2D.json");
			if (!File.Exists(file))
				return s;
			JObject json = JObject.Parse(File.ReadAllText(file));
			if (json["layers"] is JArray layers)
				for (int i = 0; i < 32 && i < layers.Count; i++)
					s.names[i] = (string)layers[i] ?? "";
			if (json["ignore"] is JArray pairs)
				foreach (JToken p in pairs)
				{
					int a = Array.IndexOf(s.names, (string)p[0]), b = Array.IndexOf(s.names, (string)p[1]);
					if (a >= 0 && b >= 0)
						s.ignore[a, b] = s.ignore[b, a] = true;
				}
			return s;
		}
		internal static void Reset()
		{
			s_Settings = null;
			s_Touching.Clear();
		}

		static List<Collider2D> Live()
		{
			List<Collider2D> list = new List<Collider2D>();
			foreach (Object o in Engine.FindObjects(typeof(Collider2D), false))
				if (((Collider2D)o).isActiveAndEnabled)
					list.Add((Collider2D)o);
			return list;
		}
		static bool OverlapsBox(Collider2D c, Vector2 center, Vector2 half)
		{
			Vector2 cc = c.Center(), h = c.HalfSize();
			return Math.Abs(cc.x - center.x) <= h.x + half.x && Math.Abs(cc.y - center.y) <= h.y + half.y;
		}
		static List<Collider2D> Overlapping(Vector2 point, Vector2 half)
		{
			return Live().FindAll(c => (DefaultRaycastLayers & (1 << c.gameObject.layer)) != 0 && OverlapsBox(c, point, half));
		}

		public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle)
		{
			return Overlapping(point, new Vector2(Math.Abs(size.x) / 2f, Math.Abs(size.y) / 2f)).ToArray();
		}
		// Only the zero-length cast the game makes: the first collider at the origin.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			List<Collider2D> hits = Overlapping(origin, Vector2.zero);
			return new RaycastHit2D { collider = hits.Count > 0 ? hits[0] : null };
		}

		// One fixed step: the bodies move, then OnTriggerEnter2D/OnCollisionEnter2D for pairs of colliders that begin to
		// touch, whose layers interact and that need a body (a trigger: any Rigidbody2D; a collision: a Dynamic one).
		internal static void Step()
		{
			Move(Time.fixedDeltaTime);
			List<Collider2D> cols = Live();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider2D a = cols[i], b = cols[j];
					Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (ra != null && !ra.simulated) ra = null;
					if (rb != null && !rb.simulated) rb = null;
					if (a.gameObject == b.gameObject || (ra != null && ra == rb) || Settings.ignore[Layer(a), Layer(b)])
						continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (trigger ? ra == null && rb == null : !(ra != null && ra.bodyType == RigidbodyType2D.Dynamic) && !(rb != null && rb.bodyType == RigidbodyType2D.Dynamic))
						continue;
					if (OverlapsBox(a, b.Center(), b.HalfSize()))
						now.Add((a, b));
				}
			List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
			foreach ((Collider2D, Collider2D) p in now)
				if (!s_Touching.Contains(p))
					entered.Add(p);
			s_Touching.Clear();
			s_Touching.UnionWith(now);
			foreach ((Collider2D a, Collider2D b) in entered)
			{
				bool trigger = a.isTrigger || b.isTrigger;
				Send(a, b, trigger);
				Send(b, a, trigger);
			}
		}

		// A simulated Dynamic body gains gravity and loses its linear drag, a Kinematic one keeps its velocity, a Static one
		// stays; the position follows the velocity on the axes that are not frozen.
		static void Move(float dt)
		{
			foreach (Object o in Engine.FindObjects(typeof(Rigidbody2D), false))
			{
				Rigidbody2D body = (Rigidbody2D)o;
				if (!body.simulated || body.bodyType == RigidbodyType2D.Static)
					continue;
				if (body.bodyType == RigidbodyType2D.Dynamic)
					body.velocity = (body.velocity + gravity * body.gravityScale * dt) / (1f + dt * body.drag);
				if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
					body.velocity.x = 0f;
				if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
					body.velocity.y = 0f;
				body.transform.position += new Vector3(body.velocity.x * dt, body.velocity.y * dt, 0f);
			}
		}

		static int Layer(Collider2D c) { int l = c.gameObject.layer; return l >= 0 && l < 32 ? l : 0; }

		static void Send(Collider2D self, Collider2D other, bool trigger)
		{
			if (self == null || (object)other == null)
				return;
			object arg = trigger ? other : (object)new Collision2D();
			string message = trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D";
			Engine.SendPhysicsMessage(self.gameObject, message, arg);
			Rigidbody2D body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject)
				Engine.SendPhysicsMessage(body.gameObject, message, arg);
		}
	}
}
