/// <summary>
/// Toggles the DebugMenuEnabled game preference and reports the new state as on or off. This
/// happens only when DebugInterface reports the debug menu as enabled for this user. The command
/// executes on the client and ignores any parameters.
/// </summary>
public class Command_debugmenu : ConsoleCommand
{
	public Command_debugmenu(ConsoleSdtd _console, GameManager _gm)
		: base(_console)
	{
		IsExecuteOnClient = true;
	}

	public override string[] Names()
	{
		return new string[2] { "debugmenu", "dm" };
	}

	public override void Run(string[] _params)
	{
		if (DebugInterface.Instance.IsDebugMenuEnabled())
		{
			GamePrefs.Set(EnumGamePrefs.DebugMenuEnabled, value: !GamePrefs.GetBool(EnumGamePrefs.DebugMenuEnabled));
			m_Console.SendResult("debugmenu " + (GamePrefs.GetBool(EnumGamePrefs.DebugMenuEnabled) ? "on" : "off"));
		}
		else
		{
			m_Console.SendResult("debugmenu disabled for this user");
		}
	}

	public override string Description()
	{
		return "enables/disables the debugmenu (param=on|off)";
	}
}
