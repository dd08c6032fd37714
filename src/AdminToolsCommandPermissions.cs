/// <summary>
/// Pairs one command name with its permission level, as a value type.
/// </summary>
public struct AdminToolsCommandPermissions
{
	public string		Command;						// The command to which this permission is granted.
	public int			PermissionLevel;				// The permission level of the command.
}
