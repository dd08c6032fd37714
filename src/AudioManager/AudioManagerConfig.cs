using System.Collections.Generic;
using AudioManager.Details;

namespace AudioManager
{
	/// <summary>
	/// The sounds of sounds.xml: each sound's name and the clips it plays, its bundle and the masters they play under.
	/// </summary>
	public class AudioManagerConfig
	{
		public static Dictionary<string, List<string>> Sounds = new Dictionary<string, List<string>>();

		public static Dictionary<string, SoundBundle> Bundles = new Dictionary<string, SoundBundle>();

		private static Dictionary<string, SoundBundle> masters = new Dictionary<string, SoundBundle>();

		public static void Cleanup()
		{
			AudioManagerConfig.Sounds.Clear();
			AudioManagerConfig.Bundles.Clear();
			AudioManagerConfig.masters.Clear();
		}

		/// <summary>
		/// The master of the name; one not met before is made, with no limits.
		/// </summary>
		public static SoundBundle GetMaster(string _name)
		{
			SoundBundle master;
			if (!AudioManagerConfig.masters.TryGetValue(_name, out master))
			{
				master = new SoundBundle(AudioManagerConfig.masters.Count, _name, null, new SoundMix());
				AudioManagerConfig.masters[_name] = master;
			}
			return master;
		}
	}
}
