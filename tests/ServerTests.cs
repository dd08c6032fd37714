/*
 * Runs the built player as a dedicated server in a process of its own and drives it through
 * telnet, the control panel's HTTP command endpoint and console output. Replies are checked by
 * waiting for a line that holds given text. ServerProcess derives every port from one random
 * telnet port, sets the save folder, and blocks until the ready line appears. ServerTests shares
 * one such server across its facts, while ServerLifeTests starts its own processes. TrackingTests
 * instead uses the in-process game and checks which packages a connected client receives.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using Xunit;

/// <summary>
/// A dedicated server started as a user starts it: the README's command with the example config
/// file, a few prefs after it; ports and save folder are the test's own.
/// </summary>
public class ServerProcess : IDisposable
{
	/// <summary>
	/// Worked out once by climbing from the folder of the assembly that holds Program; the working
	/// directory and the config path both rest on it.
	/// </summary>
	public static readonly string Root = ServerProcess.findRoot();
	public Process Process;
	/// <summary>
	/// Random in 28100..28999; the panel port is this plus 1000 and the game port this plus 2000,
	/// so the three ranges never overlap.
	/// </summary>
	public int TelnetPort = 28100 + new Random().Next(900);
	public int PanelPort;
	public string SaveFolder;

	public ServerProcess() : this(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()))
	{
	}

	/// <summary>
	/// ServerLifeTests passes its own folder here, so a second start can read back what the first
	/// one saved.
	/// </summary>
	internal ServerProcess(string _saveFolder)
	{
		this.SaveFolder = _saveFolder;
		this.PanelPort = this.TelnetPort + 1000;
		this.Process = ServerProcess.Start("-configfile=" + Path.Combine(ServerProcess.Root, "Data/serverconfig.xml"), "-ServerPort=" + (this.TelnetPort + 2000), "-TelnetPort=" + this.TelnetPort, "-TelnetPassword=pw", "-ControlPanelPort=" + this.PanelPort, "-ControlPanelPassword=cpw", "-SaveGameFolder=" + _saveFolder);
		// The constructor fails unless WaitForLine finds the ready line for this game port, so no
		// test connects before the server is up.
		Assert.NotNull(PlayerStartTests.WaitForLine(this.Process, "the server is ready on port " + (this.TelnetPort + 2000)));
	}

	private static string findRoot()
	{
		string dir = Path.GetDirectoryName(typeof(Program).Assembly.Location);
		// Climbs one directory per pass until it reaches the folder that holds Game.sln.
		while (!File.Exists(Path.Combine(dir, "Game.sln")))
		{
			dir = Path.GetDirectoryName(dir);
		}
		return dir;
	}

	/// <summary>
	/// The player with -dedicated and the arguments, run from the project's root where Data/ lies.
	/// </summary>
	public static Process Start(params string[] _args)
	{
		ProcessStartInfo psi = new ProcessStartInfo("dotnet");
		// dotnet runs the assembly that holds Program, with -dedicated placed before every caller
		// argument.
		psi.ArgumentList.Add(typeof(Program).Assembly.Location);
		psi.ArgumentList.Add("-dedicated");
		foreach (string a in _args)
		{
			psi.ArgumentList.Add(a);
		}
		psi.WorkingDirectory = ServerProcess.Root;
		// Output is redirected so WaitForLine can read it; UseShellExecute must be false both for
		// redirection and for setting the environment.
		psi.RedirectStandardOutput = true;
		psi.UseShellExecute = false;
		// Each started process gets its own random path under the temp folder, so no two of them
		// share this value.
		psi.Environment["UNITY_PLAYERPREFS"] = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		return Process.Start(psi);
	}

	public TelnetClient Telnet()
	{
		return new TelnetClient(this.TelnetPort);
	}

	public void Dispose()
	{
		// Skips servers that ended on their own, as after the shutdown test; Kill(true) takes down
		// the whole process tree.
		if (!this.Process.HasExited)
		{
			this.Process.Kill(true);
		}
	}
}

public class TelnetClient : IDisposable
{
	private TcpClient tcp = new TcpClient();
	private StreamReader reader;
	private StreamWriter writer;

	public TelnetClient(int _port)
	{
		this.tcp.Connect("127.0.0.1", _port);
		// A stalled read throws after 20 seconds instead of hanging the test.
		this.tcp.ReceiveTimeout = 20000;
		this.reader = new StreamReader(this.tcp.GetStream());
		this.writer = new StreamWriter(this.tcp.GetStream());
		// Each command goes out at once; otherwise it would sit in the writer's buffer and the
		// server would never answer.
		this.writer.AutoFlush = true;
	}

	public void Send(string _line)
	{
		this.writer.Write(_line + "\r\n");
	}

	/// <summary>
	/// Reads up to the line that holds the text and hands it back; null if the server closed first.
	/// </summary>
	public string ReadUntil(string _contains)
	{
		string line;
		// Every line read is used up, matching or not, so text expected later must come after the
		// match; a null line means the server closed the connection.
		while ((line = this.reader.ReadLine()) != null && !line.Contains(_contains))
		{
		}
		return line;
	}

	public TelnetClient LogIn()
	{
		// Waits for the prompt before sending the password, then for the closing line of the
		// greeting, so later reads start after it.
		Assert.NotNull(this.ReadUntil("Please enter password:"));
		this.Send("pw");
		Assert.NotNull(this.ReadUntil("Press 'help'"));
		return this;
	}

	public void Dispose()
	{
		this.tcp.Dispose();
	}
}

/// <summary>
/// The xUnit class fixture creates one ServerProcess for every fact here and disposes it after
/// them, so server state carries from one fact to the next.
/// </summary>
public class ServerTests : IClassFixture<ServerProcess>
{
	private ServerProcess server;

	public ServerTests(ServerProcess _server)
	{
		this.server = _server;
	}

	[Fact]
	public void TelnetTakesThePasswordShowsThePrefsAndServesSeveralClients()
	{
		using (TelnetClient a = this.server.Telnet())
		using (TelnetClient b = this.server.Telnet())
		{
			Assert.NotNull(a.ReadUntil("Please enter password:"));
			// A wrong password gets a reply, and the same connection may try again.
			a.Send("wrong");
			Assert.NotNull(a.ReadUntil("Password incorrect"));
			a.Send("pw");
			Assert.NotNull(a.ReadUntil("Logon successful."));
			// After logon the server prints its prefs, among them the game port the fixture set.
			Assert.NotNull(a.ReadUntil("Server port: " + (this.server.TelnetPort + 2000)));
			// A second client logs in while the first is still connected.
			b.LogIn();
			b.Send("help");
			Assert.NotNull(b.ReadUntil("listplayers, lp => lists all players"));
			a.Send("listplayers");
			Assert.NotNull(a.ReadUntil("Total of 0 in the game"));
			b.Send("exit");
			// After exit the server closes b's connection, so ReadUntil reads to the end and gives
			// back null.
			Assert.Null(b.ReadUntil("never sent"));
			// a still gets answers after b has left; lt lists threads, the telnet listener among
			// them.
			a.Send("lt");
			Assert.NotNull(a.ReadUntil("thread_TelnetListenThread"));
		}
		// A client that ends its input before giving the password is let go, not prompted again and again.
		using (TcpClient c = new TcpClient())
		{
			c.Connect("127.0.0.1", this.server.TelnetPort);
			c.ReceiveTimeout = 20000;
			StreamReader reader = new StreamReader(c.GetStream());
			// Closing the send side ends the input before any password is given; the count stops
			// at 100 lines, and exactly one line may arrive before the connection closes.
			c.Client.Shutdown(SocketShutdown.Send);
			int lines = 0;
			while (reader.ReadLine() != null && lines < 100)
			{
				lines++;
			}
			Assert.Equal(1, lines);
		}
	}

	[Fact]
	public void CommandsAnswerWithTheirUsageOnWrongArguments()
	{
		using (TelnetClient t = this.server.Telnet().LogIn())
		{
			// Every row pairs a command with text its reply must hold. The rows go out in order on
			// one connection, so each expected reply must come after the one before it. "ban
			// someone 1 hour" gets past the syntax check and fails on the name instead.
			string[,] cases = new string[,]
			{
				{ "kick", "Invalid syntax. Kicks user" },
				{ "ban someone 1", "Invalid syntax. Bans user" },
				{ "ban someone 1 hour", "No players found with name containing or player id or steam id of 'someone'" },
				{ "admin add", "Invalid syntax. admin control" },
				{ "mod add nobody 1", "Invalid syntax. mod control" },
				{ "whitelist add", "Invalid syntax. whitelist control" },
				{ "cp add", "Invalid syntax. command permission control" },
				{ "cp add kick", "Missing permission level, use \"cp add command permission_level\"" },
				{ "enablescope", "Syntax error in params!" },
				{ "nosuchcommand", "*** ERROR: unknown command 'nosuchcommand'" }
			};
			// GetLength(0) is the number of rows, ten here.
			for (int i = 0; i < cases.GetLength(0); i++)
			{
				t.Send(cases[i, 0]);
				Assert.NotNull(t.ReadUntil(cases[i, 1]));
			}
		}
	}

	/// <summary>
	/// smoothworld walks the area of the world's height map (MyWorld's 64 blocks wide: a save at x = 0 and one
	/// after), each part with a region manager of its own; lt still lists the game's own save thread after they end.
	/// </summary>
	[Fact]
	public void SmoothworldWalksTheHeightMapsAreaAndListthreadsKeepsTheGamesSaveThread()
	{
		using (TelnetClient t = this.server.Telnet().LogIn())
		{
			t.Send("smoothworld");
			// The height map's area gives two parts, so two save threads exit; waiting for both
			// keeps lt from being sent before the walk ends.
			Assert.NotNull(t.ReadUntil("Exited thread_SaveChunks"));
			Assert.NotNull(t.ReadUntil("Exited thread_SaveChunks"));
			t.Send("lt");
			// The Exited lines were already read, and the leading '. ' has to match an entry in
			// lt's list.
			Assert.NotNull(t.ReadUntil(". thread_SaveChunks"));
		}
	}

	[Fact]
	public void ControlPanelLogsInWithItsPasswordRunsACommandAndShowsTheOutput()
	{
		SocketsHttpHandler handler = new SocketsHttpHandler();
		// Only one connection is allowed, so every post through http shares one socket, and the
		// second client below is the one that uses another connection.
		handler.MaxConnectionsPerServer = 1;
		using (HttpClient http = new HttpClient(handler))
		{
			Func<string, string> post = delegate(string _body)
			{
				// Sends the body and blocks until the answer comes back; replies are fields split
				// by '^', the first a token or "null".
				return http.PostAsync("http://127.0.0.1:" + this.server.PanelPort + "/command", new StringContent(_body)).Result.Content.ReadAsStringAsync().Result;
			};
			Assert.Equal("null^Login Failed", post("command=login&password=nope"));
			// On success the first field is the token for the next request.
			string[] reply = post("command=login&password=cpw").Split('^');
			Assert.Equal("Logged In", reply[1]);
			// The browser's next request may come over a new connection, from another port.
			using (HttpClient other = new HttpClient())
			{
				reply = other.PostAsync("http://127.0.0.1:" + this.server.PanelPort + "/command", new StringContent("command=control&control=controlMenu&token=" + reply[0])).Result.Content.ReadAsStringAsync().Result.Split('^');
			}
			// Each answer carries a fresh 32-character token, which the next request has to send;
			// the control menu's body names serverCommand.
			Assert.Equal(32, reply[0].Length);
			Assert.Contains("serverCommand", reply[1]);
			// The command's output isn't in this reply; the loop below fetches it with
			// consoleOutput.
			reply = post("command=serverCommand&serverCommand=listplayers&token=" + reply[0]).Split('^');
			Assert.Equal(32, reply[0].Length);
			string output = string.Empty;
			// Polls every 100 ms, at most 300 times (about 30 seconds), each time with the token
			// the last reply gave.
			for (int i = 0; i < 300 && !output.Contains("Total of 0 in the game"); i++)
			{
				System.Threading.Thread.Sleep(100);
				reply = post("command=consoleOutput&token=" + reply[0]).Split('^');
				output = reply[1];
			}
			Assert.Contains("Total of 0 in the game", output);
			// A token that is wrong or already used gets a reply whose first field is null.
			Assert.StartsWith("null^", post("command=consoleOutput&token=used-or-wrong"));
		}
	}
}

public class ServerLifeTests
{
	[Fact]
	public void ShutdownSavesTheWorldAndTheAdminFileWhichTheNextStartReadsBack()
	{
		// Both runs use one save folder, so what the first run saves is what the second one starts
		// from.
		string save = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		string adminFile = Path.Combine(save, "serveradmin.xml");
		for (int run = 0; run < 2; run++)
		{
			using (ServerProcess server = new ServerProcess(save))
			using (TelnetClient t = server.Telnet().LogIn())
			using (TelnetClient other = server.Telnet().LogIn())
			{
				if (run == 0)
				{
					t.Send("cp add kick 1");
					Assert.NotNull(t.ReadUntil("command kick added to command permissions"));
					t.Send("ban 76561190000000001 2 days");
					Assert.NotNull(t.ReadUntil("Banning Steam ID 76561190000000001"));
				}
				t.Send("shutdown");
				Assert.NotNull(t.ReadUntil("Shutting server down..."));
				// The server must end on its own within 30 seconds with exit code 0, so Dispose
				// finds it already exited.
				Assert.True(server.Process.WaitForExit(30000));
				Assert.Equal(0, server.Process.ExitCode);
			}
			// On the second run the entries can only be here if that start read them from the file
			// and its shutdown wrote them back.
			string admin = File.ReadAllText(adminFile);
			Assert.Contains("<permission cmd=\"kick\" permission_level=\"1\" />", admin);
			Assert.Contains("<blacklisted steamID=\"76561190000000001\"", admin);
			Assert.True(File.Exists(Path.Combine(save, "MyWorld/MyGame/main.ttw")));
		}
	}

	[Fact]
	public void AMissingOrBrokenConfigFileIsReported()
	{
		string broken = Path.GetTempFileName();
		// The file stops in the middle of an element, so it can't be parsed as XML.
		File.WriteAllText(broken, "<ServerSettings><property name=\"ServerPort\"");
		string[,] cases = new string[,] { { "/nonexistent/serverconfig.xml", "Server config file not found" }, { broken, "is broken" } };
		for (int i = 0; i < 2; i++)
		{
			using (Process p = ServerProcess.Start("-configfile=" + cases[i, 0], "-ServerPort=" + (31500 + i), "-SaveGameFolder=" + Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())))
			{
				try
				{
					Assert.NotNull(PlayerStartTests.WaitForLine(p, cases[i, 1]));
				}
				finally
				{
					// Killed in finally whether or not the line came, so no server outlives the
					// test.
					p.Kill(true);
				}
			}
		}
	}
}

/// <summary>
/// Shares one in-process GameFixture with the other classes of the Game collection, which xUnit
/// runs one after another.
/// </summary>
[Collection("Game")]
public class TrackingTests
{
	private GameFixture game;

	public TrackingTests(GameFixture _game)
	{
		this.game = _game;
	}

	/// <summary>
	/// Writes the package out and reads an int at offset 5 for EntitySpawn and offset 1 for every
	/// other kind.
	/// </summary>
	internal static int entityIdOf(Package _p)
	{
		MemoryStream ms = new MemoryStream();
		_p.Write(new BinaryWriter(ms));
		return BitConverter.ToInt32(ms.ToArray(), _p is NetPackage_EntitySpawn ? 5 : 1);
	}

	/// <summary>
	/// A client's player gets the entities within its spawn rule's range (an item: 64 blocks) and
	/// loses one that goes past it.
	/// </summary>
	[Fact]
	public void AClientsPlayerIsSentTheEntitiesInRangeAndTheRemovalOfOneThatLeaves()
	{
		ConnectionManager cm = ConnectionManager.Instance;
		// A client past the sign-in check, added as the server adds one on the sign-in service's yes.
		int clientId = cm.AddClient(cm.networkView, new UnityEngine.NetworkPlayer(7001));
		// Links the client to a player id before any connection is made.
		this.game.GameManager.clientPlayerIds[clientId] = "id-Tracked";
		GamePrefs.Set(EnumGamePrefs.ConnectToServerIP, "127.0.0.1");
		GamePrefs.Set(EnumGamePrefs.ConnectToServerPort, GamePrefs.GetInt(EnumGamePrefs.ServerPort));
		// Two connections for the same client id, with 1 and 2 as their third argument; packages
		// are read from the first one only.
		NetConnection[] client = new NetConnection[] { new OutgoingClientConnection(cm.networkView, clientId, 1, null), new OutgoingClientConnection(cm.networkView, clientId, 2, null) };
		Assert.True(client[1].Connect() && client[0].Connect());
		World world = this.game.World;
		// The player will stand at z -3000, so near starts 20 blocks away and far 100, one inside
		// and one outside the 64-block item range.
		Entity2 near = EntityFactory.CreateEntity(EntityClass.FromString("item"), new UnityEngine.Vector3(-3000f, 70f, -3020f), UnityEngine.Vector3.zero);
		Entity2 far = EntityFactory.CreateEntity(EntityClass.FromString("item"), new UnityEngine.Vector3(-3000f, 70f, -3100f), UnityEngine.Vector3.zero);
		world.SpawnEntityInWorld(near, true);
		world.SpawnEntityInWorld(far, true);
		int playerId = -1;
		try
		{
			this.game.GameManager.RequestToSpawnPlayer(clientId, "Tracked", "playerMale", string.Empty, 8);
			playerId = cm.GetEntityIdForClientId(clientId);
			world.GetEntity(playerId).position = new UnityEngine.Vector3(-3000f, 70f, -3000f);
			System.Collections.Generic.List<Package> got = new System.Collections.Generic.List<Package>();
			// Steps frames and collects the client's packages until near's spawn has arrived.
			this.game.RunFrames(() => got.AddRange(client[0].GetPackages()), () => got.Exists(p => p is NetPackage_EntitySpawn && entityIdOf(p) == near.entityId));
			// near is now 100 blocks from the player, past the 64-block range, so its removal has
			// to follow.
			near.position = new UnityEngine.Vector3(-3000f, 70f, -2900f);
			this.game.RunFrames(() => got.AddRange(client[0].GetPackages()), () => got.Exists(p => p is NetPackage_EntityRemove && entityIdOf(p) == near.entityId));
			// far stayed 100 blocks away the whole time, so no spawn for it may have been sent.
			Assert.DoesNotContain(got, p => p is NetPackage_EntitySpawn && entityIdOf(p) == far.entityId);
		}
		finally
		{
			world.RemoveEntity(near.entityId);
			world.RemoveEntity(far.entityId);
			world.RemoveEntity(playerId);
			client[0].Disconnect();
			client[1].Disconnect();
			// Steps frames until the client is gone from connectedClients, so the next test in the
			// collection starts without it.
			this.game.RunFrames(null, () => !cm.connectedClients.ContainsKey(clientId));
		}
	}
}
