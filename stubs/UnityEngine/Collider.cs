// Stand-in for the engine: a physics shape on a game object; it holds what is set.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}
}
