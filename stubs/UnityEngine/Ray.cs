// Stand-in for the engine: Ray, a start point and a unit direction.
namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 _origin, Vector3 _direction)
		{
			this.origin = _origin;
			this.direction = _direction.normalized;
		}
	}
}
