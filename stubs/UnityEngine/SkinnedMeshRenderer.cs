// Stand-in for the engine: SkinnedMeshRenderer, the renderer of a mesh bent by bones; a new one holds an empty mesh.
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh = new Mesh();

		public Transform[] bones = new Transform[0];
	}
}
