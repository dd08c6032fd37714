using System.Collections.Generic;

/// <summary>
/// What AdminTools works out from its lists.
/// </summary>
public static class AdminToolsStuff
{
	/// <summary>
	/// The commands whose permission level is equal to or above the player's; a player in none of
	/// the lists has the lowest level, 1000.
	/// </summary>
	public static string[] GetAllowedCommandsList(AdminTools _adminTools, string _steamID)
	{
		AdminToolsClientInfo info = _adminTools.GetClientCommandInfo(_steamID);
		int permissionLevel = info.SteamID == null ? 1000 : info.PermissionLevel;
		List<string> commands = new List<string>();
		foreach (AdminToolsCommandPermissions permission in _adminTools.commandPermissions)
		{
			if (permission.PermissionLevel >= permissionLevel)
			{
				commands.Add(permission.Command);
			}
		}
		return commands.ToArray();
	}
}
