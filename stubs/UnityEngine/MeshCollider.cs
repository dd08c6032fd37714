// Stand-in for the engine: a collider shaped by a mesh, which it holds.
namespace UnityEngine
{
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}
}
