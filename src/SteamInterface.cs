using ManagedSteam.SteamTypes;

// The scene's link to Steam: the lobby this client joined, if any.
public class SteamInterface : SingletonMonoBehaviour<SteamInterface>
{
	public SteamID remoteLobbyID;

	/// <summary>
	/// Asks the Steam client to sign the player in; without a Steam client nobody is signed in.
	/// </summary>
	public void Login()
	{
		if (ManagedSteam.Steam.Instance == null)
		{
			Log.Warning("Steam is not running, nobody can be signed in");
		}
	}
}
