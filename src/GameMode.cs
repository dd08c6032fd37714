/// <summary>
/// The rules a game is played by, named by the GameMode pref: its id, its localization key, its
/// number of rounds and the stats it sets when the game and each round start.
/// </summary>
public abstract class GameMode
{
	/// <summary>
	/// The modes a new game can be played in, in the order the new game window lists them.
	/// </summary>
	public static GameMode[] AvailGameModes = new GameMode[] { new GameModeSurvivalMP(), new GameModeCreative() };

	public abstract int GetID();

	/// <summary>
	/// The prefs a game of this mode is set up by, a row each: the pref, its value type and the
	/// mode's default.
	/// </summary>
	public abstract object[,] GetSupportedGamePrefsInfo();

	/// <summary>
	/// Sets every pref the mode supports to the mode's default.
	/// </summary>
	public void ResetGamePrefs()
	{
		object[,] info = this.GetSupportedGamePrefsInfo();
		for (int i = 0; i < info.GetLength(0); i++)
		{
			EnumGamePrefs pref = (EnumGamePrefs)info[i, 0];
			switch ((GOValueType)info[i, 1])
			{
			case GOValueType.Int:
				GamePrefs.Set(pref, (int)info[i, 2]);
				break;
			case GOValueType.Bool:
				GamePrefs.Set(pref, (bool)info[i, 2]);
				break;
			default:
				GamePrefs.Set(pref, (string)info[i, 2]);
				break;
			}
		}
	}

	public abstract string GetName();

	public abstract int GetRoundCount();

	/// <summary>
	/// Sets the stats that hold for the whole game; runs on the server only.
	/// </summary>
	public abstract void Init();

	public abstract void StartRound(int _idx);

	public abstract void EndRound(int _idx);
}
