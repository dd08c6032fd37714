// Stand-in for the engine: Vector3, a point or direction in space.
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

		public Vector3(float _x, float _y, float _z)
		{
			this.x = _x;
			this.y = _y;
			this.z = _z;
		}

		public Vector3(float _x, float _y)
		{
			this.x = _x;
			this.y = _y;
			this.z = 0f;
		}

		public float this[int _index]
		{
			// Any index other than 0 or 1 reads or writes z here, while Unity throws for an index
			// outside 0 to 2.
			get { return _index == 0 ? this.x : (_index == 1 ? this.y : this.z); }
			set
			{
				if (_index == 0)
				{
					this.x = value;
				}
				else if (_index == 1)
				{
					this.y = value;
				}
				else
				{
					this.z = value;
				}
			}
		}

		public float magnitude { get { return (float)Math.Sqrt(this.x * this.x + this.y * this.y + this.z * this.z); } }
		public float sqrMagnitude { get { return this.x * this.x + this.y * this.y + this.z * this.z; } }

		public Vector3 normalized
		{
			get
			{
				float num = this.magnitude;
				return num > 1E-05f ? this / num : Vector3.zero;
			}
		}

		public void Normalize()
		{
			this = this.normalized;
		}

		public static float Dot(Vector3 _lhs, Vector3 _rhs)
		{
			return _lhs.x * _rhs.x + _lhs.y * _rhs.y + _lhs.z * _rhs.z;
		}

		public static Vector3 Cross(Vector3 _lhs, Vector3 _rhs)
		{
			return new Vector3(_lhs.y * _rhs.z - _lhs.z * _rhs.y, _lhs.z * _rhs.x - _lhs.x * _rhs.z, _lhs.x * _rhs.y - _lhs.y * _rhs.x);
		}

		public static Vector3 Lerp(Vector3 _a, Vector3 _b, float _t)
		{
			_t = Mathf.Clamp01(_t);
			return new Vector3(_a.x + (_b.x - _a.x) * _t, _a.y + (_b.y - _a.y) * _t, _a.z + (_b.z - _a.z) * _t);
		}

		public static Vector3 operator +(Vector3 _a, Vector3 _b) { return new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z); }
		public static Vector3 operator -(Vector3 _a, Vector3 _b) { return new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z); }
		public static Vector3 operator *(Vector3 _a, float _d) { return new Vector3(_a.x * _d, _a.y * _d, _a.z * _d); }
		public static Vector3 operator *(float _d, Vector3 _a) { return new Vector3(_a.x * _d, _a.y * _d, _a.z * _d); }
		public static Vector3 operator /(Vector3 _a, float _d) { return new Vector3(_a.x / _d, _a.y / _d, _a.z / _d); }

		// Equal when nearer than 1e-5 to each other, as the engine compares them.
		public static bool operator ==(Vector3 _lhs, Vector3 _rhs) { return (_lhs - _rhs).sqrMagnitude < 9.99999944E-11f; }
		public static bool operator !=(Vector3 _lhs, Vector3 _rhs) { return !(_lhs == _rhs); }

		public override bool Equals(object _other)
		{
			if (!(_other is Vector3))
			{
				return false;
			}
			Vector3 vector = (Vector3)_other;
			return this.x.Equals(vector.x) && this.y.Equals(vector.y) && this.z.Equals(vector.z);
		}

		public override int GetHashCode()
		{
			return this.x.GetHashCode() ^ this.y.GetHashCode() << 2 ^ this.z.GetHashCode() >> 2;
		}

		public override string ToString()
		{
			return string.Format("({0:F1}, {1:F1}, {2:F1})", this.x, this.y, this.z);
		}
	}
}
