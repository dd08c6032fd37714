/// <summary>
/// Survival with other players: one round, whose time, day and kill limits come from the
/// MatchLength (minutes), DayCount and FragLimit prefs; 0 means no limit.
/// </summary>
public class GameModeSurvivalMP : GameMode
{
	/// <summary>
	/// The id is this mode's EnumGameMode value as an int.
	/// </summary>
	public override int GetID()
	{
		return (int)EnumGameMode.SurvivalMP;
	}

	public override string GetName()
	{
		return "gmSurvivalMP";
	}

	/// <summary>
	/// Each row holds a pref, the value type it takes and the value this mode offers for it. The
	/// three limit rows start at 0, which StartRound reads as no limit. A new array is built on
	/// every call, so a caller that changes it does not alter later results.
	/// </summary>
	public override object[,] GetSupportedGamePrefsInfo()
	{
		return new object[,] {
			{ EnumGamePrefs.GameDifficulty, GOValueType.Int, 2 },
			{ EnumGamePrefs.DayNightLength, GOValueType.Int, 40 },
			{ EnumGamePrefs.NightPercentage, GOValueType.Int, 35 },
			{ EnumGamePrefs.MatchLength, GOValueType.Int, 0 },
			{ EnumGamePrefs.DayCount, GOValueType.Int, 0 },
			{ EnumGamePrefs.FragLimit, GOValueType.Int, 0 },
			{ EnumGamePrefs.FriendlyFire, GOValueType.Bool, false },
			{ EnumGamePrefs.EnemySpawning, GOValueType.Bool, true },
			{ EnumGamePrefs.EnemySpawnMode, GOValueType.Int, 3 },
			{ EnumGamePrefs.EnemyDifficulty, GOValueType.Int, 0 },
			{ EnumGamePrefs.EnemySenseMemory, GOValueType.Int, 60 },
			{ EnumGamePrefs.ZombiesRun, GOValueType.Int, 0 },
			{ EnumGamePrefs.PlayerDamageGiven, GOValueType.Int, 2 },
			{ EnumGamePrefs.PlayerDamageRecieved, GOValueType.Int, 2 },
			{ EnumGamePrefs.DropOnDeath, GOValueType.Int, 0 },
			{ EnumGamePrefs.DropOnQuit, GOValueType.Int, 0 },
			{ EnumGamePrefs.CraftTimer, GOValueType.Int, 1 },
			{ EnumGamePrefs.LootTimer, GOValueType.Int, 1 },
			{ EnumGamePrefs.LootAbundance, GOValueType.Int, 100 },
			{ EnumGamePrefs.LootRespawnDays, GOValueType.Int, 7 },
			{ EnumGamePrefs.AirDropFrequency, GOValueType.Int, 24 },
			{ EnumGamePrefs.BlockDurabilityModifier, GOValueType.Int, 100 },
			{ EnumGamePrefs.BuildCreate, GOValueType.Bool, false },
			{ EnumGamePrefs.RebuildMap, GOValueType.Bool, false },
			{ EnumGamePrefs.ZombiePlayers, GOValueType.Bool, false },
			{ EnumGamePrefs.ShowFriendPlayerOnMap, GOValueType.Bool, true },
			{ EnumGamePrefs.LandClaimSize, GOValueType.Int, 7 },
			{ EnumGamePrefs.LandClaimDeadZone, GOValueType.Int, 30 },
			{ EnumGamePrefs.LandClaimExpiryTime, GOValueType.Int, 3 },
			{ EnumGamePrefs.LandClaimDecayMode, GOValueType.Int, 0 },
			{ EnumGamePrefs.LandClaimOnlineDurabilityModifier, GOValueType.Int, 4 },
			{ EnumGamePrefs.LandClaimOfflineDurabilityModifier, GOValueType.Int, 4 },
			{ EnumGamePrefs.ServerIsPublic, GOValueType.Bool, false },
			{ EnumGamePrefs.ServerPassword, GOValueType.String, string.Empty },
			{ EnumGamePrefs.ServerPort, GOValueType.Int, BlockConstants.DefaultServerPort },
			{ EnumGamePrefs.DisableNAT, GOValueType.Bool, false },
			{ EnumGamePrefs.ServerMaxPlayerCount, GOValueType.Int, 8 }
		};
	}

