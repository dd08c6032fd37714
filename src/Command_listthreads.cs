/// <summary>
/// Prints "Threads:" followed by each name in ThreadMaster.ThreadNames, numbered from 1. Any
/// parameters are ignored.
/// </summary>
public class Command_listthreads : ConsoleCommand
{
	public Command_listthreads(ConsoleSdtd _console)
		: base(_console)
	{
	}

	public override string[] Names()
	{
		return new string[2] { "listthreads", "lt" };
	}

	public override void Run(string[] _params)
	{
		m_Console.SendResult("Threads:");
		int index = 0;
		foreach (string item in ThreadMaster.ThreadNames)
		{
			m_Console.SendResult(string.Empty + ++index + ". " + item);
		}
	}

	public override string Description()
	{
		return "lists all threads";
	}
}
