/// <summary>
/// Building without enemies: one round without limits, flying allowed. It is the mode for worlds
/// that have no map_info.xml, such as those made in the Create World window.
/// </summary>
public class GameModeCreative : GameMode
{
	public override int GetID()
	{
		return (int)EnumGameMode.Creative;
	}

	public override string GetName()
	{
		return "gmCreative";
	}

	public override object[,] GetSupportedGamePrefsInfo()
	{
		// ResetGamePrefs reads each row as pref, value type and default, so the third entry must
		// be boxed as the type the second names; it is cast to int, bool or string there.
		return new object[,] {
			{ EnumGamePrefs.GameDifficulty, GOValueType.Int, 0 },
			{ EnumGamePrefs.DayNightLength, GOValueType.Int, 60 },
			{ EnumGamePrefs.EnemySpawning, GOValueType.Bool, false },
			{ EnumGamePrefs.BuildCreate, GOValueType.Bool, true },
			{ EnumGamePrefs.BlockDurabilityModifier, GOValueType.Int, 100 },
			{ EnumGamePrefs.FriendlyFire, GOValueType.Bool, false },
			{ EnumGamePrefs.ShowFriendPlayerOnMap, GOValueType.Bool, true },
			{ EnumGamePrefs.ServerIsPublic, GOValueType.Bool, false },
			{ EnumGamePrefs.ServerPassword, GOValueType.String, string.Empty },
			{ EnumGamePrefs.ServerPort, GOValueType.Int, BlockConstants.DefaultServerPort },
			{ EnumGamePrefs.DisableNAT, GOValueType.Bool, false },
			{ EnumGamePrefs.ServerMaxPlayerCount, GOValueType.Int, 8 }
		};
	}

	public override int GetRoundCount()
	{
		return 1;
	}

	public override void Init()
	{
		// The pref is kept as a whole percent and the stat as a factor, so the default 100 becomes
		// 1.0 and 50 would become 0.5.
		GameStats.Set(EnumGameStats.BlockDurabilityModifier, GamePrefs.GetInt(EnumGamePrefs.BlockDurabilityModifier) / 100f);
		// Copies the pref rather than fixing false, so a changed EnemySpawning pref still takes
		// effect.
		GameStats.Set(EnumGameStats.IsSpawnEnemies, GamePrefs.GetBool(EnumGamePrefs.EnemySpawning));
		GameStats.Set(EnumGameStats.IsFlyingEnabled, true);
		GameStats.Set(EnumGameStats.IsResetMapOnRestart, false);
	}

	public override void StartRound(int _idx)
	{
		// The index is not used, so every round sets the state to Running alike.
		GameStats.Set(EnumGameStats.GameState, (int)EnumGameState.Running);
	}

	/// <summary>
	/// No stat is changed when a round ends.
	/// </summary>
	public override void EndRound(int _idx)
	{
	}
}
