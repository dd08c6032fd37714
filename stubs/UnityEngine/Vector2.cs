// Stand-in for the engine: Vector2, a point or direction in the plane.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }

		public Vector2(float _x, float _y)
		{
			this.x = _x;
			this.y = _y;
		}

		public void Normalize()
		{
			float num = (float)Math.Sqrt(this.x * this.x + this.y * this.y);
			this = num > 1E-05f ? new Vector2(this.x / num, this.y / num) : Vector2.zero;
		}

		public float sqrMagnitude { get { return this.x * this.x + this.y * this.y; } }
		public float magnitude { get { return (float)Math.Sqrt(this.sqrMagnitude); } }
		public Vector2 normalized { get { Vector2 v = this; v.Normalize(); return v; } }

		public static float Dot(Vector2 _a, Vector2 _b) { return _a.x * _b.x + _a.y * _b.y; }

		public static Vector2 operator +(Vector2 _a, Vector2 _b) { return new Vector2(_a.x + _b.x, _a.y + _b.y); }
		public static Vector2 operator -(Vector2 _a, Vector2 _b) { return new Vector2(_a.x - _b.x, _a.y - _b.y); }
		public static Vector2 operator *(Vector2 _a, float _d) { return new Vector2(_a.x * _d, _a.y * _d); }
		public static implicit operator Vector2(Vector3 _v) { return new Vector2(_v.x, _v.y); }
		public static bool operator ==(Vector2 _a, Vector2 _b) { return (_a - _b).sqrMagnitude < 1E-10f; }
		public static bool operator !=(Vector2 _a, Vector2 _b) { return !(_a == _b); }
		/// <summary>
		/// Equals here uses the approximate ==, while Unity's compares x and y exactly.
		/// </summary>
		public override bool Equals(object _o) { return _o is Vector2 && this == (Vector2)_o; }
		public override int GetHashCode() { return this.x.GetHashCode() ^ (this.y.GetHashCode() << 2); }
	}
}
