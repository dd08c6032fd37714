// Stand-in for the engine: a sphere-shaped collider; it holds its shape.
namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		public float radius;

		public Vector3 center;
	}
}
