// Stand-in for the engine: a font asset, a blank placeholder.
namespace UnityEngine
{
	public class Font : Object
	{
	}
}
