using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The hub of a running game: it makes the world, starts the server (or joins one as a client),
/// plays the game mode through its GameStateManager, and takes the network's package callbacks and
/// the RPCs that ConnectionManager hands on. The server decides; clients ask it by RPC.
/// </summary>
public class GameManager : MonoBehaviour, INetConnectionCallbacks
{
	public static bool IsDedicatedServer;

	public static bool bPhysicsActive = true;

	// Whether the world is saved (the debug menu turns it off).
	public static bool bSavingActive = true;

	// Whether the AI director's nodes are drawn.
	public static bool bShowDirectorNodes;

	// The map of the whole world the minimap shows; none when the world has no map image.
	public Texture2D MapTexture;

	// Whether blocks get their ticks (the debug menu turns it off).
	public static bool bTickingActive = true;

	/// <summary>
	/// The version a client must send at login.
	/// </summary>
	private const string cVersion = "Alpha 9.0";

	public World World;

	public ChunkManager m_ChunkManager;

	public GUIWindowManager windowManager;

	public ConsoleSdtd m_GUIConsole;

	public AdminTools adminTools;

	private bool isServer;

	private bool isGameRunning;

	private GameStateManager gameStateManager;

	private IChunkProvider chunkProvider;

	private PersistentPlayerList persistentPlayers = new PersistentPlayerList();

	private SpawnPointList spawnPoints = new SpawnPointList();

	public Dictionary<int, string> clientPlayerIds = new Dictionary<int, string>();

	// The id each client's player logged in with, by the player's name, kept after the client leaves.
	public Dictionary<string, string> playerIdsByName = new Dictionary<string, string>();

	private Dictionary<Vector3i, Transform> blockParticles = new Dictionary<Vector3i, Transform>();

	/// <summary>
	/// Which entity holds each opened container, by the container's block position.
	/// </summary>
	private Dictionary<Vector3i, int> lockedTileEntities = new Dictionary<Vector3i, int>();

	private List<Action> singleTasks = new List<Action>();

	private float worldTimeRest;

	private float timeOfDayIncPerSec;

	protected void Awake()
	{
		GameManager.IsDedicatedServer = StaticDirectories.CheckIfStartedAsDedicatedServer();
		this.windowManager = (GUIWindowManager)UnityEngine.Object.FindObjectOfType(typeof(GUIWindowManager));
		this.windowManager.Add(DecalEditWindow.DecalWindowName, new DecalEditWindow(this));
		// The windows the player opens in the game: crafting, creative menu, and those of the containers.
		this.windowManager.Add(CraftingWindow.WindowName, new CraftingWindow(this));
		this.windowManager.Add(CreativeMenuWindow.WindowName, new CreativeMenuWindow(this));
		this.windowManager.Add(LootContainerWindow.WindowName, new LootContainerWindow(this));
		this.windowManager.Add(CampfireWindowController.ControllerName, new CampfireWindowController(this));
		this.windowManager.Add(ForgeWindow.ForgeWindowName, new ForgeWindow(this));
		this.windowManager.Add(TileEntityInfoWindow.InfoWindowName, new TileEntityInfoWindow(this));
		this.gameStateManager = new GameStateManager(this);
		this.m_GUIConsole = new ConsoleSdtd(this);
		this.windowManager.Add(ConsoleSdtd.WindowName, this.m_GUIConsole);
		this.adminTools = new AdminTools();
	}

	/// <summary>
	/// A process that started the network as server, or a dedicated one, hosts the game; any other
	/// joins the server it logged in to.
	/// </summary>
	protected void Start()
	{
		this.isServer = Network.isServer || GameManager.IsDedicatedServer;
		// The blocks, items and other config the world is made of come first.
		WorldStaticData.Init2(false, (MeshDescriptionCollection)UnityEngine.Object.FindObjectOfType(typeof(MeshDescriptionCollection)), GameManager.IsDedicatedServer);
		this.timeOfDayIncPerSec = 24000f / (GamePrefs.GetInt(EnumGamePrefs.DayNightLength) * 60);
		GameStats.Set(EnumGameStats.TimeOfDayIncPerSec, (int)this.timeOfDayIncPerSec);
		ConnectionManager cm = SingletonMonoBehaviour<ConnectionManager>.Instance;
		cm.gameManager = this;
		this.windowManager.Add(EnumNGUIWindow.EditEntity.ToString(), new EditEntityWindow());
		if (this.isServer)
		{
			this.chunkProvider = GameManager.createChunkProvider();
			this.createWorld(this.chunkProvider);
			cm.StartServer(GamePrefs.GetInt(EnumGamePrefs.ServerPort), this, this.AddSingleTask);
			this.gameStateManager.StartGame(true);
			this.isGameRunning = true;
			if (GameManager.IsDedicatedServer)
			{
				this.startRemoteConsoles();
			}
			else
			{
				this.spawnLocalPlayer(null);
			}
			Log.Out("Game started: " + GamePrefs.GetString(EnumGamePrefs.GameName) + " in " + GamePrefs.GetString(EnumGamePrefs.GameWorld) + "; the server is ready on port " + GamePrefs.GetInt(EnumGamePrefs.ServerPort));
			return;
		}
		cm.StartClient(this.AddSingleTask);
		if (cm.IsNetworkStarted)
		{
			cm.ClientChannel1Connection.SendPackage(new NetPackage_RequestToEnterGame(ConnectionManager.LocalConnectionId, GamePrefs.GetString(EnumGamePrefs.PlayerName)));
		}
	}

