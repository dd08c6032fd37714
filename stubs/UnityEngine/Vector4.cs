// Stand-in for the engine: Vector4, four floats (clip regions and the like).
namespace UnityEngine
{
	public struct Vector4
	{
		public float x;
		public float y;
		public float z;
		public float w;
	}
}
