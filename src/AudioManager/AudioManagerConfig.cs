using System.Collections.Generic;

namespace AudioManager
{
	/// <summary>
	/// The sounds of sounds.xml: each sound's name and the clips it plays.
	/// </summary>
	public class AudioManagerConfig
	{
		public static Dictionary<string, List<string>> Sounds = new Dictionary<string, List<string>>();

		public static void Cleanup()
		{
			AudioManagerConfig.Sounds.Clear();
		}
	}
}
