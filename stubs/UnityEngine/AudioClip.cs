// Stand-in for the engine: a sound asset, a blank placeholder.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}
}
