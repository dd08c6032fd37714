// Stand-in for ManagedSteam: the result of creating a lobby.
using ManagedSteam.SteamTypes;

namespace ManagedSteam.CallbackStructures
{
	public struct LobbyCreated
	{
		public Result Result;
		public SteamID SteamIDLobby;
	}
}
