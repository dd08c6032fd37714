// Stand-in for the engine: a physics body; it holds what is set.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		public Vector3 velocity;

		// A body of mass 1: an impulse adds to its velocity, a force over a physics step.
		public void AddForceAtPosition(Vector3 _force, Vector3 _position, ForceMode _mode)
		{
			this.velocity += (_mode == ForceMode.Impulse || _mode == ForceMode.VelocityChange) ? _force : _force * Time.fixedDeltaTime;
		}
	}
}
