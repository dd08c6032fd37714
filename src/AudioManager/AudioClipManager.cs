using AudioManager.Details;

namespace AudioManager
{
	/// <summary>
	/// Finds the sound bundles of sounds.xml by name.
	/// </summary>
	public class AudioClipManager
	{
		public static AudioClipManager Instance = new AudioClipManager();

		public SoundBundle InternalGetSoundBundle(string _name)
		{
			SoundBundle bundle;
			AudioManagerConfig.Bundles.TryGetValue(_name, out bundle);
			return bundle;
		}
	}
}
