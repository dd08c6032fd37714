// Stand-in for the engine: an image asset, a blank placeholder.
namespace UnityEngine
{
	public class Texture2D : Object
	{
	}
}
