/// <summary>
/// The rules a game is played by, named by the GameMode pref: its id, its localization key, its
/// number of rounds and the stats it sets when the game and each round start.
/// </summary>
public abstract class GameMode
{
	public abstract int GetID();

	public abstract string GetName();

	public abstract int GetRoundCount();

	/// <summary>
	/// Sets the stats that hold for the whole game; runs on the server only.
	/// </summary>
	public abstract void Init();

	public abstract void StartRound(int _idx);

	public abstract void EndRound(int _idx);
}
