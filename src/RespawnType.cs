/// <summary>
/// Byte-sized reasons a player respawns, from a new game to joining multiplayer.
/// </summary>
public enum RespawnType : byte
{
    NewGame,
    LoadedGame,
    KilledByShot,
    KilledByMonster,
    RepositionPlayer,
    FallenDown,
    ChangedTeam,
    Teleport,
    EnterMultiplayer,
    JoinMultiplayer
}
