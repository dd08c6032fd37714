namespace AudioManager.Details
{
	/// <summary>
	/// How a sound or master may be played: how far away it is heard and how soon it may play again.
	/// </summary>
	public class SoundMix
	{
		public float MaxDistance = float.MaxValue;

		public double MinDelay;
	}
}
