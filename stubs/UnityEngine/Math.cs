// Stand-in for the Unity engine: vectors, rotations, colours, Mathf and Random, as the scripts use them.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float _x, float _y) { x = _x; y = _y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public float magnitude { get { return Mathf.Sqrt(x * x + y * y); } }
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this * (1 / m) : zero; } }
		public static float Distance(Vector2 _a, Vector2 _b) { return (_a - _b).magnitude; }
		public static float Angle(Vector2 _from, Vector2 _to) { return Vector3.Angle(_from, _to); }
		public static Vector2 operator -(Vector2 _a, Vector2 _b) { return new Vector2(_a.x - _b.x, _a.y - _b.y); }
		public static Vector2 operator *(Vector2 _a, float _d) { return new Vector2(_a.x * _d, _a.y * _d); }
		public static implicit operator Vector3(Vector2 _v) { return new Vector3(_v.x, _v.y, 0); }
		public override bool Equals(object _other) { return _other is Vector2 v && v.x == x && v.y == y; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
		public override string ToString() { return "(" + x.ToString("0.0") + ", " + y.ToString("0.0") + ")"; }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float _x, float _y, float _z) { x = _x; y = _y; z = _z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public float magnitude { get { return Mathf.Sqrt(x * x + y * y + z * z); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static float Dot(Vector3 _a, Vector3 _b) { return _a.x * _b.x + _a.y * _b.y + _a.z * _b.z; }
		public static Vector3 Cross(Vector3 _a, Vector3 _b) { return new Vector3(_a.y * _b.z - _a.z * _b.y, _a.z * _b.x - _a.x * _b.z, _a.x * _b.y - _a.y * _b.x); }
		public static float SqrMagnitude(Vector3 _v) { return _v.sqrMagnitude; }
		public static Vector3 Scale(Vector3 _a, Vector3 _b) { return new Vector3(_a.x * _b.x, _a.y * _b.y, _a.z * _b.z); }
		public static Vector3 MoveTowards(Vector3 _current, Vector3 _target, float _maxDelta) {
			Vector3 d = _target - _current;
			float m = d.magnitude;
			return (m <= _maxDelta || m < 1e-6f) ? _target : _current + d / m * _maxDelta;
		}
		public static float Angle(Vector3 _from, Vector3 _to) {
			float d = _from.magnitude * _to.magnitude;
			if (d < 1e-10f) return 0;
			return Mathf.Acos(Mathf.Clamp(Dot(_from, _to) / d, -1, 1)) * Mathf.Rad2Deg;
		}
		// Turns _current toward _target by at most _maxRadians, its length by at most _maxMagnitudeDelta.
		public static Vector3 RotateTowards(Vector3 _current, Vector3 _target, float _maxRadians, float _maxMagnitudeDelta) {
			float lc = _current.magnitude, lt = _target.magnitude;
			if (lc < 1e-6f || lt < 1e-6f) return MoveTowards(_current, _target, _maxMagnitudeDelta);
			float angle = Angle(_current, _target) * Mathf.Deg2Rad;
			float length = Mathf.MoveTowards(lc, lt, _maxMagnitudeDelta);
			if (angle <= _maxRadians) return _target.normalized * length;
			Vector3 axis = Cross(_current, _target);
			if (axis.sqrMagnitude < 1e-10f) axis = Cross(_current, Mathf.Abs(_current.normalized.y) < 0.9f ? up : right);
			return Quaternion.AngleAxis(_maxRadians * Mathf.Rad2Deg, axis) * _current.normalized * length;
		}
		public static Vector3 operator +(Vector3 _a, Vector3 _b) { return new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z); }
		public static Vector3 operator -(Vector3 _a, Vector3 _b) { return new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z); }
		public static Vector3 operator -(Vector3 _a) { return new Vector3(-_a.x, -_a.y, -_a.z); }
		public static Vector3 operator *(Vector3 _a, float _d) { return new Vector3(_a.x * _d, _a.y * _d, _a.z * _d); }
		public static Vector3 operator /(Vector3 _a, float _d) { return new Vector3(_a.x / _d, _a.y / _d, _a.z / _d); }
		public static bool operator ==(Vector3 _a, Vector3 _b) { return (_a - _b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 _a, Vector3 _b) { return !(_a == _b); }
		public override bool Equals(object _other) { return _other is Vector3 v && v.x == x && v.y == y && v.z == z; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
		public override string ToString() { return "(" + x.ToString("0.0") + ", " + y.ToString("0.0") + ", " + z.ToString("0.0") + ")"; }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float _x, float _y, float _z, float _w) { x = _x; y = _y; z = _z; w = _w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		public static Quaternion AngleAxis(float _degrees, Vector3 _axis) {
			Vector3 n = _axis.normalized;
			float h = _degrees * Mathf.Deg2Rad * 0.5f, s = Mathf.Sin(h);
			return new Quaternion(n.x * s, n.y * s, n.z * s, Mathf.Cos(h));
		}
		// Unity's order: around z, then x, then y.
		public static Quaternion Euler(float _x, float _y, float _z) {
			return AngleAxis(_y, Vector3.up) * AngleAxis(_x, Vector3.right) * AngleAxis(_z, Vector3.forward);
		}
		public static Quaternion Euler(Vector3 _euler) { return Euler(_euler.x, _euler.y, _euler.z); }
		public static Quaternion Inverse(Quaternion _q) { return new Quaternion(-_q.x, -_q.y, -_q.z, _q.w); }
		public static Quaternion FromToRotation(Vector3 _from, Vector3 _to) {
			Vector3 axis = Vector3.Cross(_from, _to);
			float angle = Vector3.Angle(_from, _to);
			if (axis.sqrMagnitude < 1e-10f) {
				if (angle < 90) return identity;
				axis = Vector3.Cross(_from, Mathf.Abs(_from.normalized.y) < 0.9f ? Vector3.up : Vector3.right);
			}
			return AngleAxis(angle, axis);
		}
		public static Quaternion LookRotation(Vector3 _forward) { return LookRotation(_forward, Vector3.up); }
		public static Quaternion LookRotation(Vector3 _forward, Vector3 _up) {
			Vector3 f = _forward.normalized;
			// A zero forward gives identity here with no message, whereas Unity also logs that the
			// viewing vector is zero.
			if (f.sqrMagnitude < 1e-10f) return identity;
			Vector3 r = Vector3.Cross(_up, f);
			if (r.sqrMagnitude < 1e-10f) return FromToRotation(Vector3.forward, f);
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			// rotation matrix with columns r, u, f, turned into a quaternion
			float trace = r.x + u.y + f.z;
			if (trace > 0) {
				float s = Mathf.Sqrt(trace + 1) * 2;
				return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s);
			} else if (r.x > u.y && r.x > f.z) {
				float s = Mathf.Sqrt(1 + r.x - u.y - f.z) * 2;
				return new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			} else if (u.y > f.z) {
				float s = Mathf.Sqrt(1 + u.y - r.x - f.z) * 2;
				return new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s);
			} else {
				float s = Mathf.Sqrt(1 + f.z - r.x - u.y) * 2;
				return new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, 0.25f * s, (r.y - u.x) / s);
			}
		}
		public static Quaternion operator *(Quaternion _a, Quaternion _b) {
			return new Quaternion(
				_a.w * _b.x + _a.x * _b.w + _a.y * _b.z - _a.z * _b.y,
				_a.w * _b.y + _a.y * _b.w + _a.z * _b.x - _a.x * _b.z,
				_a.w * _b.z + _a.z * _b.w + _a.x * _b.y - _a.y * _b.x,
				_a.w * _b.w - _a.x * _b.x - _a.y * _b.y - _a.z * _b.z);
		}
		public static Vector3 operator *(Quaternion _q, Vector3 _v) {
			Vector3 u = new Vector3(_q.x, _q.y, _q.z);
			Vector3 t = Vector3.Cross(u, _v) * 2;
			return _v + t * _q.w + Vector3.Cross(u, t);
		}
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float _r, float _g, float _b, float _a) { r = _r; g = _g; b = _b; a = _a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color Lerp(Color _a, Color _b, float _t) {
			_t = Mathf.Clamp01(_t);
			return new Color(_a.r + (_b.r - _a.r) * _t, _a.g + (_b.g - _a.g) * _t, _a.b + (_b.b - _a.b) * _t, _a.a + (_b.a - _a.a) * _t);
		}
		/// <summary>
		/// This stub compares channels exactly. Unity compares colours as vectors and counts them
		/// equal when the difference is shorter than about 1e-5, so tiny float errors still match
		/// there.
		/// </summary>
		public static bool operator ==(Color _a, Color _b) { return _a.r == _b.r && _a.g == _b.g && _a.b == _b.b && _a.a == _b.a; }
		public static bool operator !=(Color _a, Color _b) { return !(_a == _b); }
		public override bool Equals(object _other) { return _other is Color c && c == this; }
		public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }
		public override string ToString() { return "RGBA(" + r.ToString("0.00") + ", " + g.ToString("0.00") + ", " + b.ToString("0.00") + ", " + a.ToString("0.00") + ")"; }
	}

	public struct Color32 {
		public byte r, g, b, a;
		public Color32(byte _r, byte _g, byte _b, byte _a) { r = _r; g = _g; b = _b; a = _a; }
		public static implicit operator Color(Color32 _c) { return new Color(_c.r / 255f, _c.g / 255f, _c.b / 255f, _c.a / 255f); }
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public static float Abs(float _f) { return Math.Abs(_f); }
		public static float Sqrt(float _f) { return (float)Math.Sqrt(_f); }
		public static float Sin(float _f) { return (float)Math.Sin(_f); }
		public static float Cos(float _f) { return (float)Math.Cos(_f); }
		public static float Acos(float _f) { return (float)Math.Acos(_f); }
		public static float Tan(float _f) { return (float)Math.Tan(_f); }
		public static float Pow(float _f, float _p) { return (float)Math.Pow(_f, _p); }
		public static float Min(float _a, float _b) { return Math.Min(_a, _b); }
		public static int Min(int _a, int _b) { return Math.Min(_a, _b); }
		public static float Clamp(float _v, float _min, float _max) { return _v < _min ? _min : (_v > _max ? _max : _v); }
		public static float Clamp01(float _v) { return Clamp(_v, 0, 1); }
		public static float Lerp(float _a, float _b, float _t) { return _a + (_b - _a) * Clamp01(_t); }
		public static float MoveTowards(float _current, float _target, float _maxDelta) {
			return Abs(_target - _current) <= _maxDelta ? _target : _current + Math.Sign(_target - _current) * _maxDelta;
		}
		public static int RoundToInt(float _f) { return (int)Math.Round(_f, MidpointRounding.ToEven); }
	}

	public static class Random {
		/// <summary>
		/// The generator is seeded with 1, so every run draws the same numbers. Unity seeds its
		/// generator differently at each start.
		/// </summary>
		static System.Random generator = new System.Random(1);
		public static int seed { set { generator = new System.Random(value); } }
		/// <summary>
		/// NextDouble stays below 1, so this value never reaches 1, whereas Unity's Random.value
		/// can be 1.
		/// </summary>
		public static float value { get { return (float)generator.NextDouble(); } }
		// max is exclusive for ints, inclusive for floats, as in Unity
		public static int Range(int _min, int _max) { return _max <= _min ? _min : generator.Next(_min, _max); }
		/// <summary>
		/// Because NextDouble stays below 1, this stub never returns _max itself, whereas Unity's
		/// float range includes it.
		/// </summary>
		public static float Range(float _min, float _max) { return _min + (_max - _min) * (float)generator.NextDouble(); }
	}
}
