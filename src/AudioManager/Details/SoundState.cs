using System;

namespace AudioManager.Details
{
	/// <summary>
	/// A view's state of one sound (or master): when it last played, so its mix's MinDelay can hold the next one back.
	/// </summary>
	public class SoundState : IDisposable
	{
		public SoundBundle SoundBundle;

		public SoundMix Mix;

		public double Time = double.NegativeInfinity;

		public SoundState(SoundBundle _soundBundle, bool _bClient) : this(_soundBundle.GetSoundMix(), _bClient)
		{
			this.SoundBundle = _soundBundle;
		}

		protected SoundState(SoundMix _mix, bool _bClient)
		{
			this.Mix = _mix;
		}

		public bool CanPlayNewSound(double _time)
		{
			return !(this.Mix.MinDelay > 0.0 && _time - this.Time < this.Mix.MinDelay);
		}

		public void Dispose()
		{
		}
	}
}
