using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the output of a command that a client sent apart from the server's own console: while it
/// runs, its results go back to that client only.
/// </summary>
public static class ConsoleOutputSeparator
{
	private static List<ClientCommand> clientCommands = new List<ClientCommand>();

	private static bool bExecutingClientCommand;

	/// <summary>
	/// Runs the client commands queued since the last frame.
	/// </summary>
	public static void C_Run(ConsoleSdtd _console)
	{
		ClientCommand[] commands;
		lock (ConsoleOutputSeparator.clientCommands)
		{
			commands = ConsoleOutputSeparator.clientCommands.ToArray();
			ConsoleOutputSeparator.clientCommands.Clear();
		}
		for (int i = 0; i < commands.Length; i++)
		{
			_console.issuerOfCurrentClientCommand = commands[i].networkPlayer;
			ConsoleOutputSeparator.bExecutingClientCommand = true;
			try
			{
				_console.ExecuteClientCmdInternal(commands[i].playerID, commands[i].command);
			}
			finally
			{
				ConsoleOutputSeparator.bExecutingClientCommand = false;
			}
		}
	}

	public static void C_SendResult(ConsoleSdtd _console, string _line)
	{
		if (ConsoleOutputSeparator.bExecutingClientCommand)
		{
			_console.gameManager.GetRPCNetworkView().RPC("RPC_Console", _console.issuerOfCurrentClientCommand, _line, false);
			return;
		}
		Log.Out(_line);
	}

	public static void C_ExecuteCmdFromClient(ConsoleSdtd _console, NetworkPlayer _networkPlayer, string _playerID, string _command)
	{
		lock (ConsoleOutputSeparator.clientCommands)
		{
			ConsoleOutputSeparator.clientCommands.Add(new ClientCommand(_networkPlayer, _playerID, _command));
		}
	}

	private struct ClientCommand
	{
		public NetworkPlayer networkPlayer;

		public string playerID;

		public string command;

		public ClientCommand(NetworkPlayer _networkPlayer, string _playerID, string _command)
		{
			this.networkPlayer = _networkPlayer;
			this.playerID = _playerID;
			this.command = _command;
		}
	}
}
