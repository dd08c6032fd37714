// Stand-in for the engine: Matrix4x4, a transformation matrix; mRC is row R, column C.
namespace UnityEngine
{
	public struct Matrix4x4
	{
		public float m00, m01, m02, m03;
		public float m10, m11, m12, m13;
		public float m20, m21, m22, m23;
		public float m30, m31, m32, m33;

		// Scales, then rotates, then moves: the columns are the rotated, scaled axes and the position.
		public static Matrix4x4 TRS(Vector3 _pos, Quaternion _q, Vector3 _s)
		{
			Vector3 vx = _q * new Vector3(_s.x, 0f, 0f);
			Vector3 vy = _q * new Vector3(0f, _s.y, 0f);
			Vector3 vz = _q * new Vector3(0f, 0f, _s.z);
			Matrix4x4 result = default(Matrix4x4);
			result.m00 = vx.x;
			result.m10 = vx.y;
			result.m20 = vx.z;
			result.m01 = vy.x;
			result.m11 = vy.y;
			result.m21 = vy.z;
			result.m02 = vz.x;
			result.m12 = vz.y;
			result.m22 = vz.z;
			result.m03 = _pos.x;
			result.m13 = _pos.y;
			result.m23 = _pos.z;
			result.m33 = 1f;
			return result;
		}

		public Vector3 MultiplyVector(Vector3 _v)
		{
			return new Vector3(this.m00 * _v.x + this.m01 * _v.y + this.m02 * _v.z, this.m10 * _v.x + this.m11 * _v.y + this.m12 * _v.z, this.m20 * _v.x + this.m21 * _v.y + this.m22 * _v.z);
		}

		public static Matrix4x4 operator *(Matrix4x4 _a, Matrix4x4 _b)
		{
			Matrix4x4 r = default(Matrix4x4);
			r.m00 = _a.m00 * _b.m00 + _a.m01 * _b.m10 + _a.m02 * _b.m20 + _a.m03 * _b.m30;
			r.m01 = _a.m00 * _b.m01 + _a.m01 * _b.m11 + _a.m02 * _b.m21 + _a.m03 * _b.m31;
			r.m02 = _a.m00 * _b.m02 + _a.m01 * _b.m12 + _a.m02 * _b.m22 + _a.m03 * _b.m32;
			r.m03 = _a.m00 * _b.m03 + _a.m01 * _b.m13 + _a.m02 * _b.m23 + _a.m03 * _b.m33;
			r.m10 = _a.m10 * _b.m00 + _a.m11 * _b.m10 + _a.m12 * _b.m20 + _a.m13 * _b.m30;
			r.m11 = _a.m10 * _b.m01 + _a.m11 * _b.m11 + _a.m12 * _b.m21 + _a.m13 * _b.m31;
			r.m12 = _a.m10 * _b.m02 + _a.m11 * _b.m12 + _a.m12 * _b.m22 + _a.m13 * _b.m32;
			r.m13 = _a.m10 * _b.m03 + _a.m11 * _b.m13 + _a.m12 * _b.m23 + _a.m13 * _b.m33;
			r.m20 = _a.m20 * _b.m00 + _a.m21 * _b.m10 + _a.m22 * _b.m20 + _a.m23 * _b.m30;
			r.m21 = _a.m20 * _b.m01 + _a.m21 * _b.m11 + _a.m22 * _b.m21 + _a.m23 * _b.m31;
			r.m22 = _a.m20 * _b.m02 + _a.m21 * _b.m12 + _a.m22 * _b.m22 + _a.m23 * _b.m32;
			r.m23 = _a.m20 * _b.m03 + _a.m21 * _b.m13 + _a.m22 * _b.m23 + _a.m23 * _b.m33;
			r.m30 = _a.m30 * _b.m00 + _a.m31 * _b.m10 + _a.m32 * _b.m20 + _a.m33 * _b.m30;
			r.m31 = _a.m30 * _b.m01 + _a.m31 * _b.m11 + _a.m32 * _b.m21 + _a.m33 * _b.m31;
			r.m32 = _a.m30 * _b.m02 + _a.m31 * _b.m12 + _a.m32 * _b.m22 + _a.m33 * _b.m32;
			r.m33 = _a.m30 * _b.m03 + _a.m31 * _b.m13 + _a.m32 * _b.m23 + _a.m33 * _b.m33;
			return r;
		}
	}
}
