// Stand-in for the engine: a mesh and its placing, to be merged into another mesh.
namespace UnityEngine
{
	public struct CombineInstance
	{
		public Mesh mesh;

		public Matrix4x4 transform;
	}
}
