// Stand-in for the engine: Quaternion, a rotation.
using System;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public Quaternion(float _x, float _y, float _z, float _w)
		{
			this.x = _x;
			this.y = _y;
			this.z = _z;
			this.w = _w;
		}

		public static Quaternion AngleAxis(float _angle, Vector3 _axis)
		{
			Vector3 axis = _axis.normalized;
			double half = _angle * Math.PI / 360.0;
			float sin = (float)Math.Sin(half);
			return new Quaternion(axis.x * sin, axis.y * sin, axis.z * sin, (float)Math.Cos(half));
		}

		// Degrees; turns about z first, then x, then y, as the engine does.
		public static Quaternion Euler(float _x, float _y, float _z)
		{
			return Quaternion.AngleAxis(_y, Vector3.up) * Quaternion.AngleAxis(_x, Vector3.right) * Quaternion.AngleAxis(_z, Vector3.forward);
		}

		// Blends along the shorter way round and normalizes the result; _t is clamped to 0..1.
		public static Quaternion Lerp(Quaternion _a, Quaternion _b, float _t)
		{
			_t = Mathf.Clamp01(_t);
			float sign = _a.x * _b.x + _a.y * _b.y + _a.z * _b.z + _a.w * _b.w < 0f ? -1f : 1f;
			Quaternion q = new Quaternion(_a.x + (sign * _b.x - _a.x) * _t, _a.y + (sign * _b.y - _a.y) * _t, _a.z + (sign * _b.z - _a.z) * _t, _a.w + (sign * _b.w - _a.w) * _t);
			float len = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return len < 1E-06f ? Quaternion.identity : new Quaternion(q.x / len, q.y / len, q.z / len, q.w / len);
		}

		/// <summary>
		/// The angles in degrees (0 to 360) that Euler turns back into this rotation: z, then x, then y.
		/// </summary>
		public Vector3 eulerAngles
		{
			get
			{
				double ex = System.Math.Asin(Mathf.Clamp(2f * (this.w * this.x - this.y * this.z), -1f, 1f));
				double ey = System.Math.Atan2(2f * (this.w * this.y + this.x * this.z), 1f - 2f * (this.x * this.x + this.y * this.y));
				double ez = System.Math.Atan2(2f * (this.w * this.z + this.x * this.y), 1f - 2f * (this.x * this.x + this.z * this.z));
				return new Vector3(Quaternion.degrees(ex), Quaternion.degrees(ey), Quaternion.degrees(ez));
			}
		}

		private static float degrees(double _radians)
		{
			double d = _radians * 180.0 / System.Math.PI;
			return (float)(d < 0.0 ? d + 360.0 : d);
		}

		public static Quaternion Inverse(Quaternion _rotation)
		{
			return new Quaternion(-_rotation.x, -_rotation.y, -_rotation.z, _rotation.w);
		}

		public static Quaternion operator *(Quaternion _a, Quaternion _b)
		{
			return new Quaternion(_a.w * _b.x + _a.x * _b.w + _a.y * _b.z - _a.z * _b.y, _a.w * _b.y + _a.y * _b.w + _a.z * _b.x - _a.x * _b.z, _a.w * _b.z + _a.z * _b.w + _a.x * _b.y - _a.y * _b.x, _a.w * _b.w - _a.x * _b.x - _a.y * _b.y - _a.z * _b.z);
		}

		public static Vector3 operator *(Quaternion _rotation, Vector3 _point)
		{
			// v + 2w(q x v) + 2q x (q x v), q being the vector part.
			Vector3 q = new Vector3(_rotation.x, _rotation.y, _rotation.z);
			Vector3 t = Vector3.Cross(q, _point) * 2f;
			return _point + t * _rotation.w + Vector3.Cross(q, t);
		}
	}
}
