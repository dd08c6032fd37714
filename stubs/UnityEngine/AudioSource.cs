// Stand-in for the engine: a sound source; it keeps its clip and settings, and whether a loop plays, but no device plays it.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public float volume = 1f;

		public bool loop;

		public bool isPlaying;

		/// <summary>
		/// A loop plays until it is stopped; with no device a clip played once is over at once.
		/// </summary>
		public void Play()
		{
			this.isPlaying = this.loop;
		}

		public void Stop()
		{
			this.isPlaying = false;
		}
	}
}
