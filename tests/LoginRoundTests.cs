using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Joining a game this machine hosts, its own player (named "Player", with the id it signed in
/// with) in it: the sign-in check, bans and the whitelist, admin commands by name, what a new
/// client is sent, and rounds of one day or one kill.
/// </summary>
[Collection("Game")]
public class LoginRoundTests : IClassFixture<LoginRoundTests.HostedGame>
{
	public class HostedGame : IDisposable
	{
		public HudInventoryTests.LocalGame Game;

		public HostedGame()
		{
			GamePrefs.Set(EnumGamePrefs.PlayerId, "76561190000000001");
			GamePrefs.Set(EnumGamePrefs.DayCount, 1);
			GamePrefs.Set(EnumGamePrefs.FragLimit, 1);
			this.Game = new HudInventoryTests.LocalGame();
		}

		public void Dispose()
		{
			GamePrefs.Set(EnumGamePrefs.PlayerId, string.Empty);
			GamePrefs.Set(EnumGamePrefs.DayCount, 0);
			GamePrefs.Set(EnumGamePrefs.FragLimit, 0);
			this.Game.Dispose();
		}
	}

	private HudInventoryTests.LocalGame game;

	private ConnectionManager cm = ConnectionManager.Instance;

	public LoginRoundTests(GameFixture _dedicated, HostedGame _hosted)
	{
		this.game = _hosted.Game;
		this.game.Dedicated = _dedicated;
	}

	/// <summary>
	/// The lines the game's console window shows.
	/// </summary>
	internal static List<string> ConsoleLines(ConsoleSdtd _console)
	{
		List<string> lines = new List<string>();
		// Other threads add lines as they log; the console takes them under this lock.
		IEnumerable entries = (IEnumerable)typeof(ConsoleSdtd).GetField("logMessages", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_console);
		lock (entries)
		{
			foreach (object entry in entries)
			{
				lines.Add((string)entry.GetType().GetField("Text").GetValue(entry));
			}
		}
		return lines;
	}

	/// <summary>
	/// The host types the command into its console window; gives the lines it shows then.
	/// </summary>
	internal static List<string> console(GameManager _gm, string _cmd)
	{
		ConsoleSdtd console = _gm.m_GUIConsole;
		console.ClearLogEntries();
		_gm.windowManager.Open(console, true);
		GUI.typed = _cmd;
		Event.current.keyCode = KeyCode.Return;
		PlayerLoop.RunFrame();
		Event.current.keyCode = KeyCode.None;
		_gm.windowManager.Close(console);
		return LoginRoundTests.ConsoleLines(console);
	}

	private List<string> console(string _cmd)
	{
		return LoginRoundTests.console(this.game.GameManager, _cmd);
	}

	/// <summary>
	/// A client logs in as its OnConnectedToServer does; gives the lines the host's console shows
	/// once the server refused it, let it in or heard from the sign-in service.
	/// </summary>
	private List<string> login(NetworkPlayer _player, string _name, string _id)
	{
		ConsoleSdtd console = this.game.GameManager.m_GUIConsole;
		console.ClearLogEntries();
		this.cm.networkView.RPC("RPC_PlayerLogin", RPCMode.Server, this.cm.networkView.viewID, _player, _name, _id, "token", "Alpha 9.0", "Alpha 9.0");
		this.game.RunFrames(() => LoginRoundTests.ConsoleLines(console).Exists(_l => _l.Contains("Denying player") || _l.Contains("logged in as client") || _l.Contains("No requests leave this machine")));
		return LoginRoundTests.ConsoleLines(console);
	}

	[Fact]
	public void APlayerIsLetInOnlyOnTheSignInServicesYesWhichNeverComesHere()
	{
		NetworkPlayer np = new NetworkPlayer(9101);
		List<string> lines = this.login(np, "Newcomer", "76561190000000002");
		Assert.Contains(lines, _l => _l.Contains("No requests leave this machine"));
		Assert.DoesNotContain(lines, _l => _l.Contains("Denying player"));
		PlayerLoop.RunFrame();
		Assert.DoesNotContain(this.cm.GetConnectedClients(), _c => _c.networkPlayer == np);
	}

	[Fact]
	public void BannedPlayersAndWithAWhitelistOthersAreRefusedWithAReason()
	{
		AdminTools admin = this.game.GameManager.adminTools;
		try
		{
			this.console("ban 76561190000000003 1 day");
			Assert.Contains(this.login(new NetworkPlayer(9102), "Banned", "76561190000000003"), _l => _l.Contains("Denying player 'Banned': Banned until"));
			this.console("whitelist add Player 999");
			Assert.Contains(this.login(new NetworkPlayer(9103), "Unlisted", "76561190000000004"), _l => _l.Contains("Denying player 'Unlisted': Not on the whitelist"));
			Assert.DoesNotContain(this.login(new NetworkPlayer(9104), "Listed", "76561190000000001"), _l => _l.Contains("Denying player"));
		}
		finally
		{
			admin.RemoveBan("76561190000000003");
			admin.RemoveWhitelist("76561190000000001");
		}
	}

	[Fact]
	public void AdminCommandsByNameTakeTheIdThePlayerLoggedInWith()
	{
		AdminTools admin = this.game.GameManager.adminTools;
		string id = "76561190000000001";
		try
		{
			Assert.Contains(this.console("listplayers"), _l => _l.Contains(", Player, ") && _l.EndsWith(", " + id));
			this.console("admin add Player 0");
			this.console("mod add Player 1");
			Assert.True(admin.IsAdmin(id) && admin.IsModerator(id));
			Assert.Contains(this.console("ban Player 1 day"), _l => _l.EndsWith("Banning Player Player, SteamID " + id));
			Assert.True(admin.isBanned(id));
		}
		finally
		{
			admin.RemoveBan(id);
		}
	}

	/// <summary>
	/// A client past the sign-in check (added as the server adds one on the service's yes, which
	/// never comes here) asks to enter and to spawn as a player of that name; gives its two channels
	/// once it has been sent the host's player.
	/// </summary>
	private NetConnection[] join(int _player, string _name, string _id, out int _clientId)
	{
		int clientId = _clientId = this.cm.AddClient(this.cm.networkView, new NetworkPlayer(_player));
		this.game.GameManager.clientPlayerIds[clientId] = _id;
		GamePrefs.Set(EnumGamePrefs.ConnectToServerIP, "127.0.0.1");
		GamePrefs.Set(EnumGamePrefs.ConnectToServerPort, GamePrefs.GetInt(EnumGamePrefs.ServerPort));
		NetConnection[] client = new NetConnection[] { new OutgoingClientConnection(this.cm.networkView, clientId, 1, null), new OutgoingClientConnection(this.cm.networkView, clientId, 2, null) };
		Assert.True(client[1].Connect() && client[0].Connect());
		client[0].SendPackage(new NetPackage_RequestToEnterGame(clientId, _name));
		client[0].SendPackage(new NetPackage_RequestToSpawnPlayer(clientId, _name, "playerMale", string.Empty, 8));
		client[0].Flush();
		List<Package> got = new List<Package>();
		this.game.RunFrames(delegate
		{
			got.AddRange(client[0].GetPackages());
			return got.Exists(_p => _p is NetPackage_EntitySpawn && TrackingTests.entityIdOf(_p) == this.game.Player.entityId);
		});
		return client;
	}

	/// <summary>
	/// The client's player leaves the world and the client its channels, once the server has let it go or not.
	/// </summary>
	private void leave(NetConnection[] _client, int _clientId)
	{
		this.game.GameManager.World.RemoveEntity(this.cm.GetEntityIdForClientId(_clientId));
		_client[0].Disconnect();
		_client[1].Disconnect();
		this.game.RunFrames(() => !this.cm.connectedClients.ContainsKey(_clientId));
	}

	[Fact]
	public void AClientEnteringTheGameIsSentTheEntitiesAlreadyInIt()
	{
		int clientId;
		this.leave(this.join(9105, "Newcomer", "76561190000000005", out clientId), clientId);
	}

	/// <summary>
	/// Kicking a connected player closes its client's connection, so that the client no longer
	/// counts toward a full server.
	/// </summary>
	[Fact]
	public void KickingAPlayerDisconnectsItsClient()
	{
		int clientId;
		NetConnection[] client = this.join(9106, "Visitor", "76561190000000006", out clientId);
		try
		{
			Assert.Equal(1, this.cm.GetConnectedClientCount());
			this.console("kick Visitor");
			this.game.RunFrames(() => this.cm.GetConnectedClientCount() == 0);
		}
		finally
		{
			this.leave(client, clientId);
		}
	}

	/// <summary>
	/// A connected player banned by its name is banned under the id it logged in with, so its next
	/// login is refused.
	/// </summary>
	[Fact]
	public void BanByAConnectedPlayersNameRefusesTheIdItLoggedInWith()
	{
		AdminTools admin = this.game.GameManager.adminTools;
		string id = "76561190000000007";
		int clientId;
		NetConnection[] client = this.join(9107, "Visitor", id, out clientId);
		try
		{
			this.console("ban Visitor 2 hours");
			this.leave(client, clientId);
			Assert.True(admin.isBanned(id));
			Assert.Contains(this.login(new NetworkPlayer(9108), "Visitor", id), _l => _l.Contains("Denying player 'Visitor': Banned until"));
		}
		finally
		{
			admin.RemoveBan(id);
		}
	}

	/// <summary>
	/// A kill ends the round of a one-kill limit, and the kills count again from 0; a new day ends
	/// the round of a one-day limit, and the next ends a day later.
	/// </summary>
	[Fact]
	public void ARoundEndsOnceAtItsLimitAndTheNextCountsFromItsStart()
	{
		EntityPlayerLocal player = this.game.Player;
		this.cm.networkView.RPC("RPC_AddScoreServer", RPCMode.Server, player.entityId, 0, 1, 0);
		Assert.Equal(1, player.KilledPlayers);
		this.game.RunFrames(() => player.KilledPlayers == 0);
		World world = this.game.GameManager.World;
		Assert.Equal(StaticDirectories.GetWorldDay(world.gameTime), GameStats.GetInt(EnumGameStats.DayLimitThisRound));
		world.gameTime += 24000UL;
		this.game.RunFrames(() => GameStats.GetInt(EnumGameStats.DayLimitThisRound) == StaticDirectories.GetWorldDay(world.gameTime));
	}
}
