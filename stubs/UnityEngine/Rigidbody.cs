// Stand-in for the engine: a physics body; it holds what is set.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
	}
}
