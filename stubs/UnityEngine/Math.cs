// Stand-in for UnityEngine's value types (Vector2, Vector3, Quaternion, Color, Rect, Ray, LayerMask) and Mathf; the maths hands on to System.Numerics.
using System;
using SN = System.Numerics;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		internal Vector3(SN.Vector3 v) : this(v.X, v.Y, v.Z) { }
		internal SN.Vector3 V => new SN.Vector3(x, y, z);

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 down => new Vector3(0, -1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 right => new Vector3(1, 0, 0);

		public float magnitude => V.Length();
		public Vector3 normalized => magnitude > 1e-6f ? this / magnitude : zero;

		public static float Magnitude(Vector3 v) => v.magnitude;
		public static float Dot(Vector3 a, Vector3 b) => SN.Vector3.Dot(a.V, b.V);
		public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(SN.Vector3.Cross(a.V, b.V));
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.V * b.V);
		public static Vector3 ClampMagnitude(Vector3 v, float max) => v.magnitude > max ? v.normalized * max : v;
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new Vector3(SN.Vector3.Lerp(a.V, b.V, Math.Clamp(t, 0, 1)));

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.V + b.V);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.V - b.V);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.V);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.V * f);
		public static Vector3 operator *(float f, Vector3 a) => new Vector3(a.V * f);
		public static Vector3 operator /(Vector3 a, float f) => new Vector3(a.V / f);
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object other) => other is Vector3 v && this == v;
		public override int GetHashCode() => V.GetHashCode();
		public override string ToString() => $"({R(x):F2}, {R(y):F2}, {R(z):F2})";
		static float R(float v) => MathF.Round(v, 2) + 0f;
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		internal Quaternion(SN.Quaternion q) : this(q.X, q.Y, q.Z, q.W) { }
		internal SN.Quaternion Q => new SN.Quaternion(x, y, z, w);
		const float Deg = MathF.PI / 180;

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);
		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.Q * b.Q);
		public static Vector3 operator *(Quaternion q, Vector3 v) => new Vector3(SN.Vector3.Transform(v.V, q.Q));

		public static Quaternion AngleAxis(float angle, Vector3 axis) =>
			axis.magnitude < 1e-6f ? identity : new Quaternion(SN.Quaternion.CreateFromAxisAngle(axis.normalized.V, angle * Deg));
		// Unity turns about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) =>
			AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
		public static Quaternion Inverse(Quaternion q) => new Quaternion(SN.Quaternion.Inverse(q.Q));
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion(SN.Quaternion.Lerp(a.Q, b.Q, Math.Clamp(t, 0, 1)));
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(SN.Quaternion.Normalize(SN.Quaternion.Slerp(a.Q, b.Q, Math.Clamp(t, 0, 1))));

		public static Quaternion FromToRotation(Vector3 from, Vector3 to)
		{
			Vector3 axis = Vector3.Cross(from, to);
			float angle = MathF.Acos(Math.Clamp(Vector3.Dot(from.normalized, to.normalized), -1, 1)) / Deg;
			if (axis.magnitude < 1e-6f)
				axis = Vector3.Cross(from, Math.Abs(from.x) < 0.9f ? Vector3.right : Vector3.up);
			return AngleAxis(angle, axis);
		}

		public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
		public static Quaternion LookRotation(Vector3 forward, Vector3 up)
		{
			Vector3 f = forward.normalized;
			if (f.magnitude < 1e-6f)
				return identity;
			Vector3 r = Vector3.Cross(up, f);
			if (r.magnitude < 1e-6f)
				r = Vector3.Cross(Vector3.forward, f);
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			var m = new SN.Matrix4x4(r.x, r.y, r.z, 0, u.x, u.y, u.z, 0, f.x, f.y, f.z, 0, 0, 0, 0, 1);
			return new Quaternion(SN.Quaternion.CreateFromRotationMatrix(m));
		}

		public void ToAngleAxis(out float angle, out Vector3 axis)
		{
			SN.Quaternion q = SN.Quaternion.Normalize(Q);
			angle = 2 * MathF.Acos(Math.Clamp(q.W, -1, 1)) / Deg;
			float s = MathF.Sqrt(Math.Max(0, 1 - q.W * q.W));
			axis = s < 1e-5f ? Vector3.right : new Vector3(q.X / s, q.Y / s, q.Z / s);
		}

		public Vector3 eulerAngles
		{
			get
			{
				float ex = MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1));
				float ey = MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				float ez = MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				return new Vector3((ex / Deg + 360) % 360, (ey / Deg + 360) % 360, (ez / Deg + 360) % 360);
			}
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1);
		public static Color yellow => new Color(1, 0.92f, 0.016f);
		public static Color blue => new Color(0, 0, 1);
		public static Color red => new Color(1, 0, 0);
		public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
		public override string ToString() => $"{x:F0},{y:F0} {width:F0}x{height:F0}";
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	/// <summary>
	/// Unlike Unity's, this LayerMask holds no value and has no conversion to or from int.
	/// </summary>
	public struct LayerMask
	{
	}

	public static class Mathf
	{
		public static float Min(float a, float b) => Math.Min(a, b);
	}
}
