// Stand-in for the engine: the physics queries; no collider is in the scene, so nothing is hit.
namespace UnityEngine
{
	public static class Physics
	{
		public static Collider[] OverlapSphere(Vector3 _position, float _radius, int _layerMask)
		{
			return new Collider[0];
		}
	}
}
