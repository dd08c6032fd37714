using ManagedSteam;

// Gives a player's id: the Steam id of the player signed in to Steam here; nobody is signed in without Steam.
public class Authenticator : SingletonMonoBehaviour<Authenticator>
{
	public string GetPlayerId(string _playerName)
	{
		if (Steam.Instance == null || Steam.Instance.User.GetPersonaName() != _playerName)
		{
			return string.Empty;
		}
		return Steam.Instance.User.GetSteamID().AsUInt64.ToString();
	}
}
