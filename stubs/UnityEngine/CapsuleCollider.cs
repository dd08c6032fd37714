// Stand-in for the engine: a capsule-shaped collider; it holds its shape.
namespace UnityEngine
{
	public class CapsuleCollider : Collider
	{
		public float radius;

		public float height;

		public Vector3 center;

		public int direction;
	}
}
