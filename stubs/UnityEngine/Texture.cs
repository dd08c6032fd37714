// Stand-in for the engine: the base of image assets.
namespace UnityEngine
{
	public class Texture : Object
	{
		public FilterMode filterMode;
	}
}
