using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class NetworkTests
{
	private static int lastPlayer;
	private GameFixture game;
	private ConnectionManager cm = ConnectionManager.Instance;

	public NetworkTests(GameFixture _game)
	{
		this.game = _game;
	}

	/// <summary>
	/// A client logs in as its OnConnectedToServer does; the server's answer goes to that player alone, so the test
	/// reads the reason the server's console shows for refusing it (null: none, it went on to the sign-in service).
	/// </summary>
	private string Login(string _name, string _token = "token", string _version = "Alpha 9.0")
	{
		this.game.GameManager.m_GUIConsole.ClearLogEntries();
		this.cm.networkView.RPC("RPC_PlayerLogin", RPCMode.Server, this.cm.networkView.viewID, new NetworkPlayer(++NetworkTests.lastPlayer), _name, "id-" + _name, _token, "Alpha 9.0", _version);
		string denied = "Denying player '" + _name + "': ";
		string line = LoginRoundTests.ConsoleLines(this.game.GameManager.m_GUIConsole).Find(_l => _l.Contains(denied));
		return line == null ? null : line.Substring(line.IndexOf(denied) + denied.Length);
	}

	/// <summary>
	/// A client past the sign-in check (which lets nobody in here), added as the server adds one on the sign-in
	/// service's yes.
	/// </summary>
	private int Admit(string _name)
	{
		int clientId = this.cm.AddClient(this.cm.networkView, new NetworkPlayer(++NetworkTests.lastPlayer));
		this.game.GameManager.clientPlayerIds[clientId] = "id-" + _name;
		return clientId;
	}

	/// <summary>
	/// One of the client's channels, connected as ConnectionManager.StartClient connects them.
	/// </summary>
	private NetConnection Open(int _clientId, int _channel)
	{
		Assert.NotEqual(0, _clientId);
		GamePrefs.Set(EnumGamePrefs.ConnectToServerIP, "127.0.0.1");
		GamePrefs.Set(EnumGamePrefs.ConnectToServerPort, GamePrefs.GetInt(EnumGamePrefs.ServerPort));
		NetConnection c = new OutgoingClientConnection(this.cm.networkView, _clientId, _channel, null);
		Assert.True(c.Connect());
		return c;
	}

	private NetConnection[] Connect(int _clientId)
	{
		NetConnection ch2 = this.Open(_clientId, 2);
		return new NetConnection[] { this.Open(_clientId, 1), ch2 };
	}

	/// <summary>
	/// The client closes its channels; the server notices and drops it.
	/// </summary>
	private void Leave(int _clientId, NetConnection[] _channels)
	{
		foreach (NetConnection c in _channels)
		{
			c.Disconnect();
		}
		this.game.RunFrames(null, () => !this.cm.connectedClients.ContainsKey(_clientId));
	}

	internal static byte[] Bytes(Package _p)
	{
		MemoryStream ms = new MemoryStream();
		_p.Write(new BinaryWriter(ms));
		return ms.ToArray();
	}

	/// <summary>
	/// A package of the type with every field of its own classes set: numbers distinct, the rest from the samples.
	/// </summary>
	private static Package Example(PackageType _type)
	{
		if (_type == PackageType.PersistentPlayerData)
		{
			PersistentPlayerData ppd = new PersistentPlayerData { PlayerId = "p1" };
			ppd.ACL.Add("p2");
			return new NetPackage_PersistentPlayerData(ppd, "p2", EnumPersistentPlayerDataReason.Login);
		}
		Chunk chunk = new Chunk();
		chunk.X = 3;
		chunk.Z = -2;
		chunk.SetBlockRaw(1, 60, 1, new BlockValue(2));
		chunk.SetDensity(17, 60, -20);
		chunk.SetLight(1, 61, 1, 9, Chunk.LIGHT_TYPE.BLOCK);
		TileEntity te = new TileEntityForge(chunk);
		te.localChunkPos = new Vector3i(1, 60, 1);
		chunk.AddTileEntity(te);
		PersistentPlayerList ppl = new PersistentPlayerList();
		ppl.Players["p1"] = new PersistentPlayerData { PlayerId = "p1" };
		SpawnPointList spl = new SpawnPointList();
		spl.Add(new Vector3i(10, 70, -10));
		AIDirector.SerializedPlayerInventory inv = new AIDirector.SerializedPlayerInventory();
		inv.bag = new List<AIDirector.SerializedPlayerInventory.ItemId> { new AIDirector.SerializedPlayerInventory.ItemId { id = 12, count = 3 } };
		ushort[] colors = new ushort[256];
		colors[255] = 0x7c1f;
		Dictionary<Type, object> samples = new Dictionary<Type, object>
		{
			{ typeof(string), "text" }, { typeof(bool), true }, { typeof(byte[]), new byte[] { 1, 2, 3 } },
			{ typeof(Quaternion), new Quaternion(0.1f, 0.2f, 0.3f, 0.9f) }, { typeof(Vector3i), te.ToWorldPos() },
			{ typeof(PlayerDataFile), new PlayerDataFile { pos = new Vector3(1, 2, 3), rot = new Vector3(0, 90, 0) } },
			{ typeof(Chunk), chunk }, { typeof(TileEntity), te }, { typeof(PersistentPlayerList), ppl }, { typeof(SpawnPointList), spl },
			{ typeof(List<BlockChangeInfo>), new List<BlockChangeInfo> { new BlockChangeInfo(0, new Vector3i(4, 5, 6), new BlockValue(7)) } },
			{ typeof(AIDirector.SerializedPlayerInventory), inv }, { typeof(List<int>), new List<int> { 40 } },
			{ typeof(List<long>), new List<long> { 1L << 40 } }, { typeof(List<ushort[]>), new List<ushort[]> { colors } }
		};
		Package p = Package.CreatePackage(_type);
		int n = 0;
		for (Type t = p.GetType(); t != typeof(Package); t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				n++;
				Type ft = f.FieldType;
				object v = ft.IsEnum ? Enum.ToObject(ft, 1) : ft == typeof(int) ? n * 11 : ft == typeof(byte) ? (byte)(n * 11) : ft == typeof(long) ? (long)n << 33
					: ft == typeof(float) ? n + 0.5f : ft == typeof(Vector3) ? new Vector3(n, -n, 0.25f) : ft == typeof(Vector2i) ? new Vector2i(n, -n) : samples.GetValueOrDefault(ft);
				if (v != null)
				{
					f.SetValue(p, v);
				}
			}
		}
		return p;
	}

	[Fact]
	public void EveryPackageTypeComesThroughAChannelAsItWasWritten()
	{
		int clientId = this.Admit("Packager");
		NetConnection[] client = this.Connect(clientId);
		try
		{
			Dictionary<PackageType, Type> table = (Dictionary<PackageType, Type>)typeof(Package).GetField("m_PackageTypeToClass", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			List<Package> sent = new List<Package>();
			int size = 0;
			foreach (PackageType type in table.Keys)
			{
				sent.Add(NetworkTests.Example(type));
				size += NetworkTests.Bytes(sent[sent.Count - 1]).Length;
			}
			// One frame, compressed as it is over 500 bytes; GameManager's update flushes it.
			NetConnection server = this.cm.GetNetConnection(clientId, 2);
			server.SendPackages(sent);
			List<Package> got = new List<Package>();
			this.game.RunFrames(() => got.AddRange(client[1].GetPackages()), () => got.Count >= sent.Count);
			Assert.True(server.LastStreamLength < size);
			for (int i = 0; i < sent.Count; i++)
			{
				Assert.Equal(sent[i].GetFriendlyName() + " " + Convert.ToHexString(NetworkTests.Bytes(sent[i])), got[i].GetFriendlyName() + " " + Convert.ToHexString(NetworkTests.Bytes(got[i])));
			}
		}
		finally
		{
			this.Leave(clientId, client);
		}
	}

	[Fact]
	public void AClientJoinsOverTcpAndTheServerAnswersItsRequestToEnterGame()
	{
		int clientId = this.Admit("Joiner");
		NetConnection[] client = this.Connect(clientId);
		try
		{
			// What the client's GameManager sends on start, and its ConnectionManager's update flushes.
			client[0].SendPackage(new NetPackage_RequestToEnterGame(clientId, "Joiner"));
			client[0].Flush();
			// The answer, among the game stats and client infos that the server sends every client.
			List<Package> got = new List<Package>();
			this.game.RunFrames(() => got.AddRange(client[0].GetPackages()), () => got.Exists(p => p is NetPackage_PlayerId));
			got = got.GetRange(got.FindIndex(p => p is NetPackage_WorldInfo), 3 + this.game.World.ChunkClusters.Count);
			Assert.IsType<NetPackage_GameStats>(got[1]);
			Assert.IsType<NetPackage_ChunkClusterInfo>(got[2]);
			// The player id package names the client.
			Assert.IsType<NetPackage_PlayerId>(got[got.Count - 1]);
			Assert.Equal(clientId, BitConverter.ToInt32(NetworkTests.Bytes(got[got.Count - 1]), 1));
		}
		finally
		{
			this.Leave(clientId, client);
		}
	}

	[Fact]
	public void AJoiningPlayerStartsOnTheGroundAndIsSentTheChunksWithinItsViewDistance()
	{
		int clientId = this.Admit("Lander");
		NetConnection[] client = this.Connect(clientId);
		try
		{
			// What the client asks once it has its id, with the view distance of its options.
			client[0].SendPackage(new NetPackage_RequestToSpawnPlayer(clientId, "Lander", "playerMale", string.Empty, 7));
			client[0].Flush();
			List<Package> got = new List<Package>();
			this.game.RunFrames(() => got.AddRange(client[0].GetPackages()), () => got.FindAll(p => p is NetPackage_Chunk).Count == 49);
			Vector3i feet = World.worldToBlockPos(this.game.World.GetEntity(this.cm.GetEntityIdForClientId(clientId)).position);
			Assert.Equal(0, this.game.World.GetBlock(feet).type);
			Assert.NotEqual(0, this.game.World.GetBlock(feet - new Vector3i(0, 1, 0)).type);
		}
		finally
		{
			this.Leave(clientId, client);
		}
	}

	/// <summary>
	/// The client's player, which the server makes on the client's request (sent once the client has its id).
	/// </summary>
	private EntityPlayer Spawn(int _clientId, NetConnection[] _channels, string _name)
	{
		_channels[0].SendPackage(new NetPackage_RequestToSpawnPlayer(_clientId, _name, "playerMale", string.Empty, 5));
		_channels[0].Flush();
		EntityPlayer player = null;
		this.game.RunFrames(null, () => (player = this.game.World.GetEntity(this.cm.GetEntityIdForClientId(_clientId)) as EntityPlayer) != null);
		return player;
	}

	/// <summary>
	/// A package as its client writes it (_write: its fields), read as the server reads it off a channel.
	/// </summary>
	private static T Written<T>(Action<BinaryWriter> _write) where T : Package, new()
	{
		MemoryStream ms = new MemoryStream();
		_write(new BinaryWriter(ms));
		ms.Position = 0;
		T p = new T();
		p.Read(new BinaryReader(ms));
		return p;
	}

	/// <summary>
	/// The client's report of its player, whose bag holds the bullets in its first slot.
	/// </summary>
	private static void Report(int _clientId, NetConnection _channel, int _bullets)
	{
		PlayerDataFile pdf = new PlayerDataFile { bag = new InventoryField[] { new InventoryField(ItemBase.GetItem("bullet"), _bullets) } };
		_channel.SendPackage(NetworkTests.Written<NetPackage_PlayerData>(_w => { _w.Write(_clientId); pdf.Write(_w); }));
		_channel.Flush();
	}

	[Fact]
	public void AClientsPlayerFollowsItsMovesAndItsSaveHoldsWhatItLastReported()
	{
		string plr = StaticDirectories.GetPlayerDataDir() + "/id-Walker." + PlayerDataFile.EXT;
		Func<int> savedBullets = delegate
		{
			PlayerDataFile f = new PlayerDataFile();
			using (BinaryReader r = new BinaryReader(File.OpenRead(plr)))
			{
				f.Read(r, uint.MaxValue);
			}
			return f.bag.Length > 0 ? f.bag[0].count : 0;
		};
		int clientId = this.Admit("Walker");
		NetConnection[] client = this.Connect(clientId);
		try
		{
			// The player walks 100 blocks east and its client sends where it is: the server's copy goes there, the
			// chunks around it come, and its own place is not sent back to it.
			EntityPlayer player = this.Spawn(clientId, client, "Walker");
			Vector3 there = player.position + new Vector3(100f, 0f, 0f);
			client[0].SendPackage(NetworkTests.Written<NetPackage_EntityPosAndRot>(_w => { _w.Write(player.entityId); VectorIO.Write(_w, there); VectorIO.Write(_w, new Vector3(0f, 90f, 0f)); }));
			client[0].Flush();
			long key = WorldChunkCache.MakeChunkKey(World.toChunkXZ(Mathf.FloorToInt(there.x)), World.toChunkXZ(Mathf.FloorToInt(there.z)));
			FieldInfo chunk = typeof(NetPackage_Chunk).GetField("chunk", BindingFlags.Instance | BindingFlags.NonPublic);
			List<Package> got = new List<Package>();
			this.game.RunFrames(() => got.AddRange(client[0].GetPackages()), () => got.Exists(p => p is NetPackage_Chunk && ((Chunk)chunk.GetValue(p)).Key == key));
			Assert.Equal(there, player.position);
			Assert.DoesNotContain(got, p => p is NetPackage_EntityPosAndRot && TrackingTests.entityIdOf(p) == player.entityId);
			// It reports its bag: the server writes it, and the world's save leaves it.
			NetworkTests.Report(clientId, client[0], 30);
			this.game.RunFrames(null, () => File.Exists(plr) && savedBullets() == 30);
			string header = StaticDirectories.GetSaveGameDir() + "/main.ttw";
			DateTime before = File.GetLastWriteTimeUtc(header);
			this.game.GameManager.m_GUIConsole.QueueCommand("saveworld");
			this.game.RunFrames(null, () => File.GetLastWriteTimeUtc(header) > before);
			Assert.Equal(30, savedBullets());
			// It leaves, its last report reaching the server just before its channels close.
			NetworkTests.Report(clientId, client[0], 20);
			NetConnection server = this.cm.GetNetConnection(clientId, 1);
			FieldInfo received = typeof(NetConnection).GetField("receivedPackages", BindingFlags.Instance | BindingFlags.NonPublic);
			Assert.True(SpinWait.SpinUntil(() => ((List<Package>)received.GetValue(server)).Count > 0, 10000));
			Array.ForEach(client, _c => _c.Disconnect());
			Assert.True(SpinWait.SpinUntil(() => server.disconnecting, 10000));
		}
		finally
		{
			this.Leave(clientId, client);
		}
		Assert.Equal(20, savedBullets());
		// It comes back, and the server shuts down before it reports again: the save keeps its bag, not the server
		// copy's empty one. The engine sends OnApplicationQuit as the program ends; then the server starts again.
		clientId = this.Admit("Walker");
		client = this.Connect(clientId);
		this.Spawn(clientId, client, "Walker");
		this.game.GameManager.m_GUIConsole.QueueCommand("shutdown");
		try
		{
			this.game.RunFrames(null, () => PlayerLoop.IsQuitting);
			PlayerLoop.Run();
		}
		finally
		{
			Array.ForEach(client, _c => _c.Disconnect());
			this.cm.Shutdown();
			PlayerLoop.Reset();
			ConnectionManager.Instance = null;
			ConnectionManager.LevelLoadOperation = null;
			Network.Disconnect();
			PlayerLoop.LoadScene(Program.SceneDedicated);
			this.game.RunFrames(() => this.game.GameManager = UnityEngine.Object.FindObjectOfType<GameManager>(), () => this.game.GameManager != null && this.game.GameManager.World != null);
		}
		Assert.Equal(20, savedBullets());
	}

	[Fact]
	public void ALoginOfAnotherVersionUnsignedOrPastThePlayerLimitIsRefused()
	{
		int max = GamePrefs.GetInt(EnumGamePrefs.ServerMaxPlayerCount);
		Assert.StartsWith("Version mismatch", this.Login("Old", "token", "Alpha 8.0"));
		Assert.Equal("Not signed in", this.Login("Unsigned", ""));
		GamePrefs.Set(EnumGamePrefs.ServerMaxPlayerCount, this.cm.GetConnectedClientCount());
		try
		{
			Assert.Equal("Server is full", this.Login("Late"));
		}
		finally
		{
			GamePrefs.Set(EnumGamePrefs.ServerMaxPlayerCount, max);
		}
	}

	[Fact]
	public void TheServerRefusesUnknownClientsAndEndsAChannelOnABadFrame()
	{
		int port = GamePrefs.GetInt(EnumGamePrefs.ServerPort) + 1;
		// A socket that names no logged-in client is closed.
		using (TcpClient stranger = new TcpClient("127.0.0.1", port))
		{
			VectorIO.Write(stranger.GetStream(), 99999);
			stranger.ReceiveTimeout = 5000;
			Assert.Equal(0, stranger.GetStream().Read(new byte[1], 0, 1));
		}
		// A package type not in Package's table: the server ends that channel, and the client sees it close.
		int clientId = this.Admit("Stranger");
		NetConnection[] client = this.Connect(clientId);
		client[0].SendPackage(new WorldDataPackage(new AtmosphereBlend()));
		client[0].Flush();
		this.game.RunFrames(null, () => client[0].disconnecting && this.cm.GetNetConnection(clientId, 1).disconnecting);
		this.Leave(clientId, client);
		// A frame that ends before its announced size: the same.
		clientId = this.Admit("Truncated");
		client = new NetConnection[] { this.Open(clientId, 2) };
		using (TcpClient raw = new TcpClient("127.0.0.1", port))
		{
			NetworkStream s = raw.GetStream();
			VectorIO.Write(s, clientId);
			VectorIO.Write(s, 100);
			VectorIO.Write(s, 0);
			VectorIO.Write(s, 1);
			s.Write(new byte[] { (byte)PackageType.RequestToEnterGame, 1, 2 }, 0, 3);
		}
		this.game.RunFrames(null, () => this.cm.GetNetConnection(clientId, 1).disconnecting);
		this.Leave(clientId, client);
	}
}
