// Stand-in for UnityEngine 2D physics: colliders, Rigidbody2D, contact messages, Physics2D queries, LayerMask.
// Bounds are axis-aligned (rotation ignored; circles are exact). Bodies move by their velocity with no collision response.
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
	public enum ForceMode2D { Force = 0, Impulse = 1 }
	public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
	[Flags]
	public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Contains(Vector3 point) { return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y; }
		public bool Intersects(Bounds b) { return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y; }
		public override string ToString() { return "Center: " + center + ", Extents: " + extents; }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }
		public static int NameToLayer(string layerName) { return Array.IndexOf(Physics2D.Settings.names, layerName); }
		public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? Physics2D.Settings.names[layer] : ""; }
		public static int GetMask(params string[] layerNames)
		{
			int m = 0;
			foreach (string n in layerNames)
			{
				int l = NameToLayer(n);
				if (l >= 0)
					m |= 1 << l;
			}
			return m;
		}
	}

	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float gravityScale = 1f;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool simulated = true;
		public RigidbodyConstraints2D constraints;
		public bool freezeRotation { get { return (constraints & RigidbodyConstraints2D.FreezeRotation) != 0; } set { constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation; } }
		public RigidbodyType2D bodyType;
		public bool isKinematic { get { return bodyType == RigidbodyType2D.Kinematic; } set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }
		public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
		public float rotation { get { return transform.eulerAngles.z; } set { transform.eulerAngles = new Vector3(0f, 0f, value); } }

		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (bodyType != RigidbodyType2D.Dynamic || mass <= 0f)
				return;
			velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
		}
		public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force) { if (bodyType == RigidbodyType2D.Dynamic) angularVelocity += torque; }
		public void MovePosition(Vector2 position) { this.position = position; }
		public void Sleep() { }
		public void WakeUp() { }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public Rigidbody2D attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody2D>(); } }
		public Bounds bounds { get { Vector2 h = HalfSize(); return new Bounds(Center(), new Vector3(h.x * 2f, h.y * 2f, 0f)); } }
		internal Vector2 Center()
		{
			Vector3 s = transform.lossyScale;
			Vector3 p = transform.position;
			return new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
		}
		internal virtual Vector2 HalfSize() { return Vector2.zero; }
		internal virtual float Radius() { return -1f; }
		public bool OverlapPoint(Vector2 point) { return Physics2D.Contains(this, point); }
		public bool IsTouching(Collider2D collider) { return Physics2D.Touching(this, collider); }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Vector2 HalfSize() { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2f, Math.Abs(size.y * s.y) / 2f); }
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override float Radius() { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
		internal override Vector2 HalfSize() { float r = Radius(); return new Vector2(r, r); }
	}

	public struct ContactPoint2D
	{
		public Vector2 point { get; internal set; }
		public Vector2 normal { get; internal set; }
		public Collider2D collider { get; internal set; }
		public Collider2D otherCollider { get; internal set; }
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public Collider2D otherCollider { get; internal set; }
		public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Rigidbody2D otherRigidbody { get { return otherCollider != null ? otherCollider.attachedRigidbody : null; } }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Vector2 relativeVelocity { get; internal set; }
		public ContactPoint2D[] contacts { get; internal set; }
		public int contactCount { get { return contacts.Length; } }
		public ContactPoint2D GetContact(int index) { return contacts[index]; }
		public bool enabled { get { return true; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public Vector2 normal { get; internal set; }
		public float distance { get; internal set; }
		public float fraction { get; internal set; }
		public Vector2 centroid { get { return point; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;
		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
		public static bool queriesHitTriggers { get; set; } = true;

		internal class LayerSettings
		{
			public string[] names = new string[32];
			public bool[,] ignore = new bool[32, 32];
		}
		static LayerSettings s_Settings;
		static readonly Dictionary<(Collider2D, Collider2D), bool> s_Touching = new Dictionary<(Collider2D, Collider2D), bool>();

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

		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return Settings.ignore[layer1, layer2]; }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { Settings.ignore[layer1, layer2] = Settings.ignore[layer2, layer1] = ignore; }
		public static int GetLayerCollisionMask(int layer)
		{
			int m = 0;
			for (int i = 0; i < 32; i++)
				if (!Settings.ignore[layer, i])
					m |= 1 << i;
			return m;
		}

		static List<Collider2D> Live()
		{
			List<Collider2D> list = new List<Collider2D>();
			foreach (Object o in Engine.FindObjects(typeof(Collider2D), false))
				if (((Collider2D)o).isActiveAndEnabled)
					list.Add((Collider2D)o);
			return list;
		}
		static bool InMask(Collider2D c, int layerMask) { return (layerMask & (1 << c.gameObject.layer)) != 0 && (queriesHitTriggers || !c.isTrigger); }

		internal static bool Contains(Collider2D c, Vector2 p)
		{
			Vector2 center = c.Center();
			float r = c.Radius();
			if (r >= 0f)
				return (p - center).sqrMagnitude <= r * r;
			Vector2 h = c.HalfSize();
			return Math.Abs(p.x - center.x) <= h.x && Math.Abs(p.y - center.y) <= h.y;
		}
		static bool OverlapsBox(Collider2D c, Vector2 center, Vector2 half)
		{
			Vector2 cc = c.Center();
			float r = c.Radius();
			if (r >= 0f)
			{
				Vector2 nearest = new Vector2(Mathf.Clamp(cc.x, center.x - half.x, center.x + half.x), Mathf.Clamp(cc.y, center.y - half.y, center.y + half.y));
				return (nearest - cc).sqrMagnitude <= r * r;
			}
			Vector2 h = c.HalfSize();
			return Math.Abs(cc.x - center.x) <= h.x + half.x && Math.Abs(cc.y - center.y) <= h.y + half.y;
		}
		static bool OverlapsCircle(Collider2D c, Vector2 center, float radius)
		{
			float r = c.Radius();
			if (r >= 0f)
				return (c.Center() - center).sqrMagnitude <= (r + radius) * (r + radius);
			Vector2 cc = c.Center(), h = c.HalfSize();
			Vector2 nearest = new Vector2(Mathf.Clamp(center.x, cc.x - h.x, cc.x + h.x), Mathf.Clamp(center.y, cc.y - h.y, cc.y + h.y));
			return (nearest - center).sqrMagnitude <= radius * radius;
		}
		internal static bool Touching(Collider2D a, Collider2D b)
		{
			float rb = b.Radius();
			return rb >= 0f ? OverlapsCircle(a, b.Center(), rb) : OverlapsBox(a, b.Center(), b.HalfSize());
		}

		public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) { Collider2D[] all = OverlapPointAll(point, layerMask); return all.Length > 0 ? all[0] : null; }
		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers) { return Live().FindAll(c => InMask(c, layerMask) && Contains(c, point)).ToArray(); }
		public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers) { Collider2D[] all = OverlapBoxAll(point, size, angle, layerMask); return all.Length > 0 ? all[0] : null; }
		public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
		{
			Vector2 half = new Vector2(Math.Abs(size.x) / 2f, Math.Abs(size.y) / 2f);
			return Live().FindAll(c => InMask(c, layerMask) && OverlapsBox(c, point, half)).ToArray();
		}
		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) { Collider2D[] all = OverlapCircleAll(point, radius, layerMask); return all.Length > 0 ? all[0] : null; }
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) { return Live().FindAll(c => InMask(c, layerMask) && OverlapsCircle(c, point, radius)).ToArray(); }

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D[] all = RaycastAll(origin, direction, distance, layerMask);
			return all.Length > 0 ? all[0] : new RaycastHit2D();
		}
		// Hits sorted by distance; a ray starting inside a collider hits it at distance 0.
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			Vector2 d = direction.normalized;
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (Collider2D c in Live())
			{
				if (!InMask(c, layerMask))
					continue;
				float t = Enter(c, origin, d);
				if (t >= 0f && t <= distance)
					hits.Add(new RaycastHit2D { collider = c, distance = t, point = origin + d * t, normal = -d, fraction = float.IsInfinity(distance) ? 0f : t / distance });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}
		static float Enter(Collider2D c, Vector2 o, Vector2 d)
		{
			if (Contains(c, o))
				return 0f;
			Vector2 cc = c.Center();
			float r = c.Radius();
			if (r >= 0f)
			{
				Vector2 m = o - cc;
				float b = Vector2.Dot(m, d), k = m.sqrMagnitude - r * r, disc = b * b - k;
				return disc < 0f || -b - (float)Math.Sqrt(disc) < 0f ? -1f : -b - (float)Math.Sqrt(disc);
			}
			Vector2 h = c.HalfSize();
			double tmin = 0, tmax = double.PositiveInfinity;
			for (int i = 0; i < 2; i++)
			{
				double oi = i == 0 ? o.x : o.y, di = i == 0 ? d.x : d.y, lo = (i == 0 ? cc.x - h.x : cc.y - h.y), hi = (i == 0 ? cc.x + h.x : cc.y + h.y);
				if (Math.Abs(di) < 1e-9)
				{
					if (oi < lo || oi > hi)
						return -1f;
					continue;
				}
				double t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
			}
			return tmin <= tmax ? (float)tmin : -1f;
		}

		// One fixed step: the bodies move, then Enter/Stay/Exit messages for pairs of colliders whose layers interact and
		// that need a body (a trigger: any Rigidbody2D; a collision: a Dynamic one).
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
					if (Touching(a, b))
						now.Add((a, b));
				}
			List<(Collider2D, Collider2D, bool, string)> sends = new List<(Collider2D, Collider2D, bool, string)>();
			foreach (KeyValuePair<(Collider2D, Collider2D), bool> kv in s_Touching)
				if (!now.Contains(kv.Key))
					sends.Add((kv.Key.Item1, kv.Key.Item2, kv.Value, "Exit"));
			foreach ((Collider2D, Collider2D) p in now)
				sends.Add((p.Item1, p.Item2, p.Item1.isTrigger || p.Item2.isTrigger, s_Touching.ContainsKey(p) ? "Stay" : "Enter"));
			s_Touching.Clear();
			foreach ((Collider2D, Collider2D) p in now)
				s_Touching[p] = p.Item1.isTrigger || p.Item2.isTrigger;
			foreach ((Collider2D a, Collider2D b, bool trigger, string kind) in sends)
			{
				Send(a, b, trigger, kind);
				Send(b, a, trigger, kind);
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

		static void Send(Collider2D self, Collider2D other, bool trigger, string kind)
		{
			if (self == null || (object)other == null)
				return;
			object arg;
			if (trigger)
				arg = other;
			else
			{
				Vector2 point = (self.Center() + other.Center()) / 2f;
				Rigidbody2D rs = self.attachedRigidbody, ro = other.attachedRigidbody;
				Vector2 rel = (ro != null ? ro.velocity : Vector2.zero) - (rs != null ? rs.velocity : Vector2.zero);
				ContactPoint2D cp = new ContactPoint2D { point = point, normal = (self.Center() - other.Center()).normalized, collider = other, otherCollider = self };
				arg = new Collision2D { collider = other, otherCollider = self, relativeVelocity = rel, contacts = new[] { cp } };
			}
			string message = (trigger ? "OnTrigger" : "OnCollision") + kind + "2D";
			Engine.SendPhysicsMessage(self.gameObject, message, arg);
			Rigidbody2D body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject)
				Engine.SendPhysicsMessage(body.gameObject, message, arg);
		}
	}
}
