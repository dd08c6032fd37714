// Stand-in for the engine: the physics queries; no collider is in the scene, so nothing is hit.
namespace UnityEngine
{
	public static class Physics
	{
		public static float minPenetrationForPenalty;

		public static void IgnoreLayerCollision(int _layer1, int _layer2)
		{
		}

		public static bool Raycast(Ray _ray, out RaycastHit _hitInfo, float _distance, int _layerMask)
		{
			_hitInfo = default(RaycastHit);
			return false;
		}

		public static Collider[] OverlapSphere(Vector3 _position, float _radius, int _layerMask)
		{
			return new Collider[0];
		}
	}
}
