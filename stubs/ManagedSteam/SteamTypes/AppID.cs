// Stand-in for ManagedSteam: a Steam application id.
namespace ManagedSteam.SteamTypes
{
	public struct AppID
	{
		private uint value;

		public AppID(uint _value)
		{
			this.value = _value;
		}
	}
}
