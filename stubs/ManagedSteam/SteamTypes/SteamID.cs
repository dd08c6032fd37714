// Stand-in for ManagedSteam: a Steam id; 0 is the invalid one.
namespace ManagedSteam.SteamTypes
{
	public struct SteamID
	{
		public static readonly SteamID Invalid = new SteamID(0);
		private ulong value;

		public SteamID(ulong _value)
		{
			this.value = _value;
		}

		public ulong AsUInt64
		{
			get { return this.value; }
		}
	}
}
