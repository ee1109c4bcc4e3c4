// Stand-in for UnityEngine math types: Vector2/3/4, Quaternion, Color, Color32, Rect, Mathf, Random.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Vector2 : IEquatable<Vector2>
	{
		public float x;
		public float y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 one { get { return new Vector2(1f, 1f); } }
		public static Vector2 up { get { return new Vector2(0f, 1f); } }
		public static Vector2 right { get { return new Vector2(1f, 0f); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public float sqrMagnitude { get { return x * x + y * y; } }
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public void Set(float newX, float newY) { x = newX; y = newY; }
		public void Normalize() { this = normalized; }
		public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }
		public static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
		public static Vector2 Scale(Vector2 a, Vector2 b) { return new Vector2(a.x * b.x, a.y * b.y); }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(Vector2 a, Vector2 b) { return new Vector2(a.x * b.x, a.y * b.y); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }

		public bool Equals(Vector2 other) { return x.Equals(other.x) && y.Equals(other.y); }
		public override bool Equals(object obj) { return obj is Vector2 v && Equals(v); }
		public override int GetHashCode() { return HashCode.Combine(x, y); }
		public override string ToString() { return string.Format("({0:F2}, {1:F2})", x, y); }
	}

	[Serializable]
	public struct Vector3 : IEquatable<Vector3>
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) { this.x = x; this.y = y; z = 0f; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public void Set(float newX, float newY, float newZ) { x = newX; y = newY; z = newZ; }
		public void Normalize() { this = normalized; }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public bool Equals(Vector3 other) { return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z); }
		public override bool Equals(object obj) { return obj is Vector3 v && Equals(v); }
		public override int GetHashCode() { return HashCode.Combine(x, y, z); }
		public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	[Serializable]
	public struct Vector4
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2}, {3:F2})", x, y, z, w); }
	}

	[Serializable]
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		// Unity's order: Z, then X, then Y (degrees).
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}
		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			double h = angle * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin(h);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
		}

		public Vector3 eulerAngles
		{
			get
			{
				// Inverse of Euler above (ZXY).
				double sx = 2.0 * (w * x - y * z);
				sx = Math.Max(-1.0, Math.Min(1.0, sx));
				double ex = Math.Asin(sx);
				double ey = Math.Atan2(2.0 * (w * y + x * z), 1.0 - 2.0 * (x * x + y * y));
				double ez = Math.Atan2(2.0 * (w * z + x * y), 1.0 - 2.0 * (x * x + z * z));
				return new Vector3(Norm(ex), Norm(ey), Norm(ez));
			}
			set { this = Euler(value); }
		}

		static float Norm(double rad)
		{
			float d = (float)(rad * Mathf.Rad2Deg) % 360f;
			return d < 0f ? d + 360f : d;
		}

		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}

		/// <summary>
		/// Uses the absolute dot product, so q and -q (the same rotation) compare equal here,
		/// whereas Unity tests the plain dot product against 1 - 1e-6.
		/// </summary>
		public static bool operator ==(Quaternion a, Quaternion b) { return Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w) > 0.999999f; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }
		public override bool Equals(object obj) { return obj is Quaternion q && x == q.x && y == q.y && z == q.z && w == q.w; }
		public override int GetHashCode() { return HashCode.Combine(x, y, z, w); }
		public override string ToString() { return string.Format("({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w); }
	}

	[Serializable]
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1f; }

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
		public static Color yellow { get { return new Color(1f, 0.921568632f, 0.0156862754f, 1f); } }
		public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }

		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public static Color operator *(Color c, float d) { return new Color(c.r * d, c.g * d, c.b * d, c.a * d); }
		public static Color operator *(Color a, Color b) { return new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a); }
		/// <summary>
		/// Exact per-channel comparison in this stub, unlike Unity, which converts both colors to
		/// Vector4 and treats them as equal within a squared distance of about 1e-10.
		/// </summary>
		public static bool operator ==(Color a, Color b) { return a.r == b.r && a.g == b.g && a.b == b.b && a.a == b.a; }
		public static bool operator !=(Color a, Color b) { return !(a == b); }
		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
		public override bool Equals(object obj) { return obj is Color c && this == c; }
		public override int GetHashCode() { return HashCode.Combine(r, g, b, a); }
		public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	[Serializable]
	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color32(Color c)
		{
			return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
		}
		static byte ToByte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255f); }
		public override string ToString() { return string.Format("RGBA({0}, {1}, {2}, {3})", r, g, b, a); }
	}

	[Serializable]
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public Rect(Vector2 position, Vector2 size) { x = position.x; y = position.y; width = size.x; height = size.y; }

		public static Rect zero { get { return new Rect(0f, 0f, 0f, 0f); } }
		public Vector2 position { get { return new Vector2(x, y); } set { x = value.x; y = value.y; } }
		public Vector2 size { get { return new Vector2(width, height); } set { width = value.x; height = value.y; } }
		public Vector2 center { get { return new Vector2(x + width / 2f, y + height / 2f); } }
		public Vector2 min { get { return new Vector2(xMin, yMin); } }
		public Vector2 max { get { return new Vector2(xMax, yMax); } }
		/// <summary>
		/// The four edges take the min and max of the two sides here, so a rect at x 10 with width
		/// -4 has xMin 6 and xMax 10, and Contains and Overlaps work on it; in Unity xMin is x and
		/// xMax is x + width, giving 10 and 6, so Contains finds no point in such a rect.
		/// </summary>
		public float xMin { get { return Math.Min(x, x + width); } }
		public float yMin { get { return Math.Min(y, y + height); } }
		public float xMax { get { return Math.Max(x, x + width); } }
		public float yMax { get { return Math.Max(y, y + height); } }

		public bool Contains(Vector2 point) { return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax; }
		public bool Overlaps(Rect other) { return other.xMax > xMin && other.xMin < xMax && other.yMax > yMin && other.yMin < yMax; }
		public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height); }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int i) { return Math.Abs(i); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		// Unity rounds half to even.
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	}

	// Seeded by InitState; Range(int) excludes max, Range(float) includes it.
	public static class Random
	{
		static System.Random rng = new System.Random();

		/// <summary>
		/// A seed gives a repeatable System.Random sequence, but not the numbers Unity's generator
		/// gives for that seed.
		/// </summary>
		public static void InitState(int seed) { rng = new System.Random(seed); }
		/// <summary>
		/// NextDouble stays below 1, so 1 appears only through rounding to float, while Unity's
		/// value includes 1.0.
		/// </summary>
		public static float value { get { return (float)rng.NextDouble(); } }
		public static int Range(int minInclusive, int maxExclusive)
		{
			return maxExclusive <= minInclusive ? minInclusive : rng.Next(minInclusive, maxExclusive);
		}
		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (float)rng.NextDouble() * (maxInclusive - minInclusive);
		}
		public static Vector2 insideUnitCircle
		{
			get
			{
				double a = rng.NextDouble() * Math.PI * 2.0, r = Math.Sqrt(rng.NextDouble());
				return new Vector2((float)(Math.Cos(a) * r), (float)(Math.Sin(a) * r));
			}
		}
	}
}
