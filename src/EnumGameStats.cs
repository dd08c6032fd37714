/// <summary>
/// The game's running stats that the server sets and sends to every client.
/// </summary>
public enum EnumGameStats
{
	AirDropFrequency,
	BlockDurabilityModifier,
	CurrentRoundIx,
	DayLimitActive,
	DayLimitThisRound,
	EnemyCount,
	EnemyDifficulty,
	EnemySenseMemory,
	FragLimitActive,
	FragLimitThisRound,
	GameModeId,
	GameState,
	IsFlyingEnabled,
	IsResetMapOnRestart,
	IsSpawnEnemies,
	IsTeleportEnabled,
	IsVersionCheckDone,
	LoadScene,
	LootTimer,
	PlayerDamageGiven,
	ShowWindow,
	ShowZombieCounter,
	TimeLimitActive,
	TimeLimitThisRound,
	TimeOfDayIncPerSec,
	ZombieHordeMeter
}
