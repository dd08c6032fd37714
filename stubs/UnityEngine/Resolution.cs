// Stand-in for the engine: a screen mode, its size in pixels.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width;
		public int height;
	}
}
