// Stand-in for Unity's maths types (UnityEngine.Vector2, Vector3, Quaternion, Mathf): only what the scripts call.
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public float magnitude => (float)Math.Sqrt (x * x + y * y);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 one => new Vector3 (1, 1, 1);
		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 forward => new Vector3 (0, 0, 1);
		/// <summary>
		/// Any index other than 0 or 1 gives z here, unlike Unity, which throws for an index
		/// outside 0 to 2.
		/// </summary>
		public float this [int i] => i == 0 ? x : i == 1 ? y : z;
		public float magnitude => (float)Math.Sqrt (x * x + y * y + z * z);
		/// <summary>
		/// A zero vector gives NaN components here, unlike Unity, which returns the zero vector.
		/// </summary>
		public Vector3 normalized => this / magnitude;
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator - (Vector3 a) => new Vector3 (-a.x, -a.y, -a.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator / (Vector3 a, float d) => new Vector3 (a.x / d, a.y / d, a.z / d);
		public static bool operator == (Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator != (Vector3 a, Vector3 b) => !(a == b);
		public static Vector3 Cross (Vector3 a, Vector3 b) => new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static Vector3 MoveTowards (Vector3 current, Vector3 target, float maxDistance)
		{
			var step = target - current;
			return step.magnitude <= maxDistance ? target : current + step.normalized * maxDistance;
		}
		public override string ToString () { return string.Format ("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion (0, 0, 0, 1);

		static Quaternion AngleAxis (float degrees, Vector3 axis)
		{
			float half = degrees * Mathf.Deg2Rad / 2, s = (float)Math.Sin (half);
			return new Quaternion (axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos (half));
		}

		/// <summary>
		/// Turns about z, then x, then y (degrees)
		/// </summary>
		public static Quaternion Euler (float x, float y, float z)
		{
			return AngleAxis (y, Vector3.up) * AngleAxis (x, new Vector3 (1, 0, 0)) * AngleAxis (z, Vector3.forward);
		}

		public Vector3 eulerAngles {
			get {
				float ex = (float)Math.Asin (Mathf.Clamp (2 * (w * x - y * z), -1, 1));
				float ey = (float)Math.Atan2 (2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				float ez = (float)Math.Atan2 (2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				return new Vector3 (Degrees (ex), Degrees (ey), Degrees (ez));
			}
		}

		static float Degrees (float radians) => (radians * Mathf.Rad2Deg % 360 + 360) % 360;

		/// <summary>
		/// The rotation that looks along forward, kept upright (up is the world's up, as the scripts pass it)
		/// </summary>
		public static Quaternion LookRotation (Vector3 forward, Vector3 up)
		{
			// A zero forward gives NaN here, unlike Unity, which logs that the viewing vector is
			// zero and returns identity.
			var f = forward.normalized;
			return Euler (-(float)Math.Asin (f.y) * Mathf.Rad2Deg, (float)Math.Atan2 (f.x, f.z) * Mathf.Rad2Deg, 0);
		}

		public static Quaternion Inverse (Quaternion q) => new Quaternion (-q.x, -q.y, -q.z, q.w);

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp (t, 0, 1);
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w, sign = dot < 0 ? -1 : 1;
			float angle = (float)Math.Acos (Math.Min (1, dot * sign)), sin = (float)Math.Sin (angle);
			float wa = sin < 1e-4f ? 1 - t : (float)Math.Sin ((1 - t) * angle) / sin;
			float wb = (sin < 1e-4f ? t : (float)Math.Sin (t * angle) / sin) * sign;
			return new Quaternion (a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			var u = new Vector3 (q.x, q.y, q.z);
			var t = Vector3.Cross (u, v) * 2;
			return v + t * q.w + Vector3.Cross (u, t);
		}
	}

	public static class Mathf {
		public const float Deg2Rad = (float)Math.PI / 180, Rad2Deg = 180 / (float)Math.PI;
		public static float Clamp (float value, float min, float max) => Math.Max (min, Math.Min (max, value));
		public static float Lerp (float a, float b, float t) => a + (b - a) * Clamp (t, 0, 1);
	}
}
