// Stand-in for the engine: what a physics ray hit.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public float distance;

		public Vector3 point;

		public Transform transform;
	}
}
