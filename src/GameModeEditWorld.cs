/// <summary>
/// Editing a world made in the Create World window: no enemies, flying allowed, one round without
/// limits.
/// </summary>
public class GameModeEditWorld : GameMode
{
	public override int GetID()
	{
		return (int)EnumGameMode.EditWorld;
	}

	public override string GetName()
	{
		return "gmEditWorld";
	}

	public override object[,] GetSupportedGamePrefsInfo()
	{
		return new object[,] {
			{ EnumGamePrefs.DayNightLength, GOValueType.Int, 60 },
			{ EnumGamePrefs.ServerPort, GOValueType.Int, BlockConstants.DefaultServerPort }
		};
	}

	public override int GetRoundCount()
	{
		return 1;
	}

	public override void Init()
	{
		GameStats.Set(EnumGameStats.IsSpawnEnemies, false);
		GameStats.Set(EnumGameStats.IsFlyingEnabled, true);
		GameStats.Set(EnumGameStats.IsResetMapOnRestart, false);
	}

	public override void StartRound(int _idx)
	{
		GameStats.Set(EnumGameStats.GameState, (int)EnumGameState.Running);
	}

	public override void EndRound(int _idx)
	{
	}
}
