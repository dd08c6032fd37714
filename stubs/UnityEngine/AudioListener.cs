// Stand-in for the engine: the ears of the scene; the volume is kept, nothing is heard.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
