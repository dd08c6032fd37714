// Stand-in for the engine: a mesh asset; it holds the vertices and triangles set on it.
namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] vertices;
		public int[] triangles;
	}
}
