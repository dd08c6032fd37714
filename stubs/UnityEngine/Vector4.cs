// Stand-in for the engine: Vector4, four floats (clip regions and the like).
namespace UnityEngine
{
	public struct Vector4
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public static implicit operator Vector4(Vector3 _v)
		{
			Vector4 v = new Vector4();
			v.x = _v.x;
			v.y = _v.y;
			v.z = _v.z;
			return v;
		}
	}
}
