/// <summary>
/// Per-user admin record. As a struct it is copied on every assignment.
/// </summary>
public struct AdminToolsClientInfo
{
	public string	SteamID;
	public int		PermissionLevel;					// The permission level of the user
	public System.DateTime	BannedUntil;				// If the user is banned, this is the time/date at which the ban is lifted.
}
