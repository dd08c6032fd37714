/// <summary>
/// Ends the current game by calling EndGame on the game state manager. Any parameters are ignored
/// and no console reply is sent.
/// </summary>
public class Command_gameover : ConsoleCommand
{
	private GameManager gameManager;

	public Command_gameover(ConsoleSdtd _console, GameManager _gm)
		: base(_console)
	{
		this.gameManager = _gm;
	}

	public override string[] Names()
	{
		return new string[2] { "gameover", "go" };
	}

	public override void Run(string[] _params)
	{
		this.gameManager.GetGameStateManager().EndGame();
	}

	public override string Description()
	{
		return "sets the game state to GameOver";
	}
}
