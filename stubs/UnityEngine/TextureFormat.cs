// Stand-in for the engine: the pixel formats of a texture.
namespace UnityEngine
{
	public enum TextureFormat
	{
		ARGB32 = 5
	}
}