	/// <summary>
	/// A single round: the limits StartRound sets hold for the whole match.
	/// </summary>
	public override int GetRoundCount()
	{
		return 1;
	}

	/// <summary>
	/// Copies the prefs that shape play into GameStats. BlockDurabilityModifier becomes a factor: a
	/// pref of 150 gives 1.5f, and the default 100 gives 1f. The horde meter, flying and map reset
	/// are set the same way whatever the prefs hold.
	/// </summary>
	public override void Init()
	{
		GameStats.Set(EnumGameStats.AirDropFrequency, GamePrefs.GetInt(EnumGamePrefs.AirDropFrequency));
		GameStats.Set(EnumGameStats.BlockDurabilityModifier, GamePrefs.GetInt(EnumGamePrefs.BlockDurabilityModifier) / 100f);
		GameStats.Set(EnumGameStats.EnemyDifficulty, GamePrefs.GetInt(EnumGamePrefs.EnemyDifficulty));
		GameStats.Set(EnumGameStats.EnemySenseMemory, GamePrefs.GetInt(EnumGamePrefs.EnemySenseMemory));
		GameStats.Set(EnumGameStats.IsSpawnEnemies, GamePrefs.GetBool(EnumGamePrefs.EnemySpawning));
		GameStats.Set(EnumGameStats.LootTimer, GamePrefs.GetInt(EnumGamePrefs.LootTimer));
		GameStats.Set(EnumGameStats.PlayerDamageGiven, GamePrefs.GetInt(EnumGamePrefs.PlayerDamageGiven));
		GameStats.Set(EnumGameStats.ZombieHordeMeter, true);
		GameStats.Set(EnumGameStats.IsFlyingEnabled, false);
		GameStats.Set(EnumGameStats.IsResetMapOnRestart, false);
	}

	/// <summary>
	/// The time limit counts seconds, the day limit from the day the round starts on.
	/// </summary>
	public override void StartRound(int _idx)
	{
		// MatchLength is in minutes and is stored as seconds: 30 gives a limit of 1800 with
		// TimeLimitActive true, while 0 gives 0 with the limit off.
		int minutes = GamePrefs.GetInt(EnumGamePrefs.MatchLength);
		GameStats.Set(EnumGameStats.TimeLimitActive, minutes > 0);
		GameStats.Set(EnumGameStats.TimeLimitThisRound, minutes * 60);
		GameStats.Set(EnumGameStats.DayLimitActive, GamePrefs.GetInt(EnumGamePrefs.DayCount) > 0);
		// The round's last day is the current world day minus one plus DayCount: starting on day 5
		// with DayCount 3 gives 7, so days 5, 6 and 7 count. With DayCount 0 this is the day
		// before the start, but DayLimitActive is false then.
		GameStats.Set(EnumGameStats.DayLimitThisRound, StaticDirectories.GetWorldDay(SingletonMonoBehaviour<ConnectionManager>.Instance.gameManager.World.gameTime) - 1 + GamePrefs.GetInt(EnumGamePrefs.DayCount));
		// FragLimit gives both the flag and the count; 0 turns the kill limit off.
		GameStats.Set(EnumGameStats.FragLimitActive, GamePrefs.GetInt(EnumGamePrefs.FragLimit) > 0);
		GameStats.Set(EnumGameStats.FragLimitThisRound, GamePrefs.GetInt(EnumGamePrefs.FragLimit));
		// GameState is set after every limit, so the round runs with its limits already in place.
		GameStats.Set(EnumGameStats.GameState, (int)EnumGameState.Running);
	}

	/// <summary>
	/// The world and the players carry on into the next round; their kills count from its start.
	/// </summary>
	public override void EndRound(int _idx)
	{
		// Each player the world lists gets KilledPlayers 0; nothing else about the players or the
		// world is touched here.
		foreach (EntityPlayer player in SingletonMonoBehaviour<ConnectionManager>.Instance.gameManager.World.GetPlayers())
		{
			player.KilledPlayers = 0;
		}
	}
}
