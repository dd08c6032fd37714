// Stand-in for the engine: what a character controller ran into.
namespace UnityEngine
{
	public class ControllerColliderHit
	{
		public Collider collider;

		public Vector3 point;

		public Vector3 normal;
	}
}
