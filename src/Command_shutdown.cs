/// <summary>
/// Sends "Shutting server down..." to the console before calling GameManager.Shutdown, so the reply
/// goes out first. Parameters are ignored.
/// </summary>
public class Command_shutdown : ConsoleCommand
{
	private GameManager gameManager;

	public Command_shutdown(ConsoleSdtd _console, GameManager _gm)
		: base(_console)
	{
		this.gameManager = _gm;
	}

	public override string[] Names()
	{
		return new string[2] { "shutdown", string.Empty };
	}

	public override void Run(string[] _params)
	{
		m_Console.SendResult("Shutting server down...");
		this.gameManager.Shutdown();
	}

	public override string Description()
	{
		return "shuts down the game";
	}
}
