// Stand-in for the engine: what draws an object; it keeps whether it is on and draws nothing.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;

		public Material[] materials = new Material[] { new Material() };

		public Material material
		{
			get { return this.materials[0]; }
		}

		public Material sharedMaterial
		{
			get { return this.materials[0]; }
			set { this.materials[0] = value; }
		}

		// Nothing is drawn, so no renderer is seen.
		public bool isVisible
		{
			get { return false; }
		}
	}
}
