// Stand-in for ManagedSteam: Steam's lobbies (none exist without sign-in).
using ManagedSteam.CallbackStructures;
using ManagedSteam.SteamTypes;

namespace ManagedSteam
{
	/// <summary>
	/// Steam lobby calls and an event carrying LobbyCreated results.
	/// </summary>
	public interface IMatchmaking
	{
		event ResultEvent<LobbyCreated> LobbyCreatedResult;

		void CreateLobby(LobbyType _type, int _maxMembers);

		void LeaveLobby(SteamID _lobby);

		void JoinLobby(SteamID _lobby);

		bool SetLobbyData(SteamID _lobby, string _key, string _value);

		bool DeleteLobbyData(SteamID _lobby, string _key);

		void SetLobbyGameServer(SteamID _lobby, uint _ip, ushort _port, SteamID _server);
	}
}
