/// <summary>
/// Game message kinds: PlaintextLocal is 0, and event messages follow from 1.
/// </summary>
public enum EnumGameMessages
{
	PlaintextLocal,

	EntityWasKilled,
	JoinedGame,
	LeftGame,
	ChangedTeam
}
