using ManagedSteam;

// Signs the player in as the game starts and gives a player's id: the Steam id of the player signed in to Steam here; nobody is signed in without Steam.
public class Authenticator : SingletonMonoBehaviour<Authenticator>
{
	/// <summary>
	/// Signs in the player signed in to Steam here, as the game starts; the callback gets the
	/// player's name, whether that worked and a message for the player.
	/// </summary>
	public void LoginUserOnStartup(PlayerLoginRequest.DelegatePlayerLogin _callback)
	{
		if (Steam.Instance == null)
		{
			Log.Warning("Sign-in failed: Steam is not running or no user is signed in to it");
			_callback(GamePrefs.GetString(EnumGamePrefs.PlayerName), false, "Not signed in: start Steam and sign in to it, then try again.");
			return;
		}
		string name = Steam.Instance.User.GetPersonaName();
		GamePrefs.Set(EnumGamePrefs.PlayerName, name);
		GamePrefs.Set(EnumGamePrefs.PlayerId, this.GetPlayerId(name));
		_callback(name, true, string.Empty);
	}

	public string GetPlayerId(string _playerName)
	{
		if (Steam.Instance == null || Steam.Instance.User.GetPersonaName() != _playerName)
		{
			return string.Empty;
		}
		return Steam.Instance.User.GetSteamID().AsUInt64.ToString();
	}
}
