/*
 * Prints one numbered line per entry in the world's player dictionary, starting at 1. Each line
 * shows id, name, position, rotation, remote flag, health and the Authenticator player id. A total
 * line follows.
 */
using System.Collections.Generic;

public class Command_listplayers : ConsoleCommand
{
	private World world;

	public Command_listplayers(ConsoleSdtd _console, World _world)
		: base(_console)
	{
		world = _world;
	}

	public override string[] Names()
	{
		return new string[2] { "listplayers", "lp" };
	}

	public override void Run(string[] _params)
	{
		int index = 0;
		foreach (KeyValuePair<int, EntityPlayer> item in world.playerEntities.dict)
		{
			m_Console.SendResult(string.Empty + ++index + ". id=" + item.Value.EntityId + ", " + item.Value.EntityName + ", pos=" + item.Value.GetPosition() + ", rot=" + item.Value.rotation + ", remote=" + item.Value.isRemote + ", health=" + item.Value.Health + ", " + SingletonMonoBehaviour<Authenticator>.Instance.GetPlayerId(item.Value.EntityName));
		}
		// The total is read from playerEntities.list, not from the dictionary enumerated above.
		m_Console.SendResult("Total of " + world.playerEntities.list.Count + " in the game");
	}

	public override string Description()
	{
		return "lists all players";
	}
}
