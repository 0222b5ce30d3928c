// Stand-in for the math types of the Unity engine's UnityEngine API, as far as the scripts call them.
using System;
using N = System.Numerics;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public float magnitude { get { return MathF.Sqrt(x * x + y * y); } }
		public Vector2 normalized { get { var m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator * (Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator / (Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return a + -b; }
		public static Vector3 operator - (Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		/// <summary>
		/// This stub compares components exactly, unlike Unity, whose Vector3 == treats vectors
		/// closer than about 1e-5 as equal.
		/// </summary>
		public static bool operator == (Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
		public override string ToString () { return FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})"); }
	}

	public struct Vector4 {
		public float x, y, z, w;
		public Vector4 (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static implicit operator Color (Vector4 v) { return new Color(v.x, v.y, v.z, v.w); }
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public override string ToString () { return FormattableString.Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})"); }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	// Rotations are handed on to System.Numerics; its yaw-pitch-roll turns z, then x, then y, as the engine does.
	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		Quaternion (N.Quaternion q) : this(q.X, q.Y, q.Z, q.W) {}
		N.Quaternion n { get { return new N.Quaternion(x, y, z, w); } }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		public static Quaternion Euler (float x, float y, float z) {
			const float r = MathF.PI / 180;
			return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * r, x * r, z * r));
		}
		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) { return new Quaternion(N.Quaternion.Slerp(a.n, b.n, Math.Clamp(t, 0, 1))); }
		/// <summary>
		/// This is internal here, so scripts cannot call it, unlike Unity, where Quaternion.Inverse
		/// is public.
		/// </summary>
		internal static Quaternion Inverse (Quaternion q) { return new Quaternion(N.Quaternion.Inverse(q.n)); }
		public static Quaternion operator * (Quaternion a, Quaternion b) { return new Quaternion(a.n * b.n); }
		public static Vector3 operator * (Quaternion q, Vector3 v) {
			var r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), q.n);
			return new Vector3(r.X, r.Y, r.Z);
		}
		public Vector3 eulerAngles {
			get {
				// The inverse of Euler: read x, y and z back off the rotation matrix of y * x * z.
				float pitch = MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1));
				float yaw = MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				float roll = MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				return new Vector3(Degrees(pitch), Degrees(yaw), Degrees(roll));
			}
		}
		static float Degrees (float radians) { return (radians * 180 / MathF.PI + 360) % 360; }
	}

	public static class Mathf {
		public static float Clamp (float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Abs (float f) { return Math.Abs(f); }
	}
}
