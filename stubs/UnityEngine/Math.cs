// Stand-in for the Unity engine: only what the game's scripts, the start and the tests call.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }

		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }
		public Vector3 normalized { get { float length = magnitude; return length > 1e-5f ? this / length : zero; } }

		public void Scale (Vector3 scale) { x *= scale.x; y *= scale.y; z *= scale.z; }
		public static Vector3 Scale (Vector3 a, Vector3 b) { a.Scale (b); return a; }
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01 (t); }
		internal static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }
		// Equal when closer than 1e-5, as in Unity.
		public static bool operator == (Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals (object other) { return other is Vector3 && this == (Vector3)other; }
		public override int GetHashCode () { return x.GetHashCode () ^ y.GetHashCode () << 2 ^ z.GetHashCode () >> 2; }
		public override string ToString () { return string.Format ("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	//========================================================================================================================
	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		// Unity's order: about z, then x, then y.
		public static Quaternion Euler (float x, float y, float z)
		{
			return AngleAxis (y, Vector3.up) * AngleAxis (x, Vector3.right) * AngleAxis (z, Vector3.forward);
		}

		public static Quaternion Euler (Vector3 euler) { return Euler (euler.x, euler.y, euler.z); }

		internal static Quaternion AngleAxis (float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			double half = angle * Math.PI / 360;
			float s = (float)Math.Sin (half);
			return new Quaternion (n.x * s, n.y * s, n.z * s, (float)Math.Cos (half));
		}

		internal static Quaternion Inverse (Quaternion q) { return new Quaternion (-q.x, -q.y, -q.z, q.w); }

		// Normalised blend along the shorter way round.
		public static Quaternion Lerp (Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01 (t);
			float u = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -t : t;
			Quaternion q = new Quaternion (a.x * (1 - t) + b.x * u, a.y * (1 - t) + b.y * u, a.z * (1 - t) + b.z * u, a.w * (1 - t) + b.w * u);
			float length = (float)Math.Sqrt (q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion (q.x / length, q.y / length, q.z / length, q.w / length);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			                       a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			                       a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			                       a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = Vector3.Cross (u, v) * 2f;
			return v + t * q.w + Vector3.Cross (u, t);
		}

		// Each angle 0 to 360, read back in Unity's order.
		public Vector3 eulerAngles
		{
			get
			{
				float sinX = Mathf.Clamp (-2f * (y * z - w * x), -1f, 1f);
				float angleX = (float)Math.Asin (sinX), angleY, angleZ = 0f;
				if (Math.Abs (sinX) < 0.99999f)
				{
					angleY = Mathf.Atan2 (2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
					angleZ = Mathf.Atan2 (2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
				}
				else
				{
					angleY = Mathf.Atan2 (-2f * (x * z - w * y), 1f - 2f * (y * y + z * z));
				}
				return new Vector3 (Degrees (angleX), Degrees (angleY), Degrees (angleZ));
			}
		}

		private static float Degrees (float radians)
		{
			double degrees = radians * 180 / Math.PI;
			return (float)(degrees < 0 ? degrees + 360 : degrees) % 360f;
		}
	}

	//========================================================================================================================
	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public static float Atan2 (float y, float x) { return (float)Math.Atan2 (y, x); }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp01 (t); }
		public static float Abs (float value) { return Math.Abs (value); }

		//The shortest signed turn from current to target, in -180 to 180
		public static float DeltaAngle (float current, float target)
		{
			float delta = (target - current) % 360f;
			// A difference of exactly -180 stays -180 here, where Unity's DeltaAngle returns 180.
			return delta > 180f ? delta - 360f : delta < -180f ? delta + 360f : delta;
		}
		internal static float Clamp (float value, float min, float max) { return Math.Max (min, Math.Min (max, value)); }
		internal static float Clamp01 (float value) { return Clamp (value, 0f, 1f); }
	}

	public static class Random
	{
		private static System.Random generator = new System.Random ();

		/// <summary>
		/// Unity's float Range can return max; here the draw uses NextDouble, which stays below 1.
		/// </summary>
		public static float Range (float min, float max) { return min + (float)generator.NextDouble () * (max - min); }

		// The upper bound is excluded.
		public static int Range (int min, int max) { return max > min ? generator.Next (min, max) : min; }
	}

	public static class Time
	{
		/// <summary>
		/// Every frame is one fixed 0.02 s step, so Update sees the same deltaTime as FixedUpdate,
		/// unlike Unity, where Update's deltaTime is the measured frame time.
		/// </summary>
		public static float deltaTime { get { return Engine.step; } }
		/// <summary>
		/// Game time counts frames, not the clock: 50 frames read as 1 s however long they took,
		/// unlike Unity, whose time follows the real frame times.
		/// </summary>
		public static float time { get { return Engine.frameCount * Engine.step; } }
	}
}
