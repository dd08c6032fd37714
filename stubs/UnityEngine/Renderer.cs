// Stand-in for the engine: what draws an object; it keeps whether it is on and draws nothing.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;

		public Material[] materials = new Material[] { new Material() };
	}
}
