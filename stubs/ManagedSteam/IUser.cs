// Stand-in for ManagedSteam: the signed-in Steam user.
using ManagedSteam.SteamTypes;

namespace ManagedSteam
{
	public interface IUser
	{
		SteamID GetSteamID();

		string GetPersonaName();

		void AdvertiseGame(SteamID _server, uint _ip, ushort _port);
	}
}
