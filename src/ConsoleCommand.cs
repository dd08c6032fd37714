/// <summary>
/// A command of the game's console; one that executes on the client is sent there by the server.
/// </summary>
public abstract class ConsoleCommand
{
	public bool IsExecuteOnClient;

	protected ConsoleSdtd m_Console;

	public ConsoleCommand(ConsoleSdtd _console)
	{
		this.m_Console = _console;
	}

	/// <summary>
	/// The names the command is called by; an empty one is unused.
	/// </summary>
	public abstract string[] Names();

	public abstract string Description();

	public abstract void Run(string[] _params);

	/// <summary>
	/// A client's command; the player's id is that of the player who sent it.
	/// </summary>
	public virtual void ExecuteRemote(string _steamID, string[] _params)
	{
		this.Run(_params);
	}

	/// <summary>
	/// Milliseconds between the runs of a command that the console repeats ("loop ...").
	/// </summary>
	public virtual int RepeatInterval()
	{
		return 1000;
	}

	public void Help(ConsoleSdtd _console)
	{
		string names = string.Empty;
		foreach (string name in this.Names())
		{
			if (name.Length > 0)
			{
				names = names + (names.Length > 0 ? ", " : string.Empty) + name;
			}
		}
		_console.SendResult(names + " => " + this.Description());
	}
}
