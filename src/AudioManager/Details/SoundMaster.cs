namespace AudioManager.Details
{
	/// <summary>
	/// A view's state of a master, which the sounds under it share.
	/// </summary>
	public class SoundMaster : SoundState
	{
		public string Name;

		public SoundMaster(string _name, SoundMix _mix, bool _bClient) : base(_mix, _bClient)
		{
			this.Name = _name;
		}
	}
}
