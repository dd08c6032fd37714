// Stand-in for the engine: MeshFilter, the part of an object that holds its mesh.
namespace UnityEngine
{
	public class MeshFilter : Component
	{
	}
}
