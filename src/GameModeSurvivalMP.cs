/// <summary>
/// Survival with other players: one round, whose time, day and kill limits come from the
/// MatchLength (minutes), DayCount and FragLimit prefs; 0 means no limit.
/// </summary>
public class GameModeSurvivalMP : GameMode
{
	public override int GetID()
	{
		return (int)EnumGameMode.SurvivalMP;
	}

	public override string GetName()
	{
		return "gmSurvivalMP";
	}

	public override int GetRoundCount()
	{
		return 1;
	}

	public override void Init()
	{
		GameStats.Set(EnumGameStats.AirDropFrequency, GamePrefs.GetInt(EnumGamePrefs.AirDropFrequency));
		GameStats.Set(EnumGameStats.BlockDurabilityModifier, (float)GamePrefs.GetInt(EnumGamePrefs.BlockDurabilityModifier) / 100f);
		GameStats.Set(EnumGameStats.EnemyDifficulty, GamePrefs.GetInt(EnumGamePrefs.EnemyDifficulty));
		GameStats.Set(EnumGameStats.EnemySenseMemory, GamePrefs.GetInt(EnumGamePrefs.EnemySenseMemory));
		GameStats.Set(EnumGameStats.IsSpawnEnemies, GamePrefs.GetBool(EnumGamePrefs.EnemySpawning));
		GameStats.Set(EnumGameStats.PlayerDamageGiven, GamePrefs.GetInt(EnumGamePrefs.PlayerDamageGiven));
		GameStats.Set(EnumGameStats.ZombieHordeMeter, true);
		GameStats.Set(EnumGameStats.IsFlyingEnabled, false);
		GameStats.Set(EnumGameStats.IsResetMapOnRestart, false);
	}

	/// <summary>
	/// The time limit counts seconds.
	/// </summary>
	public override void StartRound(int _idx)
	{
		int minutes = GamePrefs.GetInt(EnumGamePrefs.MatchLength);
		GameStats.Set(EnumGameStats.TimeLimitActive, minutes > 0);
		GameStats.Set(EnumGameStats.TimeLimitThisRound, minutes * 60);
		GameStats.Set(EnumGameStats.DayLimitActive, GamePrefs.GetInt(EnumGamePrefs.DayCount) > 0);
		GameStats.Set(EnumGameStats.DayLimitThisRound, GamePrefs.GetInt(EnumGamePrefs.DayCount));
		GameStats.Set(EnumGameStats.FragLimitActive, GamePrefs.GetInt(EnumGamePrefs.FragLimit) > 0);
		GameStats.Set(EnumGameStats.FragLimitThisRound, GamePrefs.GetInt(EnumGamePrefs.FragLimit));
		GameStats.Set(EnumGameStats.GameState, (int)EnumGameState.Running);
	}

	/// <summary>
	/// The world and the players carry on into the next round.
	/// </summary>
	public override void EndRound(int _idx)
	{
	}
}
