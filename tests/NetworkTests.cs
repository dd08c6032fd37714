using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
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
	/// looks the client up (0: refused).
	/// </summary>
	private int Login(string _name, string _token = "token", string _version = "Alpha 9.0")
	{
		NetworkPlayer player = new NetworkPlayer(++NetworkTests.lastPlayer);
		this.cm.networkView.RPC("RPC_PlayerLogin", RPCMode.Server, this.cm.networkView.viewID, player, _name, "id-" + _name, _token, "Alpha 9.0", _version);
		foreach (ClientInfo info in this.cm.GetConnectedClients())
		{
			if (info.networkPlayer == player)
			{
				return info.clientId;
			}
		}
		return 0;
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

	private static byte[] Bytes(Package _p)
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
		int clientId = this.Login("Packager");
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
		int clientId = this.Login("Joiner");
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
		int clientId = this.Login("Lander");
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

	[Fact]
	public void ALoginOfAnotherVersionUnsignedOrPastThePlayerLimitIsRefused()
	{
		int max = GamePrefs.GetInt(EnumGamePrefs.ServerMaxPlayerCount);
		Assert.Equal(0, this.Login("Old", "token", "Alpha 8.0"));
		Assert.Equal(0, this.Login("Unsigned", ""));
		GamePrefs.Set(EnumGamePrefs.ServerMaxPlayerCount, this.cm.GetConnectedClientCount());
		try
		{
			Assert.Equal(0, this.Login("Late"));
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
		int clientId = this.Login("Stranger");
		NetConnection[] client = this.Connect(clientId);
		client[0].SendPackage(new WorldDataPackage(new AtmosphereBlend()));
		client[0].Flush();
		this.game.RunFrames(null, () => client[0].disconnecting && this.cm.GetNetConnection(clientId, 1).disconnecting);
		this.Leave(clientId, client);
		// A frame that ends before its announced size: the same.
		clientId = this.Login("Truncated");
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
