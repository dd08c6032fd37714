// Stand-in for ManagedSteam: results and modes of Steam calls.
namespace ManagedSteam.SteamTypes
{
	public enum Result
	{
		OK = 1
	}

	public enum ServerMode
	{
		Authentication = 2,
		AuthenticationAndSecure = 3
	}

	public enum LobbyType
	{
		Private = 0,
		Public = 2
	}
}
