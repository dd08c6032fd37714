using ManagedSteam.SteamTypes;

// The scene's link to Steam: the lobby this client joined, if any.
public class SteamInterface : SingletonMonoBehaviour<SteamInterface>
{
	public SteamID remoteLobbyID;
}
