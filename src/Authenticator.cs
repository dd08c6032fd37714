using ManagedSteam;

// Signs the player in as the game starts and gives a player's id: the Steam id of the player signed in to Steam here (nobody is signed in without Steam), or the id a player logged in with.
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

	/// <summary>
	/// The id the player of that name logged in with: the Steam id of the player signed in here,
	/// this machine's own player's PlayerId pref, a client's the id it logged in to this server with;
	/// empty for nobody.
	/// </summary>
	public string GetPlayerId(string _playerName)
	{
		if (Steam.Instance != null && Steam.Instance.User.GetPersonaName() == _playerName)
		{
			return Steam.Instance.User.GetSteamID().AsUInt64.ToString();
		}
		GameManager gm = SingletonMonoBehaviour<ConnectionManager>.Instance.gameManager;
		if (gm == null || gm.World == null)
		{
			return string.Empty;
		}
		EntityPlayer local = gm.World.GetLocalPlayer();
		if (local != null && local.EntityName == _playerName)
		{
			return GamePrefs.GetString(EnumGamePrefs.PlayerId);
		}
		string id;
		return (_playerName != null && gm.playerIdsByName.TryGetValue(_playerName, out id)) ? id : string.Empty;
	}
}
