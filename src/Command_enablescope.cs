/*
 * Turns a named scope of Logger.Main on or off from the console, running on the client, and echoes
 * the result.
 */
using System;

public class Command_enablescope : ConsoleCommand
{
	public Command_enablescope(ConsoleSdtd _console)
		: base(_console)
	{
		IsExecuteOnClient = true;
	}

	public override string[] Names()
	{
		return new string[2] { "enablescope", "es" };
	}

	public override void Run(string[] _params)
	{
		// With a single parameter the scope is always enabled.
		if (_params.Length == 1)
		{
			Logger.Main.EnableScope(_params[0], _enabled: true);
			m_Console.SendResult("Enabled scope " + _params[0]);
		}
		else if (_params.Length == 2)
		{
			// Only the exact string "1" enables the scope; any other value, such as "true" or "0",
			// disables it.
			bool enable = _params[1].Equals("1");
			Logger.Main.EnableScope(_params[0], enable);
			m_Console.SendResult(string.Empty + (enable ? "Enabled" : "Disabled") + " scope " + _params[0]);
		}
		else
		{
			m_Console.SendResult("Syntax error in params!");
		}
	}

	public override string Description()
	{
		return "toggle debug scope";
	}
}
