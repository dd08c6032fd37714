/*
 * Kicks one player found by partial name or exact entity id, with an optional reason built from
 * the remaining parameters. Zero or several matches only produce console output.
 */
using System;
using System.Collections.Generic;

public class Command_kick : ConsoleCommand
{
	private GameManager gameManager;

	public Command_kick(ConsoleSdtd _console, GameManager _gm)
		: base(_console)
	{
		this.gameManager = _gm;
	}

	public override string[] Names()
	{
		return new string[2] { "kick", string.Empty };
	}

	public override void Run(string[] _params)
	{
		if (_params.Length > 0)
		{
			string playerName = _params[0];
			string reason = string.Empty;
			if (_params.Length > 1)
			{
				// Each later parameter is appended with a leading space, so "kick bob too loud"
				// builds " too loud", which is trimmed before use.
				for (int i = 1; i < _params.Length; i++)
				{
					reason = reason + " " + _params[i];
				}
			}
			List<EntityPlayer> matches = new List<EntityPlayer>();
			foreach (EntityPlayer value in this.gameManager.World.playerEntities.dict.Values)
			{
				// Name and query both lose their spaces and are lowercased before the substring
				// test. The entity id is checked only if the name fails, so no player is listed
				// twice.
				if (value.EntityName.Replace(" ", string.Empty).ToLower().Contains(playerName.Replace(" ", string.Empty).ToLower()))
				{
					matches.Add(value);
				}
				else if (value.EntityId.ToString().Equals(playerName.Trim()))
				{
					matches.Add(value);
				}
			}
			if (matches.Count == 0)
			{
				m_Console.SendResult("No players found with name containing or player id of '" + playerName + "'");
			}
			else if (matches.Count == 1)
			{
				EntityPlayer entityPlayer = matches[0];
				m_Console.SendResult($"Kicking Player {entityPlayer.EntityName}");
				// A blank or whitespace-only reason falls back to "Kicked by admin".
				StaticDirectories.KickPlayerForEntityId(entityPlayer.EntityId, reason.Trim().Length > 0 ? reason.Trim() : "Kicked by admin");
			}
			else
			{
				m_Console.SendResult(string.Format("{0} players found with name containing or id of '{1}' please refine search:", matches.Count, playerName));
				for (int j = 0; j < matches.Count; j++)
				{
					m_Console.SendResult($"{j + 1}. name: {matches[j].EntityName} id: {matches[j].EntityId}");
				}
			}
		}
		else
		{
			m_Console.SendResult("Invalid syntax. " + Description());
		}
	}

	public override string Description()
	{
		return "Kicks user with optional reason. \"kick playername reason\"";
	}
}
