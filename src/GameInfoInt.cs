/// <summary>
/// Keys for integer game info, numbered 0 to 13 starting from Port.
/// </summary>
public enum GameInfoInt
{
	Port,
	CurrentPlayers,
	MaxPlayers,
	GameDifficulty,
	DayNightLength,
	ZombiesRun,
	DayCount,
	Ping,
	DropOnDeath,
	DropOnQuit,
	PlayerDamageGiven,
	PlayerDamageRecieved,
	EnemySenseMemory,
	EnemySpawnMode
}
