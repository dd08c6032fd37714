/*
 * Bans a player for a period given as an amount and a unit, then disconnects them. The target is
 * looked up among the world's player entities by partial name or exact entity id. If nothing
 * matches, a long numeric argument is taken as a Steam ID and banned directly. Several matches
 * only list the candidates. GetExpiryTime turns the amount and unit into the expiry time passed to
 * adminTools.AddBan.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Command_ban : ConsoleCommand
{
	private GameManager gameManager;

	public Command_ban(ConsoleSdtd _console, GameManager _gm)
		: base(_console)
	{
		this.gameManager = _gm;
	}

	public override string[] Names()
	{
		return new string[2] { "ban", string.Empty };
	}

	public override void Run(string[] _params)
	{
		// Exactly three parameters are required, in this order: name or id, numeric amount, unit;
		// for example "ban bob 2 days".
		if (_params.Length == 3)
		{
			string playerName = _params[0];
			double duration = Convert.ToDouble(_params[1]);
			string unit = _params[2];
			List<EntityPlayer> matches = new List<EntityPlayer>();
			foreach (EntityPlayer value in this.gameManager.World.playerEntities.dict.Values)
			{
				// Both the entity name and the query have spaces removed and are lowercased before
				// a substring test, so "john d" matches "JohnDoe". The id test runs only when the
				// name test fails, so each player is added at most once.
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
				ulong parsedId = 0uL;
				string steamId = playerName.Trim();
				// An unmatched query counts as a Steam ID only when, after trimming, it is longer
				// than 5 characters and parses as a ulong; "12345" is therefore rejected.
				if (steamId.Length > 5 && ulong.TryParse(steamId, out parsedId))
				{
					DateTime expiry = Command_ban.GetExpiryTime(duration, unit);
					m_Console.SendResult($"Banning Steam ID {steamId} until {expiry}");
					this.gameManager.adminTools.AddBan(steamId, expiry);
					// Here the ban is stored first, then online players are scanned for one whose
					// Authenticator id string equals the Steam ID. Only the first such player is
					// denied, disconnected and dropped.
					foreach (EntityPlayer player in this.gameManager.World.GetPlayers())
					{
						if (steamId == SingletonMonoBehaviour<Authenticator>.Instance.GetPlayerId(player.EntityName).ToString())
						{
							SingletonMonoBehaviour<ConnectionManager>.Instance.SendToConnectedClients(player.EntityId, 1, new NetPackage_PlayerDenied("Banned"));
							SingletonMonoBehaviour<ConnectionManager>.Instance.SendToConnectedClients(player.EntityId, 1, new NetPackage_PlayerDisconnect());
							// Every connected client mapped to the player's entity id is removed
							// and has its connection closed.
							foreach (ClientInfo connectedClient in SingletonMonoBehaviour<ConnectionManager>.Instance.GetConnectedClients())
							{
								if (player.EntityId == SingletonMonoBehaviour<ConnectionManager>.Instance.GetEntityIdForClientId(connectedClient.clientId))
								{
									SingletonMonoBehaviour<ConnectionManager>.Instance.RemoveClient(connectedClient.clientId, false);
									Network.CloseConnection(connectedClient.networkPlayer, true);
								}
							}
							break;
						}
					}
				}
				else
				{
					m_Console.SendResult("No players found with name containing or player id or steam id of '" + playerName + "'");
				}
			}
			else if (matches.Count == 1)
			{
				EntityPlayer entityPlayer = matches[0];
				DateTime dateTime = Command_ban.GetExpiryTime(duration, unit);
				m_Console.SendResult($"Banning Player {entityPlayer.EntityName}, SteamID {SingletonMonoBehaviour<Authenticator>.Instance.GetPlayerId(entityPlayer.EntityName)}");
				SingletonMonoBehaviour<ConnectionManager>.Instance.SendToConnectedClients(entityPlayer.EntityId, 1, new NetPackage_PlayerDenied("Banned"));
				SingletonMonoBehaviour<ConnectionManager>.Instance.SendToConnectedClients(entityPlayer.EntityId, 1, new NetPackage_PlayerDisconnect());
				foreach (ClientInfo connectedClient2 in SingletonMonoBehaviour<ConnectionManager>.Instance.GetConnectedClients())
				{
					if (entityPlayer.EntityId == SingletonMonoBehaviour<ConnectionManager>.Instance.GetEntityIdForClientId(connectedClient2.clientId))
					{
						SingletonMonoBehaviour<ConnectionManager>.Instance.RemoveClient(connectedClient2.clientId, false);
						Network.CloseConnection(connectedClient2.networkPlayer, true);
					}
				}
				// The ban is keyed by the Authenticator player id looked up from the entity name.
				// It is added only after the deny and disconnect packets and the client removal.
				this.gameManager.adminTools.AddBan(SingletonMonoBehaviour<Authenticator>.Instance.GetPlayerId(entityPlayer.EntityName), dateTime);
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

	private static DateTime GetExpiryTime(double amount, string unit)
	{
		// The expiry is measured from local time, because it starts at DateTime.Now.
		DateTime result = DateTime.Now;
		// Units match on a lowercase prefix, so "Hours" and "hour" both work but "hr" does not.
		// The first matching branch wins.
		if (unit.ToLower().StartsWith("minute"))
		{
			result = result.AddMinutes(amount);
		}
		else if (unit.ToLower().StartsWith("hour"))
		{
			result = result.AddHours(amount);
		}
		else if (unit.ToLower().StartsWith("day"))
		{
			result = result.AddDays(amount);
		}
		else if (unit.ToLower().StartsWith("week"))
		{
			// Weeks are converted to days, so 2 weeks adds 14 days.
			result = result.AddDays(amount * 7.0);
		}
		else if (unit.ToLower().StartsWith("month"))
		{
			// Months and years use only the integer part of the amount, so 1.5 months adds one
			// month.
			result = result.AddMonths((int)amount);
		}
		else if (unit.ToLower().StartsWith("year"))
		{
			result = result.AddYears((int)amount);
		}
		return result;
	}

	public override string Description()
	{
		return "Bans user for x timeframe. \"ban playername 1 hour\" timeframes allowed: minutes, hours, days, weeks, months, years";
	}
}
