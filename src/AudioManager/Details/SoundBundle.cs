namespace AudioManager.Details
{
	/// <summary>
	/// A sound of sounds.xml with its id, the master it plays under and its mix; a master is a bundle too.
	/// </summary>
	public class SoundBundle
	{
		public int ID;

		public string Name;

		public SoundBundle Master;

		private SoundMix mix;

		public SoundBundle(int _id, string _name, SoundBundle _master, SoundMix _mix)
		{
			this.ID = _id;
			this.Name = _name;
			this.Master = _master;
			this.mix = _mix;
		}

		public SoundMix GetSoundMix()
		{
			return this.mix;
		}
	}
}