	/// <summary>
	/// Runs the tasks the network threads handed over, moves the server's clock on, plays a tick of
	/// the game mode and then one of the server's AI director.
	/// </summary>
	protected void Update()
	{
		Action[] tasks;
		lock (this.singleTasks)
		{
			tasks = this.singleTasks.ToArray();
			this.singleTasks.Clear();
		}
		for (int i = 0; i < tasks.Length; i++)
		{
			tasks[i]();
		}
		this.m_GUIConsole.Run();
		if (this.isServer && ConnectionManager.Instance.Server != null)
		{
			// Sends what the server queued for its clients.
			ConnectionManager.Instance.PumpClientConnections();
		}
		if (!this.isGameRunning || this.World == null)
		{
			return;
		}
		if (this.isServer)
		{
			this.worldTimeRest += Time.deltaTime * this.timeOfDayIncPerSec;
			this.World.gameTime += (ulong)this.worldTimeRest;
			this.worldTimeRest -= (int)this.worldTimeRest;
		}
		this.isGameRunning = this.gameStateManager.OnUpdateTick();
		if (this.isGameRunning && this.World.aiDirector != null)
		{
			this.World.aiDirector.Tick(Time.deltaTime);
		}
		if (this.isGameRunning && this.isServer)
		{
			this.m_ChunkManager.Update();
		}
		if (this.isGameRunning)
		{
			this.World.OnUpdateTick();
			this.World.audioManager.Tick(Time.deltaTime);
			this.World.Blips.TickBlips(Time.deltaTime);
			if (this.worldEnvironment != null)
			{
				this.worldEnvironment.WorldTimeChanged();
			}
		}
		if (this.isGameRunning && this.World.trackingManager != null)
		{
			this.World.trackingManager.UpdateTrackers();
		}
		// The score list shows the players while it is open.
		if (NGUIWindowManager.Instance != null && NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.ScoreBoard))
		{
			NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.ScoreBoard).GetComponent<ScoreListMono>().UpdatePlayerRows(this.World.GetPlayers());
		}
	}

	protected void OnApplicationQuit()
	{
		if (this.isServer && this.World != null)
		{
			this.savePlayers();
			this.SaveAndCleanupWorld();
		}
		if (this.isServer)
		{
			// The admin file lies in the save-game folder, which the world's save made.
			this.adminTools.Save();
		}
		if (this.m_GUIConsole.telnetServer != null)
		{
			this.m_GUIConsole.telnetServer.Disconnect();
		}
		ControlPanel.End();
		this.m_GUIConsole.UnregisterLogCallback();
	}

	/// <summary>
	/// The dedicated server's console over telnet and its web control panel, each if its pref enables it.
	/// </summary>
	private void startRemoteConsoles()
	{
		if (GamePrefs.GetBool(EnumGamePrefs.TelnetEnabled))
		{
			NetTelnetServer telnetServer = new NetTelnetServer(GamePrefs.GetInt(EnumGamePrefs.TelnetPort));
			telnetServer.SetConsole(this.m_GUIConsole);
			this.m_GUIConsole.SetTelnetServer(telnetServer);
		}
		if (GamePrefs.GetBool(EnumGamePrefs.ControlPanelEnabled))
		{
			ControlPanel.SetConsole(this.m_GUIConsole);
			ControlPanel.Start(GamePrefs.GetInt(EnumGamePrefs.ControlPanelPort));
		}
	}

	/// <summary>
	/// The network's threads queue work here; it runs on the main thread at the next frame.
	/// </summary>
	public void AddSingleTask(Action _task)
	{
		lock (this.singleTasks)
		{
			this.singleTasks.Add(_task);
		}
	}

	/// <summary>
	/// Only the server's world has an AI director.
	/// </summary>
	/// <summary>
	/// The world GameWorld names: a level whose chunks were made before (Data/Worlds/&lt;name&gt;/Region, such as a flat
	/// world) is read from disc; any other name is a world generated with the name as its seed.
	/// </summary>
	private static IChunkProvider createChunkProvider()
	{
		string levelName = GamePrefs.GetString(EnumGamePrefs.GameWorld);
		if (Directory.Exists(StaticDirectories.GetSaveGameRegionDirDefault(levelName)))
		{
			return new ChunkProviderDisc(new WorldFileHeader(), levelName, GamePrefs.GetString(EnumGamePrefs.GameName));
		}
		return new ChunkProviderGenerateWorld(levelName, GamePrefs.GetString(EnumGamePrefs.GameName));
	}

	private void createWorld(IChunkProvider _chunkProvider)
	{
		this.World = new World();
		this.World.Init(this, _chunkProvider, new GameObject("Chunks").transform, this.isServer ? new AIDirector(this.World) : null, false);
		this.m_ChunkManager = this.World.m_ChunkManager;
		this.worldEnvironment = (WorldEnvironmentAbstract)UnityEngine.Object.FindObjectOfType(typeof(WorldEnvironmentAbstract));
		if (this.worldEnvironment != null)
		{
			this.worldEnvironment.Init(new WorldCreationData(), this.World, (_chunkProvider != null) ? _chunkProvider.GetBiomeProvider() : null);
		}
		this.addConsoleCommands();
	}

	/// <summary>
	/// Every command of the console, on the world just made.
	/// </summary>
	private void addConsoleCommands()
	{
		ConsoleSdtd c = this.m_GUIConsole;
		c.commands.Clear();
		c.AddCommand(new Command_listplayers(c, this.World));
		c.AddCommand(new Command_listthreads(c));
		c.AddCommand(new Command_kick(c, this));
		c.AddCommand(new Command_ban(c, this));
		c.AddCommand(new Command_admin(c, this));
		c.AddCommand(new Command_mod(c, this));
		c.AddCommand(new Command_whitelist(c, this));
		c.AddCommand(new Command_cp(c, this));
		c.AddCommand(new Command_say(c, this));
		c.AddCommand(new Command_shutdown(c, this));
		c.AddCommand(new Command_saveworld(c, this));
		c.AddCommand(new Command_gameover(c, this));
		c.AddCommand(new Command_debugmenu(c, this));
		c.AddCommand(new Command_enablescope(c));
		c.AddCommand(new Command_aiddebug(c));
		c.AddCommand(new Command_sounddebug(c));
		c.AddCommand(new Command_spawnwanderinghorde(c, this));
		c.AddCommand(new Command_spawnairdrop(c, this));
		c.AddCommand(new Command_shownexthordetime(c, this));
		c.AddCommand(new Command_buff(c, this));
		c.AddCommand(new Command_debuff(c, this));
		c.AddCommand(new Command_smoothworld(c, this));
		c.AddCommand(new Command_generatemap(c, this));
		c.AddCommand(new Command_convertdtm(c, this));
	}

	/// <summary>
	/// Ends the game: the quit saves the world, the players and the admin file.
	/// </summary>
	public void Shutdown()
	{
		Application.Quit();
	}

	public IChunkProvider ChunkProvider
	{
		get { return this.chunkProvider; }
	}

	public NetworkView GetRPCNetworkView()
	{
		return SingletonMonoBehaviour<ConnectionManager>.Instance.networkView;
	}

	// The scene's sun, moon and daylight, which follow the world's time round the local player.
	public WorldEnvironmentAbstract worldEnvironment;

	public GameStateManager gameStatsManager
	{
		get { return this.gameStateManager; }
	}


	// The block tool the local player uses (terrain tools), null for none.
	private IBlockTool activeBlockTool;

	public IBlockTool GetActiveBlockTool()
	{
		return this.activeBlockTool;
	}

	public void SetActiveBlockTool(IBlockTool _tool)
	{
		this.activeBlockTool = _tool;
	}

	/// <summary>
	/// Leaves the game: its windows close, a server saves its world, players and admin file, and a client sends the
	/// server its player's data. The network's disconnect message takes ConnectionManager back to the menu.
	/// </summary>
	public void Disconnect()
	{
		this.windowManager.CloseAllOpenWindows();
		if (this.isServer && this.World != null)
		{
			this.savePlayers();
			this.SaveAndCleanupWorld();
			this.adminTools.Save();
		}
		else if (this.World != null && this.World.GetLocalPlayer() != null)
		{
			// A client's player goes with what it carries, for the server to save.
			SingletonMonoBehaviour<ConnectionManager>.Instance.ClientChannel1Connection.SendPackage(new NetPackage_PlayerData(ConnectionManager.LocalConnectionId, this.World.GetLocalPlayer()));
			SingletonMonoBehaviour<ConnectionManager>.Instance.ClientChannel1Connection.Flush();
		}
		Network.Disconnect();
	}

	/// <summary>
	/// The game is one of editing a world (its game mode, as the server's stats tell).
	/// </summary>
	public bool IsEditMode()
	{
		return GameStats.GetInt(EnumGameStats.GameModeId) == (int)EnumGameMode.EditWorld;
	}

	public GUIWindowManager GetWindowManager()
	{
		return this.windowManager;
	}

	public PersistentPlayerList GetPersistentPlayerList()
	{
		return this.persistentPlayers;
	}

	/// <summary>
	/// A line of text (a localization key) for the local player, in the tooltip window; a dedicated
	/// server has no windows to show it in.
	/// </summary>
	public void ShowTooltip(string _text)
	{
		if (NGUIWindowManager.Instance != null)
		{
			NGUIWindowManager.Instance.SetLabelText(EnumNGUIWindow.TooltipLine, _text, true);
			NGUIWindowManager.Instance.Show(EnumNGUIWindow.TooltipLine, true);
		}
	}

	public GameStateManager GetGameStateManager()
	{
		return this.gameStateManager;
	}

	/// <summary>
	/// Writes the chunks and the world's header.
	/// </summary>
	public void SaveWorld()
	{
		if (this.chunkProvider != null && GameManager.bSavingActive)
		{
			this.chunkProvider.SaveAll();
			WorldFileHeader header = new WorldFileHeader();
			header.SetFrom(this.World, this.chunkProvider);
			Directory.CreateDirectory(StaticDirectories.GetSaveGameDir());
			header.Save(StaticDirectories.GetSaveGameDir() + "/main.ttw");
		}
	}

	public void SaveAndCleanupWorld()
	{
		this.SaveWorld();
		this.Cleanup();
	}

	/// <summary>
	/// Ends the game's state, then drops the world and its entities; the network stays as it is.
	/// </summary>
	public void Cleanup()
	{
		this.gameStateManager.EndGame();
		if (this.World != null)
		{
			foreach (Entity2 entity in this.World.Entities.ToArray())
			{
				UnityEngine.Object.Destroy(entity.gameObject);
			}
		}
		this.World = null;
		this.m_ChunkManager = null;
		this.isGameRunning = false;
		this.blockParticles.Clear();
		this.lockedTileEntities.Clear();
	}

	/// <summary>
	/// A player logs in: one of another version, one not signed in (no player id or sign-in token),
	/// one past the player limit, a banned one or, with a whitelist, one not on it is refused; the
	/// sign-in service is asked about the others (CheckUsername), and only one it lets play is added
	/// as a client and told the game's info. The service gives no answer when it can't be reached.
	/// </summary>
	public void ProcessPlayerLogin(NetworkViewID _viewId, NetworkPlayer _networkPlayer, string _playerName, string _playerID, string _token, string _versionNr)
	{
		ConnectionManager cm = SingletonMonoBehaviour<ConnectionManager>.Instance;
		string reason = null;
		DateTime bannedUntil;
		if (_versionNr != GameManager.cVersion)
		{
			reason = "Version mismatch: server runs " + GameManager.cVersion + ", client " + _versionNr;
		}
		else if (_playerID.Length == 0 || _token.Length == 0)
		{
			reason = "Not signed in";
		}
		else if (cm.GetConnectedClientCount() >= GamePrefs.GetInt(EnumGamePrefs.ServerMaxPlayerCount))
		{
			reason = "Server is full";
		}
		else if (this.adminTools.isBanned(_playerID, out bannedUntil))
		{
			reason = "Banned until " + bannedUntil;
		}
		else if (this.adminTools.IsWhiteListEnabled() && !this.adminTools.IsWhitelisted(_playerID))
		{
			reason = "Not on the whitelist";
		}
		if (reason == null)
		{
			base.StartCoroutine(PlayerLoginRequest.CheckUsername(_playerName, _token, delegate(string _name, bool _bAllowedToPlay)
			{
				this.answerLogin(_networkPlayer, _playerName, _playerID, _bAllowedToPlay ? null : "Not allowed to play");
			}));
			return;
		}
		this.answerLogin(_networkPlayer, _playerName, _playerID, reason);
	}

	/// <summary>
	/// A refused player is told why; an allowed one is added as a client and told the game's info.
	/// </summary>
	private void answerLogin(NetworkPlayer _networkPlayer, string _playerName, string _playerID, string _reason)
	{
		if (_reason != null)
		{
			Log.Out("Denying player '" + _playerName + "': " + _reason);
			this.GetRPCNetworkView().RPC("RPC_PlayerDenied", _networkPlayer, _reason);
			return;
		}
		ConnectionManager cm = SingletonMonoBehaviour<ConnectionManager>.Instance;
		int clientId = cm.AddClient(cm.networkView, _networkPlayer);
		this.clientPlayerIds[clientId] = _playerID;
		GameServerInfo info = new GameServerInfo();
		info.SetValue(GameInfoString.GameMode, GamePrefs.GetString(EnumGamePrefs.GameMode));
		info.SetValue(GameInfoBool.IsDedicated, GameManager.IsDedicatedServer);
		Log.Out("Player '" + _playerName + "' (" + _playerID + ") logged in as client " + clientId);
		this.GetRPCNetworkView().RPC("RPC_PlayerAllowed", _networkPlayer, clientId, info.ToString());
	}

	/// <summary>
	/// Sends a joining client the world, the stats, the chunk clusters and its own id and data.
	/// </summary>
	public void RequestToEnterGame(int _playerId, string _name)
	{
		string playerId = this.clientPlayerIds[_playerId];
		PersistentPlayerData ppd;
		if (!this.persistentPlayers.Players.TryGetValue(playerId, out ppd))
		{
			ppd = new PersistentPlayerData();
			ppd.PlayerId = playerId;
			this.persistentPlayers.Players[playerId] = ppd;
		}
		NetConnection connection = SingletonMonoBehaviour<ConnectionManager>.Instance.GetNetConnection(_playerId, 1);
		connection.SendPackage(new NetPackage_WorldInfo(GamePrefs.GetString(EnumGamePrefs.GameMode), GamePrefs.GetString(EnumGamePrefs.GameWorld), GamePrefs.GetString(EnumGamePrefs.GameName), this.persistentPlayers));
		connection.SendPackage(new NetPackage_GameStats(GameStats.Instance));
		for (int i = 0; i < this.World.ChunkClusters.Count; i++)
		{
			connection.SendPackage(new NetPackage_ChunkClusterInfo(i, this.World.ChunkClusters[i]));
		}
		connection.SendPackage(new NetPackage_PlayerId(_playerId, 0, this.loadPlayerData(playerId)));
	}

	/// <summary>
	/// Makes the client's player where it last stood (or at a spawn point) and ties it to the client.
	/// </summary>
	public void RequestToSpawnPlayer(int _playerId, string _name, string _skinName, string _skinTexture, int _chunkViewDim)
	{
		PlayerDataFile pdf = this.loadPlayerData(this.clientPlayerIds[_playerId]);
		Vector3 pos = (pdf.pos == Vector3.zero) ? this.getSpawnPosition() : pdf.pos;
		EntityPlayer player = (EntityPlayer)EntityFactory.CreateEntity(EntityClass.FromString(_skinName), pos, pdf.rot);
		player.EntityName = _name;
		this.playerIdsByName[_name] = this.clientPlayerIds[_playerId];
		// Tied to the client first, so that the client is sent the entities already in the world.
		SingletonMonoBehaviour<ConnectionManager>.Instance.RegisterClientEntity(_playerId, player.entityId);
		this.World.SpawnEntityInWorld(player, true);
		// The client is sent its own player, which it plays as its local player.
		SingletonMonoBehaviour<ConnectionManager>.Instance.GetNetConnection(_playerId, 1).SendPackage(new NetPackage_EntitySpawn(player) { ownPlayer = true });
		player.ChunkObserver.viewDim = _chunkViewDim;
		this.GameMessage(EnumGameMessages.JoinedGame, player, null);
	}

	/// <summary>
	/// The local player of the name the options chose: the host's is made as a client's is (RequestToSpawnPlayer), of
	/// the model the options chose; a client's is the one the server spawned for it (NetPackage_EntitySpawn).
	/// </summary>
	public void spawnLocalPlayer(EntityPlayerLocal _player)
	{
		// Where the game's save left the host's player, with what it carried; a client's came with PlayerId.
		PlayerDataFile pdf = (_player != null) ? this.playerDataFile : this.loadPlayerData(GamePrefs.GetString(EnumGamePrefs.PlayerName));
		EntityPlayerLocal player = _player ?? (EntityPlayerLocal)EntityFactory.CreateEntity(EntityClass.FromString(GamePrefs.GetString(EnumGamePrefs.OptionsPlayerModel)), typeof(EntityPlayerLocal), pdf.pos != Vector3.zero ? pdf.pos : this.getSpawnPosition(), pdf.rot);
		player.EntityName = GamePrefs.GetString(EnumGamePrefs.PlayerName);
		this.World.SpawnEntityInWorld(player, true);
		Entity2.LocalEntityId = player.entityId;
		// Where it comes into the world is where it comes back after a death when it has no bed.
		player.lastSpawnPosition = new SpawnPosition(player.position, player.rotation.y);
		// The bag window's grid holds the player's bag from now on, so what is picked up before it first opens is in the bag.
		NGUIWindowManager.Instance.NGuiUpperBackpack.GetComponent<NGuiInvGrid>().SetContent(player.bag.GetSlots());
		// The recipes it knows: none in a new game.
		CraftingManager.AlreadyCraftedList = new List<string>(pdf.knownRecipes);
		if (pdf.pos != Vector3.zero)
		{
			pdf.ToPlayer(player);
		}
	}

	/// <summary>
	/// Where a player starts that has no place of its own: at a spawn point of the world, else on the ground at the
	/// world's middle, whose chunk is loaded for it.
	/// </summary>
	public Vector3 getSpawnPosition()
	{
		Vector3 pos;
		if (this.spawnPoints.Count > 0)
		{
			return World.blockToTransformPos(this.spawnPoints[this.World.GetRand().Next(this.spawnPoints.Count)]);
		}
		if (this.World.GetChunkSync(0, 0) == null)
		{
			this.chunkProvider.GetChunk(0, 0);
		}
		this.World.GetRandomSpawnPositionMinMaxToPosition(Vector3.zero, 0, 0, true, out pos);
		return pos;
	}

	private PlayerDataFile loadPlayerData(string _playerId)
	{
		PlayerDataFile pdf = new PlayerDataFile();
		string path = StaticDirectories.GetPlayerDataDir() + "/" + _playerId + "." + PlayerDataFile.EXT;
		if (File.Exists(path))
		{
			using (BinaryReader br = new BinaryReader(File.OpenRead(path)))
			{
				pdf.Read(br, uint.MaxValue);
			}
		}
		return pdf;
	}

	/// <summary>
	/// Writes the host's player under its name, and each connected client's that has no save yet where it stands: a client
	/// saves what it carries by its reports (NetPackage_PlayerData), which the server's copy, whose bag is empty, would overwrite.
	/// </summary>
	private void savePlayers()
	{
		if (this.World.GetLocalPlayer() != null)
		{
			PlayerDataFile local = new PlayerDataFile();
			local.FromPlayer(this.World.GetLocalPlayer());
			this.writePlayerData(GamePrefs.GetString(EnumGamePrefs.PlayerName), local);
		}
		ConnectionManager cm = SingletonMonoBehaviour<ConnectionManager>.Instance;
		foreach (int clientId in new List<int>(this.clientPlayerIds.Keys))
		{
			EntityPlayer player = this.World.GetEntity(cm.GetEntityIdForClientId(clientId)) as EntityPlayer;
			if (player != null && !File.Exists(StaticDirectories.GetPlayerDataDir() + "/" + this.clientPlayerIds[clientId] + "." + PlayerDataFile.EXT))
			{
				PlayerDataFile pdf = new PlayerDataFile();
				pdf.FromPlayer(player);
				this.SavePlayerData(clientId, pdf);
			}
		}
	}

	public void SavePlayerData(int _clientId, PlayerDataFile _playerDataFile)
	{
		this.writePlayerData(this.clientPlayerIds[_clientId], _playerDataFile);
	}

	private void writePlayerData(string _playerId, PlayerDataFile _playerDataFile)
	{
		Directory.CreateDirectory(StaticDirectories.GetPlayerDataDir());
		using (BinaryWriter bw = new BinaryWriter(File.Create(StaticDirectories.GetPlayerDataDir() + "/" + _playerId + "." + PlayerDataFile.EXT)))
		{
			_playerDataFile.Write(bw);
		}
	}

	public void PlayerDisconnected(int _clientId)
	{
		ConnectionManager cm = SingletonMonoBehaviour<ConnectionManager>.Instance;
		cm.RemoveClient(_clientId, false);
		cm.connectedClients.Remove(_clientId);
		this.clientPlayerIds.Remove(_clientId);
	}

	public void SetBlocksOnClients(int _exceptThisClient, NetPackage_SetBlock _package)
	{
		foreach (ClientInfo client in SingletonMonoBehaviour<ConnectionManager>.Instance.GetConnectedClients())
		{
			if (client.clientId != _exceptThisClient)
			{
				client.netConnection[0].SendPackage(_package);
			}
		}
	}

	public void ChangeBlocks(string persistentPlayerId, List<BlockChangeInfo> _blocks)
	{
		for (int i = 0; i < _blocks.Count; i++)
		{
			this.World.SetBlock(_blocks[i].clrIdx, _blocks[i].pos, _blocks[i].blockValue, true, true);
		}
	}

	public void RemoveChunk(long _chunkKey)
	{
		this.World.ChunkCache.chunks.Remove(_chunkKey);
	}

	/// <summary>
	/// The client's side of joining: the server's mode, world and game, on a world that gets its
	/// chunks from the server.
	/// </summary>
	public void WorldInfo(string _gameMode, string _levelName, string _gameName, PersistentPlayerList _playerList)
	{
		GamePrefs.Set(EnumGamePrefs.GameMode, _gameMode);
		GamePrefs.Set(EnumGamePrefs.GameWorld, _levelName);
		GamePrefs.Set(EnumGamePrefs.GameName, _gameName);
		this.persistentPlayers = _playerList;
		this.createWorld(null);
		this.gameStateManager.StartGame(false);
		this.isGameRunning = true;
	}

	public void ChunkClusterInfo(int _id, int _blockSize, bool _bInifiniteTerrain, Vector2i _cMin, Vector2i _cMax, string _pname, Vector3 _pos, Quaternion _rot)
	{
		while (this.World.ChunkClusters.Count <= _id)
		{
			this.World.ChunkClusters.Add(new ChunkCluster(this.World.ChunkClusters.Count, null));
		}
		ChunkCluster cluster = this.World.ChunkClusters[_id];
		cluster.BlockSize = _blockSize;
		cluster.IsFixedSize = !_bInifiniteTerrain;
		cluster.ChunkMinPos = _cMin;
		cluster.ChunkMaxPos = _cMax;
		cluster.Position = _pos;
		cluster.Rotation = _rot;
	}

	// What the server saved of this client's player, which PlayerId brought; its local player gets it.
	private PlayerDataFile playerDataFile;

	/// <summary>
	/// The server gave this client its id and saved data: the client asks for its player, which
	/// the server makes from that data.
	/// </summary>
	public void PlayerId(int _id, int _teamNumber, PlayerDataFile _playerDataFile)
	{
		this.playerDataFile = _playerDataFile;
		SingletonMonoBehaviour<ConnectionManager>.Instance.ClientChannel1Connection.SendPackage(new NetPackage_RequestToSpawnPlayer(_id, GamePrefs.GetString(EnumGamePrefs.PlayerName), GamePrefs.GetString(EnumGamePrefs.OptionsPlayerModel), GamePrefs.GetString(EnumGamePrefs.OptionsPlayerModelTexture), GamePrefs.GetInt(EnumGamePrefs.OptionsViewDistance)));
	}

	public void PlayerDenied(string _reason)
	{
		ErrorDialogWindow window = (ErrorDialogWindow)this.windowManager.GetWindow(ErrorDialogWindow.ID);
		window.Title = "Server refused you:";
		window.Text = _reason;
		this.windowManager.Open(window, true);
		Network.Disconnect();
	}

	public void PersistentPlayerLogin(PersistentPlayerData ppData)
	{
		this.persistentPlayers.Players[ppData.PlayerId] = ppData;
	}

	/// <summary>
	/// An accepted invite puts the other player on the player's list of allowed players, a
	/// removal takes it off.
	/// </summary>
	public void PersistentPlayerEvent(string playerID, string otherPlayerID, EnumPersistentPlayerDataReason reason)
	{
		PersistentPlayerData ppd;
		if (!this.persistentPlayers.Players.TryGetValue(playerID, out ppd))
		{
			return;
		}
		if (reason == EnumPersistentPlayerDataReason.ACL_AcceptedInvite && !ppd.ACL.Contains(otherPlayerID))
		{
			ppd.ACL.Add(otherPlayerID);
		}
		else if (reason == EnumPersistentPlayerDataReason.ACL_Removed)
		{
			ppd.ACL.Remove(otherPlayerID);
		}
	}

	/// <summary>
	/// The config loaders that would read the server's files are not in the build; the arrival is logged.
	/// </summary>
	public void ConfigFileReceived(string _name, byte[] _data)
	{
		Log.Out("Received config file " + _name + " (" + _data.Length + " bytes)");
	}

	public void SetPlayerSpawnPointList(SpawnPointList _startPoints)
	{
		this.spawnPoints = _startPoints;
	}

	/// <summary>
	/// The call is sent to the entity's object as a message named after its type.
	/// </summary>
	public void SimpleRPC(int _entityId, SimpleRPCType _rpcType, bool _bExeLocal, bool _bOnlyLocal)
	{
		Entity2 entity = this.World.GetEntity(_entityId);
		if (entity != null)
		{
			entity.SendMessage(_rpcType.ToString());
		}
	}

	/// <summary>
	/// Tells everyone of a player's arrival, departure or death, in the log and the chat.
	/// </summary>
	public void GameMessage(EnumGameMessages _type, EntityAlive _mainEntity, EntityAlive _otherEntity)
	{
		string text;
		switch (_type)
		{
		case EnumGameMessages.JoinedGame:
			text = "Player '" + _mainEntity.EntityName + "' joined the game";
			break;
		case EnumGameMessages.LeftGame:
			text = "Player '" + _mainEntity.EntityName + "' left the game";
			break;
		case EnumGameMessages.EntityWasKilled:
			text = (_otherEntity != null) ? ("Player '" + _mainEntity.EntityName + "' was killed by '" + _otherEntity.EntityName + "'") : ("Player '" + _mainEntity.EntityName + "' died");
			break;
		default:
			text = _mainEntity.EntityName + ": " + _type;
			break;
		}
		this.ChatMessage(text, -1, "Server", false);
	}

	/// <summary>
	/// A chat line: the server tells everyone, a client sends it to the server.
	/// </summary>
	public void SendChatMessage(string _msg, int _teamNo, string _playerName)
	{
		if (!this.isServer)
		{
			this.GetRPCNetworkView().RPC("RPC_ChatMessage", RPCMode.Server, _msg, _teamNo, _playerName, true);
			return;
		}
		this.ChatMessage(_msg, _teamNo, _playerName, true);
	}

	public void ChatMessage(string _msg, int _teamNo, string _playerName, bool _bOpenWdw)
	{
		Log.Out("Chat: '" + _playerName + "': " + _msg);
		GUIInGame gui = (GUIInGame)UnityEngine.Object.FindObjectOfType(typeof(GUIInGame));
		if (gui != null)
		{
			gui.wdwMessageView.QueueTeamMessage(_msg, _teamNo, _playerName);
		}
		if (this.isServer && SingletonMonoBehaviour<ConnectionManager>.Instance.IsNetworkStarted)
		{
			this.GetRPCNetworkView().RPC("RPC_ChatMessage", RPCMode.Others, _msg, _teamNo, _playerName, _bOpenWdw);
		}
	}

	public void ShowInfoText(string _txt, int _timeInSec)
	{
		Log.Out(_txt);
	}

	/// <summary>
	/// A sound is a noise the AI director (on the server) hears.
	/// </summary>
	public void PlaySoundAtPosition(Vector3 _pos, string _audioClipName, int _mode, int _distance)
	{
		if (this.World != null && this.World.aiDirector != null)
		{
			this.World.aiDirector.OnSoundPlayedAtPosition(Entity2.InvalidEntityId, _pos, _audioClipName);
		}
	}

	public void AddScoreServer(int _entityId, int _zombieKills, int _playerKills, int _otherTeamnumber)
	{
		EntityAlive entity = this.World.GetEntity(_entityId) as EntityAlive;
		if (entity != null)
		{
			entity.AddScore(0, _zombieKills, _playerKills, _otherTeamnumber);
		}
		SingletonMonoBehaviour<ConnectionManager>.Instance.SendToAllConnectedClients(1, new NetPackage_AddScore(_entityId, _zombieKills, _playerKills, _otherTeamnumber));
	}

	/// <summary>
	/// The server passes a reload on to the other clients; the reload is shown by the entity's model.
	/// </summary>
	public void ReloadGun(int _entityId, float _warmupTime)
	{
		if (this.isServer)
		{
			this.GetRPCNetworkView().RPC("RPC_ReloadGun", RPCMode.Others, _entityId, _warmupTime);
		}
	}

	/// <summary>
	/// The world time as its upper and lower 32 bits, and how far it moves on each second.
	/// </summary>
	public void SetWorldTime(int worldTimeUpper, int worldTimeLower, int _timeOfDayInc)
	{
		this.World.gameTime = ((ulong)(uint)worldTimeUpper << 32) | (uint)worldTimeLower;
		this.timeOfDayIncPerSec = _timeOfDayInc;
	}

	public void AddVelocityToEntity(int _entityId, Vector3 _addVel)
	{
		Entity2 entity = this.World.GetEntity(_entityId);
		if (entity != null)
		{
			entity.Motion += _addVel;
		}
	}

	/// <summary>
	/// Drops an item stack into the world; a client asks the server to. After its lifetime the
	/// item is removed.
	/// </summary>
	public void DropEntityItemServer(int _itemRawData, int _count, Vector3 _dropPos, Vector3 _initialMotion, Vector3 _randomPosAdd, float _lifetime, int _entityId)
	{
		if (!this.isServer)
		{
			this.GetRPCNetworkView().RPC("RPC_DropEntityItemServer", RPCMode.Server, _itemRawData, _count, _dropPos, _initialMotion, _randomPosAdd, _lifetime, _entityId);
			return;
		}
		Vector3 pos = _dropPos + new Vector3(_randomPosAdd.x * UnityEngine.Random.value, _randomPosAdd.y * UnityEngine.Random.value, _randomPosAdd.z * UnityEngine.Random.value);
		EntityItem item = (EntityItem)EntityFactory.CreateEntity(EntityClass.FromString("item"), pos, Vector3.zero);
		item.itemStack = new InventoryField(new ItemValue((uint)_itemRawData), _count);
		item.Motion = _initialMotion;
		this.World.SpawnEntityInWorld(item, true);
		if (_lifetime > 0f)
		{
			base.StartCoroutine(this.removeEntityLater(item.entityId, _lifetime));
		}
	}

	private IEnumerator removeEntityLater(int _entityId, float _delay)
	{
		yield return new WaitForSeconds(_delay);
		if (this.World != null && this.World.GetEntity(_entityId) != null)
		{
			this.RemoveEntityServer(_entityId);
		}
	}

	/// <summary>
	/// A player picks an item up: it goes into the player's bag and leaves the world, here and on
	/// the clients.
	/// </summary>
	public void CollectEntityServer(int _itemId, int _playerId)
	{
		if (this.collectEntity(_itemId, _playerId))
		{
			this.GetRPCNetworkView().RPC("RPC_CollectEntityClient", RPCMode.Others, _itemId, _playerId);
		}
	}

	public void CollectEntityClient(int _itemId, int _playerId)
	{
		this.collectEntity(_itemId, _playerId);
	}

	private bool collectEntity(int _itemId, int _playerId)
	{
		EntityItem item = this.World.GetEntity(_itemId) as EntityItem;
		EntityAlive player = this.World.GetEntity(_playerId) as EntityAlive;
		if (item == null || player == null)
		{
			return false;
		}
		InventoryField.AddToItemStackArray(player.bag.GetSlots(), item.itemStack);
		this.removeEntity(_itemId);
		return true;
	}

	public void RemoveEntityServer(int _entityId)
	{
		this.removeEntity(_entityId);
		if (SingletonMonoBehaviour<ConnectionManager>.Instance.IsNetworkStarted)
		{
			SingletonMonoBehaviour<ConnectionManager>.Instance.SendToAllConnectedClients(1, new NetPackage_EntityRemove(_entityId));
		}
	}

	public void RemoveEntityClient(int _itemId)
	{
		this.removeEntity(_itemId);
	}

	private void removeEntity(int _entityId)
	{
		Entity2 entity = this.World.GetEntity(_entityId);
		if (entity != null)
		{
			this.World.RemoveEntity(_entityId);
			UnityEngine.Object.Destroy(entity.gameObject);
		}
	}

	/// <summary>
	/// An explosion after _delay seconds: the block there may go, the blocks in the profile's block
	/// radius take its block damage and the entities in its entity radius its entity damage.
	/// </summary>
	public void ExplosionServer(int _clrIdx, Vector3 _worldPos, Vector3i _blockPos, Quaternion _rotation, byte[] _explosionData, int _playerIdx, float _delay, bool _bRemoveBlockAtExplPos)
	{
		if (!this.isServer)
		{
			this.GetRPCNetworkView().RPC("RPC_ExplosionServer", RPCMode.Server, _clrIdx, _worldPos, World.blockToTransformPos(_blockPos), _rotation, _explosionData, _playerIdx, _delay, _bRemoveBlockAtExplPos);
			return;
		}
		base.StartCoroutine(this.explode(_clrIdx, _worldPos, _blockPos, _explosionData, _playerIdx, _delay, _bRemoveBlockAtExplPos));
	}

	private IEnumerator explode(int _clrIdx, Vector3 _worldPos, Vector3i _blockPos, byte[] _explosionData, int _playerIdx, float _delay, bool _bRemoveBlockAtExplPos)
	{
		if (_delay > 0f)
		{
			yield return new WaitForSeconds(_delay);
		}
		BinaryReader br = new BinaryReader(new MemoryStream(_explosionData));
		float radiusBlocks = br.ReadSingle();
		float blockDamage = br.ReadSingle();
		float radiusEntities = br.ReadSingle();
		float entityDamage = br.ReadSingle();
		if (_bRemoveBlockAtExplPos)
		{
			this.World.SetBlockRPC(_clrIdx, _blockPos, BlockValue.Air);
		}
		int r = (int)radiusBlocks;
		for (int x = -r; x <= r; x++)
		{
			for (int y = -r; y <= r; y++)
			{
				for (int z = -r; z <= r; z++)
				{
					Vector3i pos = new Vector3i(_blockPos.x + x, _blockPos.y + y, _blockPos.z + z);
					BlockValue bv = this.World.GetBlock(_clrIdx, pos);
					if (bv.type == 0 || x * x + y * y + z * z > radiusBlocks * radiusBlocks)
					{
						continue;
					}
					Block block = Block.BlocksById[bv.type];
					block.OnExplosionDamage(this.World, _clrIdx, pos, bv, _playerIdx);
					block.DamageBlock(this.World, _clrIdx, pos, bv, blockDamage, _playerIdx);
				}
			}
		}
		foreach (Entity2 entity in this.World.Entities.ToArray())
		{
			Vector3 dir = entity.position - _worldPos;
			if (dir.magnitude <= radiusEntities && !entity.IsDead())
			{
				entity.DamageEntity(new DamageSource(EnumDamageSourceType.Explosion, dir.normalized), (int)entityDamage);
			}
		}
	}

	/// <summary>
	/// The blocks an explosion changed, up to ten (each with its valid flag), set here.
	/// </summary>
	public void ExplosionClient(int _clrIdx, Vector3 _center, Quaternion _rotation, bool valid1, int x1, int y1, int z1, int _fullBlock1, bool valid2, int x2, int y2, int z2, int _fullBlock2, bool valid3, int x3, int y3, int z3, int _fullBlock3, bool valid4, int x4, int y4, int z4, int _fullBlock4, bool valid5, int x5, int y5, int z5, int _fullBlock5, bool valid6, int x6, int y6, int z6, int _fullBlock6, bool valid7, int x7, int y7, int z7, int _fullBlock7, bool valid8, int x8, int y8, int z8, int _fullBlock8, bool valid9, int x9, int y9, int z9, int _fullBlock9, bool valid0, int x0, int y0, int z0, int _fullBlock0, int expType)
	{
		bool[] valid = new bool[] { valid1, valid2, valid3, valid4, valid5, valid6, valid7, valid8, valid9, valid0 };
		int[] blocks = new int[] { x1, y1, z1, _fullBlock1, x2, y2, z2, _fullBlock2, x3, y3, z3, _fullBlock3, x4, y4, z4, _fullBlock4, x5, y5, z5, _fullBlock5, x6, y6, z6, _fullBlock6, x7, y7, z7, _fullBlock7, x8, y8, z8, _fullBlock8, x9, y9, z9, _fullBlock9, x0, y0, z0, _fullBlock0 };
		for (int i = 0; i < valid.Length; i++)
		{
			if (valid[i])
			{
				this.World.SetBlock(_clrIdx, new Vector3i(blocks[i * 4], blocks[i * 4 + 1], blocks[i * 4 + 2]), new BlockValue((uint)blocks[i * 4 + 3]), true, true);
			}
		}
	}

	/// <summary>
	/// Shows the effect here (not on a dedicated server, which draws nothing) and, unless
	/// _bOnlyLocal, on the other machines.
	/// </summary>
	public void SpawnParticleEffect(ParticleEffect _pe, bool _bOnlyLocal, int _entityThatCausedIt)
	{
		if (!_bOnlyLocal && SingletonMonoBehaviour<ConnectionManager>.Instance.IsNetworkStarted)
		{
			this.GetRPCNetworkView().RPC("RPC_SpawnParticleEffect", RPCMode.Others, (int)_pe.type, _pe.name, _pe.pos, _pe.lightValue, _pe.color.r, _pe.color.g, _pe.color.b, _pe.soundName, _pe.bCreateColliders, _entityThatCausedIt);
		}
		this.spawnParticleEffectLocal(_pe);
	}

	public void SpawnParticleEffect(int _type, string _name, Vector3 _pos, float _light, float _colR, float _colG, float _colB, string _soundName, bool _bCreateColliders, int _entityThatCausedIt)
	{
		this.spawnParticleEffectLocal(new ParticleEffect(_name, _pos, _light, new Color(_colR, _colG, _colB), _soundName, null, _bCreateColliders));
	}

	private Transform spawnParticleEffectLocal(ParticleEffect _pe)
	{
		if (GameManager.IsDedicatedServer)
		{
			return null;
		}
		Transform prefab = ParticleEffect.GetDynamicParticleEffect(_pe.name);
		if (prefab == null)
		{
			return null;
		}
		Transform t = (Transform)UnityEngine.Object.Instantiate(prefab);
		t.parent = _pe.parentTransform;
		t.position = _pe.pos;
		t.localRotation = _pe.rot;
		return t;
	}

	public bool HasBlockParticleEffect(Vector3i _blockPos)
	{
		return this.blockParticles.ContainsKey(_blockPos);
	}

	public void SpawnBlockParticleEffect(Vector3i _blockPos, ParticleEffect _pe)
	{
		this.blockParticles[_blockPos] = this.spawnParticleEffectLocal(_pe);
	}

	public void RemoveBlockParticleEffect(Vector3i _blockPos)
	{
		Transform t;
		if (this.blockParticles.TryGetValue(_blockPos, out t))
		{
			if (t != null)
			{
				UnityEngine.Object.Destroy(t.gameObject);
			}
			this.blockParticles.Remove(_blockPos);
		}
	}

	/// <summary>
	/// The server relays an entity's item effects to the clients near it.
	/// </summary>
	public void ItemActionEffectsServer(int _entityId, int _slotIdx, int _actionIdx, int _firingState, Vector3 _startPos, Vector3 _direction)
	{
		this.m_ChunkManager.ResendPackageNearby(_entityId, _entityId, new NetPackage_ItemActionEffects(_entityId, _slotIdx, _actionIdx, (ItemActionFiringState)_firingState, _startPos, _direction));
		this.ItemActionEffectsClient(_entityId, _slotIdx, _actionIdx, _firingState, _startPos, _direction);
	}

	/// <summary>
	/// The effects are drawn by the entity's model, which draws nothing here.
	/// </summary>
	public void ItemActionEffectsClient(int _entityId, int _slotIdx, int _actionIdx, int _firingState, Vector3 _startPos, Vector3 _direction)
	{
	}

	/// <summary>
	/// Locks a container for the entity that opens it, unless another entity in the world holds it,
	/// and lets that entity's machine open it.
	/// </summary>
	public void TELockServer(int _x, int _y, int _z, int _lootEntityId, int _entityIdThatOpenedIt)
	{
		Vector3i pos = new Vector3i(_x, _y, _z);
		int holder;
		if (this.lockedTileEntities.TryGetValue(pos, out holder) && holder != _entityIdThatOpenedIt && this.World.GetEntity(holder) != null)
		{
			return;
		}
		this.lockedTileEntities[pos] = _entityIdThatOpenedIt;
		// The first opening fills a loot container from its loot list.
		TileEntityLootContainer loot = ((_lootEntityId == Entity2.InvalidId) ? this.World.GetTileEntity(pos) : this.World.GetTileEntity(_lootEntityId)) as TileEntityLootContainer;
		if (loot != null && !loot.bTouched)
		{
			LootContainer.lootList[loot.lootListIndex].SpawnItems(loot.items, this.World.GetRand());
			loot.bTouched = true;
			loot.SetModified();
		}
		this.GetRPCNetworkView().RPC("RPC_TEAccessClient", RPCMode.All, _x, _y, _z, _lootEntityId, _entityIdThatOpenedIt);
	}

	public void TEUnlockServer(int _x, int _y, int _z, int _lootEntityId)
	{
		this.lockedTileEntities.Remove(new Vector3i(_x, _y, _z));
	}

	/// <summary>
	/// The machine of the player that opened the container opens its window: the campfire's, the
	/// forge's or the loot container's (titled with its block's name).
	/// </summary>
	public void TEAccessClient(int _x, int _y, int _z, int _lootEntityId, int _entityIdThatOpenedIt)
	{
		if (this.World.GetLocalPlayerId() != _entityIdThatOpenedIt)
		{
			return;
		}
		Vector3i pos = new Vector3i(_x, _y, _z);
		TileEntity te = (_lootEntityId == Entity2.InvalidId) ? this.World.GetTileEntity(pos) : this.World.GetTileEntity(_lootEntityId);
		if (te is TileEntityCampfire)
		{
			((CampfireWindowController)this.windowManager.GetWindow(CampfireWindowController.ControllerName)).SetTileEntity((TileEntityCampfire)te);
			this.windowManager.Open(CampfireWindowController.ControllerName, false);
		}
		else if (te is TileEntityForge)
		{
			((ForgeWindow)this.windowManager.GetWindow(ForgeWindow.ForgeWindowName)).SetTileEntity((TileEntityForge)te);
			this.windowManager.Open(ForgeWindow.ForgeWindowName, false);
		}
		else if (te is TileEntityLootContainer)
		{
			((LootContainerWindow)this.windowManager.GetWindow(LootContainerWindow.WindowName)).SetLootContainer(Block.BlocksById[this.World.GetBlock(pos).type].GetBlockName(), (TileEntityLootContainer)te);
			this.windowManager.Open(LootContainerWindow.WindowName, false);
		}
	}

	/// <summary>
	/// Drops what an entity container (such as a supply crate) holds around it.
	/// </summary>
	public void DropContentOfLootContainer(int _x, int _y, int _z, int _entityId)
	{
		EntityAlive container = this.World.GetEntity(_entityId) as EntityAlive;
		if (container == null)
		{
			return;
		}
		InventoryField[] slots = container.bag.GetSlots();
		for (int i = 0; i < slots.Length; i++)
		{
			if (!slots[i].IsEmpty())
			{
				this.DropEntityItemServer((int)slots[i].itemValue.rawData, slots[i].count, container.position, Vector3.zero, new Vector3(0.5f, 0f, 0.5f), BlockConstants.DroppedItemLifetime, _entityId);
				slots[i].Clear();
			}
		}
	}

	/// <summary>
	/// A bed that is gone is no player's spawn point any more.
	/// </summary>
	public void SpawnPointRemoved(int _x, int _y, int _z)
	{
		Vector3i pos = new Vector3i(_x, _y, _z);
		List<EntityPlayer> players = this.World.GetPlayers();
		for (int i = 0; i < players.Count; i++)
		{
			if (players[i].SpawnPoints.Remove(pos))
			{
				this.World.objectsOnMap.Remove(EnumMapObjectType.SleepingBag, players[i].entityId);
			}
		}
	}
}
