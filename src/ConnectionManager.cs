/*
 * Runs both ends of a multiplayer session over Unity's built-in networking: the server side tracks
 * each joined client with two numbered channel connections and maps clients to their player
 * entities, while the client side opens and pumps its own two outgoing channels. Unity network
 * callbacks drive the lifecycle: a client connects, sends a login RPC, is allowed and loads the
 * game scene, and either side tears everything down through Shutdown on disconnect. Raw channel
 * bytes arrive through the RawData RPCs, are decoded by the connections into packages, and Update
 * processes them each frame. Most remaining RPCs only forward their arguments to the GameManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConnectionManager : SingletonMonoBehaviour<ConnectionManager>
{
	/// <summary>
	/// Set by StartGame to the pending game-scene load and cleared on disconnect, so other code can
	/// poll the load's progress or see that none is running.
	/// </summary>
	public static AsyncOperation LevelLoadOperation;
	/// <summary>
	/// Only created by StartServer; holds the two server-side lists of per-client connections, one
	/// list per channel.
	/// </summary>
	public NetServer Server;
	/// <summary>
	/// Client-side outgoing connections, created by StartClient; channel 2 is opened before channel
	/// 1.
	/// </summary>
	public NetConnection ClientChannel1Connection;
	public NetConnection ClientChannel2Connection;
	private GUIWindowManager windowManager;
	public GameManager gameManager;
	/// <summary>
	/// Last client id handed out; AddClient increments before use, so ids start at 1 and are never
	/// reused while this object lives.
	/// </summary>
	private int nextClientId;
	/// <summary>
	/// Task handler passed into every connection created here; StartServer and StartClient replace
	/// it on already existing connections when called again.
	/// </summary>
	private ClientConnection.SingleTaskHandler addSingleTask;
	/// <summary>
	/// Keyed by client id; each entry keeps that client's channel connections in netConnection,
	/// channel 1 at slot 0 and channel 2 at slot 1.
	/// </summary>
	public DictionarySave<int, ClientInfo> connectedClients;
	/// <summary>
	/// Reverse of mapClientToEntity: one entity id may list several client ids, and the Send
	/// methods use it to pick recipients.
	/// </summary>
	private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>> mapEntityIdToClientIds;
	public System.Collections.Generic.Dictionary<int, int> mapClientToEntity;
	/// <summary>
	/// True only between StartServer and Shutdown; it selects the server or the client branch in
	/// Update and in the RawData RPCs, while IsNetworkStarted only records that channels already
	/// exist.
	/// </summary>
	private bool isServer;
	public bool IsNetworkStarted;
	private GameServerInfo lastGameServerInfo;
	/// <summary>
	/// Paces the periodic client-info broadcast in Update.
	/// </summary>
	private CountdownTimer clientInfoTimer = new CountdownTimer(1.0f);

	/// <summary>
	/// Stays -1 until RPC_PlayerAllowed stores the id the server assigned; StartClient passes it to
	/// both outgoing connections, so it must be set before StartClient runs.
	/// </summary>
	public static int LocalConnectionId = -1;

	public GameServerInfo LastGameServerInfo
	{
		get
		{
			return this.lastGameServerInfo;
		}
		set
		{
			this.lastGameServerInfo = value;
		}
	}

	/// <summary>
	/// Adds the NetworkView this object's RPCs and the client's login go through; singletonAwake
	/// then looks up the window and game managers by type.
	/// </summary>
	protected override void singletonCreated()
	{
		this.nextClientId = 0;
		base.gameObject.AddComponent<NetworkView>();
	}

	protected override void singletonAwake()
	{
		this.windowManager = (GUIWindowManager)UnityEngine.Object.FindObjectOfType(typeof(GUIWindowManager));
		this.gameManager = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));
	}

	/// <summary>
	/// With no network yet, it creates the listening server and an empty client table; if channels
	/// already exist it keeps them and only points each client's ClientConnection at the new task
	/// handler. Both entity maps are rebuilt in either case, so earlier client-to-entity
	/// registrations are dropped.
	/// </summary>
	public void StartServer(int _tcpPort, INetConnectionCallbacks _playerConnectedCallback, ClientConnection.SingleTaskHandler _addSingleTask)
	{
		this.isServer = true;

		if (!this.IsNetworkStarted)
		{
			this.Server = new NetServer(_tcpPort, _playerConnectedCallback);
			this.connectedClients = new DictionarySave<int, ClientInfo> ();
		}
		else
		{
			// Connections that are not ClientConnection instances are skipped by the as-cast
			// below.
			foreach (ClientInfo clientInfo in this.connectedClients.Values)
			{
				foreach (NetConnection clientConnection in clientInfo.netConnection)
				{
					ClientConnection tcpClientConnection = clientConnection as ClientConnection;

					if (tcpClientConnection != null)
						tcpClientConnection.AddSingleTask = _addSingleTask;
				}
			}
		}

		this.mapEntityIdToClientIds = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>>();
		this.mapClientToEntity = new System.Collections.Generic.Dictionary<int, int>();
		this.addSingleTask = _addSingleTask;
		this.IsNetworkStarted = true;
	}

	/// <summary>
	/// On first call it opens channel 2, then channel 1; if either Connect fails an error dialog
	/// names the server and the port plus the channel number, for example port 26900 reports 26902
	/// for channel 2, and the method returns before IsNetworkStarted is set. If channel 2 fails,
	/// channel 1 is never created. A repeat call only swaps the task handler on both existing
	/// channels.
	/// </summary>
	public void StartClient(ClientConnection.SingleTaskHandler _addSingleTask)
	{
		if (!this.IsNetworkStarted)
		{
			String address = GamePrefs.GetString(EnumGamePrefs.ConnectToServerIP);
			int port = GamePrefs.GetInt(EnumGamePrefs.ConnectToServerPort);
			int playerId = ConnectionManager.LocalConnectionId;

			this.ClientChannel2Connection = new OutgoingClientConnection(base.networkView, playerId, 2, _addSingleTask);

			if (!this.ClientChannel2Connection.Connect())
			{
				ErrorDialogWindow windowGameMessageBox = (ErrorDialogWindow)this.windowManager.GetWindow(ErrorDialogWindow.ID);
				windowGameMessageBox.Title = "Error:";
				String message = "Cannot connect to server " + address + "/" + (port + 2);
				windowGameMessageBox.Text = message;
				this.windowManager.Open(windowGameMessageBox, true);
				return;
			}

			this.ClientChannel1Connection = new OutgoingClientConnection(base.networkView, playerId, 1, _addSingleTask);

			if (!this.ClientChannel1Connection.Connect())
			{
				ErrorDialogWindow windowGameMessageBox = (ErrorDialogWindow)this.windowManager.GetWindow(ErrorDialogWindow.ID);
				windowGameMessageBox.Title = "Error:";
				String message = "Cannot connect to server " + address + "/" + (port + 1);
				windowGameMessageBox.Text = message;
				this.windowManager.Open(windowGameMessageBox, true);
				return;
			}
		}
		else
		{
			((ClientConnection)this.ClientChannel1Connection).AddSingleTask = _addSingleTask;
			((ClientConnection)this.ClientChannel2Connection).AddSingleTask = _addSingleTask;
		}
		this.IsNetworkStarted = true;
	}

	/// <summary>
	/// Shared by both Connect overloads; _target is appended directly after the fixed text, so
	/// callers supply their own leading space. Cancelling disconnects Unity networking and returns
	/// to the title menu.
	/// </summary>
	private void ShowConnectingWindow(string _target)
	{
		ConnectingWindow loadingScreenWindow = (ConnectingWindow)this.windowManager.GetWindow(ConnectingWindow.ID);
		string message = "Connecting to server" + _target;
		loadingScreenWindow.SetText(message + "...");
		loadingScreenWindow.SetSubText("(Press ESC to cancel)");
		loadingScreenWindow.SetCancelCallback(delegate
		{
			Network.Disconnect();
			this.windowManager.Open(EnumNGUIWindow.TitleMenu.ToString(), true);
		});
		loadingScreenWindow.SetProgress(-1.0f);
		this.windowManager.Open(ConnectingWindow.ID, true);
	}

	/// <summary>
	/// Direct connection by address; only a null password picks the overload without password, any
	/// other string, including an empty one, is sent as a password.
	/// </summary>
	public void Connect(string _ip, int _port, string _password)
	{
		this.ShowConnectingWindow(" " + _ip + "/" + _port);
		if(_password == null)
		{
			Network.Connect( _ip, _port);
		}
		else
		{
			Network.Connect( _ip, _port, _password);
		}
	}

	/// <summary>
	/// Remembers the server info before connecting so OnFailedToConnect can fall back to its stored
	/// IP and port; unlike the direct overload, a null or empty password both select the connect
	/// call without password.
	/// </summary>
	public void Connect(GameServerInfo _gameServerInfo, string _password)
	{
		this.LastGameServerInfo = _gameServerInfo;
		this.ShowConnectingWindow(" via NAT Facilitator");

		if(!String.IsNullOrEmpty(_password))
		{
			Network.Connect(_gameServerInfo.GetValue(GameInfoString.GUID), _password);
		}
		else
		{
			Network.Connect(_gameServerInfo.GetValue(GameInfoString.GUID));
		}
	}

	/// <summary>
	/// RemoveClient is called with _bShutdown true, so world entities are left alone and only
	/// mappings and connections are torn down; the client table is then dropped entirely instead of
	/// emptied entry by entry. Both roles run through here, so server and client channels are
	/// closed when present and both started flags reset.
	/// </summary>
	public void Shutdown()
	{
		if (this.Server != null)
		{
			this.Server.Disconnect();
		}
		if (this.connectedClients != null)
		{
			foreach(int entity in this.connectedClients.Keys)
			{
				this.RemoveClient(entity, true);
			}
			this.connectedClients = null;
		}
		if (this.ClientChannel1Connection != null)
		{
			this.ClientChannel1Connection.Disconnect();
		}
		if (this.ClientChannel2Connection != null)
		{
			this.ClientChannel2Connection.Disconnect();
		}
		this.IsNetworkStarted = false;
		this.isServer = false;
	}

	/// <summary>
	/// Returns the live value view of the client table, not a copy; it reflects later adds and
	/// removes.
	/// </summary>
	public System.Collections.Generic.Dictionary<int,ClientInfo>.ValueCollection GetConnectedClients()
	{
		return this.connectedClients.Values;
	}

	public int GetConnectedClientCount()
	{
		return this.connectedClients.Count;
	}

	/// <summary>
	/// Called when a new network player joins: creates one server connection per channel, appends
	/// them to the server's lists, and takes the last element of each list as that client's slot 0
	/// and slot 1. The first client gets id 1, the next 2, and so on. The returned id is the key
	/// into connectedClients.
	/// </summary>
	public int AddClient(UnityEngine.NetworkView _networkView, UnityEngine.NetworkPlayer _networkPlayer)
	{
		++this.nextClientId;
		this.Server.clientConnections.Add(new ServerClientConnection(this.gameManager.GetRPCNetworkView(), this.nextClientId, 1, _networkPlayer, this.addSingleTask));
		this.Server.clientConnections2.Add(new ServerClientConnection(this.gameManager.GetRPCNetworkView(), this.nextClientId, 2, _networkPlayer, this.addSingleTask));
		ClientInfo clientInfo = new ClientInfo();
		clientInfo.clientId = this.nextClientId;
		clientInfo.networkPlayer = _networkPlayer;
		clientInfo.networkView = _networkView;
		clientInfo.netConnection = new NetConnection[2];
		clientInfo.netConnection[0] = this.Server.clientConnections[this.Server.clientConnections.Count-1];
		clientInfo.netConnection[1] = this.Server.clientConnections2[this.Server.clientConnections2.Count-1];
		(this.connectedClients)[this.nextClientId] = clientInfo;
		return this.nextClientId;
	}

	/// <summary>
	/// Leaves the client's entry in connectedClients; OnPlayerDisconnected removes it afterwards
	/// and Shutdown discards the whole table.
	/// </summary>
	public void RemoveClient(int _clientId, bool _bShutdown)
	{
		ClientInfo clientInfo = (this.connectedClients)[_clientId];
		if (this.mapClientToEntity.ContainsKey(clientInfo.clientId))
		{
			// Despite its name this holds the entity id registered for the client, as the log line
			// and the entity lookups show.
			int processQueueReceivedCount = (this.mapClientToEntity)[clientInfo.clientId];
			Log.Out(String.Format("Removing player with id clientId={1}, entityId={0}", processQueueReceivedCount, _clientId));
			// On a normal leave the entity is announced as having left, its chunk observer is
			// released when it is a player, and it is removed server-side; during Shutdown this is
			// skipped.
			if (!_bShutdown)
			{
				EntityAlive vehicle = (EntityAlive)this.gameManager.World.GetEntity(processQueueReceivedCount);
				if (vehicle != null)
				{
					vehicle.isMarkedForUnload = false;
					this.gameManager.GameMessage(EnumGameMessages.LeftGame, vehicle, null);
					if (this.gameManager.m_ChunkManager != null && vehicle is EntityPlayer)
					{
						this.gameManager.m_ChunkManager.RemoveChunkObserver(((EntityPlayer)vehicle).ChunkObserver);
					}
					this.gameManager.RemoveEntityServer(processQueueReceivedCount);
				}
			}
			this.mapClientToEntity.Remove(clientInfo.clientId);
			// Removes the entity's whole client list, including any other clients registered for
			// the same entity.
			this.mapEntityIdToClientIds.Remove(processQueueReceivedCount);
		}
		// Both channels are looked up and disconnected, then Unity's RPC buffer,
		// network-instantiated objects and the player's connection are cleared for this player.
		NetConnection clientConnection1 = this.GetNetConnection(clientInfo.clientId, 1);
		if (clientConnection1 != null)
		{
			clientConnection1.Disconnect();
		}
		NetConnection clientConnection2 = this.GetNetConnection(clientInfo.clientId, 2);
		if (clientConnection2 != null)
		{
			clientConnection2.Disconnect();
		}
		Network.RemoveRPCs(clientInfo.networkPlayer);
		Network.DestroyPlayerObjects(clientInfo.networkPlayer);
		Network.CloseConnection(clientInfo.networkPlayer, true);
	}

	/// <summary>
	/// Channels are numbered from 1 and stored at slot channel-1; channel 0 or below returns false
	/// without changing anything. netConnection has two slots, so channels 1 and 2 are the usable
	/// range.
	/// </summary>
	public bool SetNetConnection(int _clientId, int _channel, NetConnection _netConnection)
	{
		ClientInfo clientInfo = (this.connectedClients)[_clientId];
		if (clientInfo == null)
		{
			return false;
		}
		if (_channel <= 0)
		{
			return false;
		}
		clientInfo.netConnection[_channel - 1] = _netConnection;
		return true;
	}

	/// <summary>
	/// Same channel numbering as SetNetConnection: channel 1 gives slot 0, channel 2 gives slot 1,
	/// and channel 0 or below gives null.
	/// </summary>
	public NetConnection GetNetConnection(int _clientId, int _channel)
	{
		ClientInfo clientInfo = (this.connectedClients)[_clientId];
		if (clientInfo == null)
		{
			return null;
		}
		if (_channel <= 0)
		{
			return null;
		}
		return clientInfo.netConnection[_channel - 1];
	}

	/// <summary>
	/// Appends to the entity's client list and overwrites the client's entity; calling it twice
	/// with the same pair adds the client id twice to the list.
	/// </summary>
	public void RegisterClientEntity(int _clientId, int _playerId)
	{
		System.Collections.Generic.List<int> intList = null;
		if (!this.mapEntityIdToClientIds.ContainsKey(_playerId))
		{
			intList = new System.Collections.Generic.List<int>();
			(this.mapEntityIdToClientIds)[_playerId] = intList;
		}
		else
		{
			intList = (this.mapEntityIdToClientIds)[_playerId];
		}
		intList.Add(_clientId);
		(this.mapClientToEntity)[_clientId] = _playerId;
	}

	/// <summary>
	/// Clients not yet registered, or removed by RemoveClient, give Entity2.InvalidEntityId.
	/// </summary>
	public int GetEntityIdForClientId(int _clientId)
	{
		if (this.mapClientToEntity.ContainsKey(_clientId))
		{
			return (this.mapClientToEntity)[_clientId];
		}
		return Entity2.InvalidEntityId;
	}

	/// <summary>
	/// Sends to every client registered for the entity on the given channel (1 or 2); an entity
	/// with no registered clients is a silent no-op.
	/// </summary>
	public void SendToConnectedClients(int _entityId, int _channel, System.Collections.Generic.List<Package> _packages)
	{
		if (!this.mapEntityIdToClientIds.ContainsKey(_entityId))
		{
			return;
		}
		System.Collections.Generic.List<int> intList = (this.mapEntityIdToClientIds)[_entityId];
		foreach (int key in intList)
		{
		  (this.connectedClients)[key].netConnection[_channel - 1].SendPackages(_packages);
		}
	}

	/// <summary>
	/// Single-package variant of the method above, with the same recipient rules.
	/// </summary>
	public void SendToConnectedClients(int _entityId, int _channel, Package _package)
	{
		if (!this.mapEntityIdToClientIds.ContainsKey(_entityId))
		{
			return;
		}
		System.Collections.Generic.List<int> intList = (this.mapEntityIdToClientIds)[_entityId];
		foreach (int key in intList)
		{
		(this.connectedClients)[key].netConnection[_channel - 1].SendPackage(_package);
		}
	}

	/// <summary>
	/// Reaches every entry in the client table, whether or not it has been registered to an entity.
	/// </summary>
	public void SendToAllConnectedClients(int _channel, Package _package)
	{
		foreach (ClientInfo clientInfo in this.connectedClients.Values)
		{
		clientInfo.netConnection[_channel - 1].SendPackage(_package);
		}
	}

	/// <summary>
	/// Clients registered for the excluded entity are skipped; if that entity has no registrations,
	/// every client receives the package.
	/// </summary>
	public void SendToAllConnectedClientsExceptEntityId(int _channel, int _entityIdToExclude, Package _package)
	{
		System.Collections.Generic.List<int> intList = this.mapEntityIdToClientIds.ContainsKey(_entityIdToExclude) ? (this.mapEntityIdToClientIds)[_entityIdToExclude] : null;
		foreach (ClientInfo clientInfo in this.connectedClients.Values)
		{
			if (intList == null || !intList.Contains(clientInfo.clientId))
			{
			clientInfo.netConnection[_channel - 1].SendPackage(_package);
			}
		}
	}

	/// <summary>
	/// Server-side counterpart of the client flushes in Update: pushes queued outgoing data on
	/// every connection in both channel lists.
	/// </summary>
	public void PumpClientConnections()
	{
		for (int index = 0; index < this.Server.clientConnections.Count; ++index)
		{
		this.Server.clientConnections[index].Flush();
		}
		for (int index = 0; index < this.Server.clientConnections2.Count; ++index)
		{
		this.Server.clientConnections2[index].Flush();
		}
	}

	/// <summary>
	/// Each frame the server decodes and processes packages from its channel-1 connection list,
	/// while a client processes and then flushes each of its two channels unless that channel is
	/// disconnecting. The server also rebroadcasts client info whenever the timer has elapsed and
	/// prunes disconnected connections from both lists last, after their final packages have been
	/// read.
	/// </summary>
	protected void Update()
	{
		if (this.isServer)
		{
			if (this.Server != null)
			{
				for (int index = 0; index < this.Server.clientConnections.Count; ++index)
				{
					NetConnection clientConnection = this.Server.clientConnections[index];
					// Also what a client sent just before it closed the channel, such as its player's data as it leaves.
					System.Collections.Generic.List<Package> packages = clientConnection.GetPackages();
					for (int packageIndex = 0; packageIndex < packages.Count; ++packageIndex)
					{
						Package package = packages[packageIndex];
						package.Process(gameManager.World, gameManager);
					}
				}
			}
		}
		else
		{
			if (this.ClientChannel1Connection != null && !this.ClientChannel1Connection.disconnecting)
			{
				System.Collections.Generic.List<Package> packageForChannel = this.ClientChannel1Connection.GetPackages();
				for (int packageIndex = 0; packageIndex < packageForChannel.Count; ++packageIndex)
				{
					packageForChannel[packageIndex].Process(this.gameManager.World, this.gameManager);
				}
				this.ClientChannel1Connection.Flush();
			}
			if (this.ClientChannel2Connection != null && !this.ClientChannel2Connection.disconnecting)
			{
				System.Collections.Generic.List<Package> packageForChannel = this.ClientChannel2Connection.GetPackages();
				for (int packageIndex = 0; packageIndex < packageForChannel.Count; ++packageIndex)
				{
					packageForChannel[packageIndex].Process(this.gameManager.World, this.gameManager);
				}
				this.ClientChannel2Connection.Flush();
			}
		}
		// Reset before sending so the next broadcast waits a full interval; the package carries
		// the world and the full client table and goes out on channel 1.
		if (this.isServer && this.clientInfoTimer.HasPassed() && this.gameManager.World != null)
		{
			this.clientInfoTimer.ResetAndRestart();
			this.SendToAllConnectedClients(1,
				new NetPackage_ClientInfo((GameWorld)this.gameManager.World, this.connectedClients.Values, this));
		}
		if (this.isServer && this.Server != null)
		{
			this.Server.RemoveDisconnectedClients(this.Server.clientConnections);
			this.Server.RemoveDisconnectedClients(this.Server.clientConnections2);
		}
	}

	/// <summary>
	/// Unity calls this on the client once the connection is up; the login RPC carries this
	/// object's view id, the local network player and the stored name, id and token, with the
	/// version string sent in both trailing parameters.
	/// </summary>
	protected void OnConnectedToServer()
	{
		base.networkView.RPC("RPC_PlayerLogin", RPCMode.Server, base.networkView.viewID, Network.player, GamePrefs.GetString(EnumGamePrefs.PlayerName), GamePrefs.GetString(EnumGamePrefs.PlayerId), GamePrefs.GetString(EnumGamePrefs.PlayerToken), "Alpha 9.0", "Alpha 9.0");
	}

	/// <summary>
	/// Unity calls this when the local server is running; the game scene is loaded unless it is
	/// already the active level.
	/// </summary>
	protected void OnServerInitialized()
	{
		if (!Application.loadedLevelName.Equals("SceneGame"))
		{
			this.StartGame();
		}
	}

	/// <summary>
	/// A running server ignores connect failures. A wrong password reopens the connect window with
	/// its password prompt; NAT failures disconnect and retry directly, but only if the stored IP
	/// contains a dot and the stored port is above zero. Any other error is shown in the error
	/// dialog.
	/// </summary>
	protected void OnFailedToConnect(NetworkConnectionError error)
	{
		if (this.isServer)
			return;

		if (error == NetworkConnectionError.InvalidPassword)
		{
			Network.Disconnect();

			this.windowManager.Open(EnumNGUIWindow.ConnectToServer.ToString(), true);
			Transform connectToServer = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.ConnectToServer);
			NGuiWdwConnectToServer serverWindow = connectToServer.GetComponent<NGuiWdwConnectToServer>();
			serverWindow.ShowPasswordWindow(true);
		}
		else if (error.Equals(NetworkConnectionError.NATPunchthroughFailed))
		{
			Log.Error("Nat Punchthrough Failed, Retrying with direct connection.");
			Network.Disconnect();
			// This branch connects straight through Unity with the stored password, without the
			// connecting window and without clearing the NAT flag.
			if (lastGameServerInfo.GetValue(GameInfoString.IP).Contains(".") && lastGameServerInfo.GetValue(GameInfoInt.Port) > 0)
				Network.Connect(lastGameServerInfo.GetValue(GameInfoString.IP), lastGameServerInfo.GetValue(GameInfoInt.Port), lastGameServerInfo.GetPassword());
		}
		else if (error.Equals(NetworkConnectionError.NATTargetConnectionLost))
		{
			Log.Error("Nat Target Connection Lost, Retrying with direct connection.");
			Network.Disconnect();
			if (lastGameServerInfo.GetValue(GameInfoString.IP).Contains(".") && lastGameServerInfo.GetValue(GameInfoInt.Port) > 0)
			{
				// NAT use is switched off on the stored info, and the retry goes through Connect
				// so the connecting window is shown again.
				lastGameServerInfo.SetValue(GameInfoBool.UseNAT, false);
				Connect(lastGameServerInfo.GetValue(GameInfoString.IP), lastGameServerInfo.GetValue(GameInfoInt.Port), string.Empty);
			}

		}
		else if (error.Equals(NetworkConnectionError.NATTargetNotConnected))
		{
			Log.Error("Nat Target Not Connected, Retrying with direct connection.");
			Network.Disconnect();
			if (lastGameServerInfo.GetValue(GameInfoString.IP).Contains(".") && lastGameServerInfo.GetValue(GameInfoInt.Port) > 0)
			{
				lastGameServerInfo.SetValue(GameInfoBool.UseNAT, false);
				Connect(lastGameServerInfo.GetValue(GameInfoString.IP), lastGameServerInfo.GetValue(GameInfoInt.Port), string.Empty);
			}
		}
		else
		{
			ErrorDialogWindow windowGameMessageBox = (ErrorDialogWindow)this.windowManager.GetWindow(ErrorDialogWindow.ID);
			windowGameMessageBox.Title = "Error:";
			windowGameMessageBox.Text = "Could not connect to server: " + error;
			this.windowManager.Open(windowGameMessageBox, true);
		}
	}

	/// <summary>
	/// Only logs; the client is added later, through the login path.
	/// </summary>
	protected void OnPlayerConnected(UnityEngine.NetworkPlayer _player)
	{
		Log.Out(String.Format("OnPlayerConnected {0}", _player));
	}

	/// <summary>
	/// Finds the client by network player, tears it down with world cleanup and drops its table
	/// entry; the loop stops at the first match, so removing during the enumeration ends it
	/// immediately afterwards.
	/// </summary>
	protected void OnPlayerDisconnected(UnityEngine.NetworkPlayer _player)
	{
		Log.Out(String.Format("OnPlayerDisconnected {0}", _player));
		foreach (ClientInfo clientInfo in this.connectedClients.Values)
		{
			if (clientInfo.networkPlayer == _player) {
				this.RemoveClient(clientInfo.clientId, false);
				this.connectedClients.Remove(clientInfo.clientId);
				break;
			}
		};
	}

	/// <summary>
	/// Game state is cleaned up before Shutdown closes the channels, and with autopilot mode above
	/// zero the application quits.
	/// </summary>
	protected void OnDisconnectedFromServer(UnityEngine.NetworkDisconnection info)
	{
		Log.Out("OnDisconnectedFromServer: " + info);
		if (gameManager != null)
		{
			this.gameManager.Cleanup();
		}
		// The game's channels close with it, so that the next game opens its own.
		this.Shutdown();
		if (GamePrefs.GetInt(EnumGamePrefs.AutopilotMode) > 0)
		{
			Application.Quit();
		}
		if (Application.loadedLevelName.Equals("SceneIntroDedi"))
		{
			//Already on the intro level so stop here
			return;
		}
		LevelLoadOperation = null;
		// A client goes back to its main menu; a dedicated server to its intro.
		Application.LoadLevelAsync(GamePrefs.GetBool(EnumGamePrefs.DedicatedServer) ? "SceneIntroDedi" : "SceneMainMenu");
	}

	/// <summary>
	/// Saves preferences, including any game mode set by RPC_PlayerAllowed, before the async scene
	/// load begins.
	/// </summary>
	private void StartGame()
	{
		GamePrefs.Instance.Save();
		LevelLoadOperation = Application.LoadLevelAsync("SceneGame");
	}

	/// <summary>
	/// Server reply to a login: parses the sent game info, advertises the game via the platform
	/// client when a dedicated server supplied an id, copies the game mode into preferences, stores
	/// the assigned connection id and loads the game scene, in that order.
	/// </summary>
	[RPC]
	public void RPC_PlayerAllowed(int _connectionId, string _gameInfo)
	{
		this.LastGameServerInfo = new GameServerInfo(_gameInfo);
		if (this.LastGameServerInfo != null)
		{
			if (this.LastGameServerInfo.GetValue(GameInfoString.SteamID) != null && this.LastGameServerInfo.GetValue(GameInfoString.SteamID).Length > 0 && this.LastGameServerInfo.GetValue(GameInfoBool.IsDedicated))
			{
				// The id string is converted to an unsigned 64-bit value, the IP string through
				// SteamMasterServer.ToInt and the port cast to ushort.
				ManagedSteam.Steam.Instance.User.AdvertiseGame(new ManagedSteam.SteamTypes.SteamID(Convert.ToUInt64(this.LastGameServerInfo.GetValue(GameInfoString.SteamID))), SteamMasterServer.ToInt(this.LastGameServerInfo.GetValue(GameInfoString.IP)), (ushort)this.LastGameServerInfo.GetValue(GameInfoInt.Port));
			}
			if (this.LastGameServerInfo.GetValue(GameInfoString.GameMode) != null)
			{
				GamePrefs.Set(EnumGamePrefs.GameMode, this.LastGameServerInfo.GetValue(GameInfoString.GameMode));
			}
		}

		LocalConnectionId = _connectionId;
		StartGame();
	}

	/// <summary>
	/// Shows the server's reason in the error dialog; this method itself does not close the
	/// connection.
	/// </summary>
	[RPC]
	public void RPC_PlayerDenied(String _reason)
	{
		ErrorDialogWindow windowGameMessageBox = (ErrorDialogWindow)this.windowManager.GetWindow(ErrorDialogWindow.ID);
		windowGameMessageBox.Title = "Server disconnected you:";
		windowGameMessageBox.Text = "Reason: " + _reason;
		this.windowManager.Open(windowGameMessageBox, true);
	}

	/// <summary>
	/// Runs on the server for each login sent by OnConnectedToServer; the _dummy argument is
	/// ignored and only _versionNr is passed on.
	/// </summary>
	[RPC]
	public void RPC_PlayerLogin(NetworkViewID _viewId, NetworkPlayer _networkPlayer, string _playerName, string _playerID, string _token, string _dummy, string _versionNr)
	{
		if (this.gameManager != null)
		{
			this.gameManager.ProcessPlayerLogin(_viewId, _networkPlayer, _playerName, _playerID, _token, _versionNr);
		}
	}

	/// <summary>
	/// This and the following RPCs up to RPC_ServerCommand only forward their arguments unchanged
	/// to the GameManager and do nothing when it is missing.
	/// </summary>
	[RPC]
	public void RPC_AddScoreServer(int _entityId, int _zombieKills, int _playerKills, int _otherTeamnumber)
	{
		if (this.gameManager != null)
		{
			this.gameManager.AddScoreServer(_entityId, _zombieKills, _playerKills, _otherTeamnumber);
		}
	}

	[RPC]
	public void RPC_ReloadGun(int _entityId, float _warmupTime)
	{
		if (this.gameManager != null)
		{
			this.gameManager.ReloadGun(_entityId, _warmupTime);
		}
	}

	[RPC]
	public void RPC_SetWorldTime(int worldTimeUpper, int worldTimeLower, int _timeOfDayInc)
	{
		if (this.gameManager != null)
		{
			this.gameManager.SetWorldTime(worldTimeUpper, worldTimeLower, _timeOfDayInc);
		}
	}

	/// <summary>
	/// The block position is turned into a Vector3i before forwarding; the other casts leave values
	/// unchanged.
	/// </summary>
	[RPC]
	public void RPC_ExplosionServer(int _clrIdx, Vector3 _position, Vector3 _blockPos, Quaternion _rotation, byte[] _explosionData, int _playerIdx, float _delay, bool _bRemoveBlockAtExplPos)
	{
		if (this.gameManager != null)
		{
			this.gameManager.ExplosionServer(_clrIdx, (Vector3)_position, new Vector3i(_blockPos), (Quaternion)_rotation, (byte[])_explosionData, (int)_playerIdx, (float)_delay, (bool)_bRemoveBlockAtExplPos);
		}
	}

	[RPC]
	public void RPC_DropEntityItemServer(int _itemRawData, int _count, Vector3 _dropPos, Vector3 _initialMotion, Vector3 _randomPosAdd, float _lifetime, int _entityId)
	{
		if (this.gameManager != null)
		{
			this.gameManager.DropEntityItemServer(_itemRawData, _count, (Vector3)_dropPos, (Vector3)_initialMotion, (Vector3)_randomPosAdd, (float)_lifetime, (int)_entityId);
		}
	}

	[RPC]
	public void RPC_AddVelocityToEntity(int _entityId, Vector3 _addVel)
	{
		if (this.gameManager != null)
		{
			this.gameManager.AddVelocityToEntity(_entityId, _addVel);
		}
	}

	[RPC]
	public void RPC_CollectEntityServer(int _itemId, int _playerId)
	{
		if (this.gameManager != null)
		{
			this.gameManager.CollectEntityServer(_itemId, _playerId);
		}
	}

	[RPC]
	public void RPC_CollectEntityClient(int _itemId, int _playerId)
	{
		if (this.gameManager != null)
		{
			this.gameManager.CollectEntityClient(_itemId, _playerId);
		}
	}

	[RPC]
	public void RPC_RemoveEntityServer(int _entityId)
	{
		if (this.gameManager != null)
		{
			this.gameManager.RemoveEntityServer(_entityId);
		}
	}

	[RPC]
	public void RPC_RemoveEntityClient(int _itemId)
	{
		if (this.gameManager != null)
		{
			this.gameManager.RemoveEntityClient(_itemId);
		}
	}

	/// <summary>
	/// Carries ten block slots, each a valid flag, x, y, z and a full-block value, numbered 1 to 9
	/// then 0, plus an explosion type, all forwarded in the same order.
	/// </summary>
	[RPC]
	public void RPC_ExplosionClient(int _clrIdx, Vector3 _center, Quaternion _rotation, bool valid1, int x1, int y1, int z1, int _fullBlock1, bool valid2, int x2, int y2, int z2, int _fullBlock2, bool valid3, int x3, int y3, int z3, int _fullBlock3, bool valid4, int x4, int y4, int z4, int _fullBlock4, bool valid5, int x5, int y5, int z5, int _fullBlock5, bool valid6, int x6, int y6, int z6, int _fullBlock6, bool valid7, int x7, int y7, int z7, int _fullBlock7, bool valid8, int x8, int y8, int z8, int _fullBlock8, bool valid9, int x9, int y9, int z9, int _fullBlock9, bool valid0, int x0, int y0, int z0, int _fullBlock0, int expType)
	{
		if (this.gameManager != null)
		{
			this.gameManager.ExplosionClient(_clrIdx, (Vector3)_center, (Quaternion)_rotation, (bool)valid1, (int)x1, (int)y1, (int)z1, (int)_fullBlock1, (bool)valid2, (int)x2, (int)y2, (int)z2, (int)_fullBlock2, (bool)valid3, (int)x3, (int)y3, (int)z3, (int)_fullBlock3, (bool)valid4, (int)x4, (int)y4, (int)z4, (int)_fullBlock4, (bool)valid5, (int)x5, (int)y5, (int)z5, (int)_fullBlock5, (bool)valid6, (int)x6, (int)y6, (int)z6, (int)_fullBlock6, (bool)valid7, (int)x7, (int)y7, (int)z7, (int)_fullBlock7, (bool)valid8, (int)x8, (int)y8, (int)z8, (int)_fullBlock8, (bool)valid9, (int)x9, (int)y9, (int)z9, (int)_fullBlock9, (bool)valid0, (int)x0, (int)y0, (int)z0, (int)_fullBlock0, (int)expType);
		}
	}

	[RPC]
	public void RPC_SpawnParticleEffect(int _type, string _name, Vector3 _pos, float _light, float _colR, float _colG, float _colB, string _soundName, bool _bCreateColliders, int _entityThatCausedIt)
	{
		if (this.gameManager != null)
		{
			this.gameManager.SpawnParticleEffect(_type, (string)_name, (Vector3)_pos, _light, _colR, _colG, _colB, (string)_soundName, (bool)_bCreateColliders, (int)_entityThatCausedIt);
		}
	}

	[RPC]
	public void RPC_PlaySoundAtPosition(Vector3 _pos, string _audioClipName, int _mode, int _distance)
	{
		if (this.gameManager != null)
		{
			this.gameManager.PlaySoundAtPosition((Vector3)_pos, (string)_audioClipName, (int)_mode, (int)_distance);
		}
	}

	[RPC]
	public void RPC_ShowInfoText(string _txt, int _timeInSec)
	{
		if (this.gameManager != null)
		{
			this.gameManager.ShowInfoText((string)_txt, (int)_timeInSec);
		}
	}

	[RPC]
	public void RPC_ChatMessage(string _msg, int _teamNo, string _playerName, bool _bOpenWdw)
	{
		if (this.gameManager != null)
		{
			this.gameManager.ChatMessage((string)_msg, (int)_teamNo, (string)_playerName, (bool)_bOpenWdw);
		}
	}

	/// <summary>
	/// Runs a console command sent by a client if that client's player is allowed to: the sender's
	/// network player is matched to a client, the client to its entity and the entity to its name,
	/// and the name to a player id whose allowed list is checked against the command's first word,
	/// so "kick Bob" is checked as "kick". Commands flagged to run on clients are sent back to the
	/// sender for execution; others run here. Either way the outcome goes to the console, and a
	/// refusal is also sent back to the sender.
	/// </summary>
	[RPC]
	public void RPC_ServerCommand(string _playerName, string _cmd, NetworkMessageInfo _networkInfo)
	{
		bool isAllowed = false;
		if (this.gameManager == null)
		{
			return;
		}
		NetworkPlayer sender = _networkInfo.sender;
		string entityName = string.Empty;
		foreach (ClientInfo info in this.connectedClients.Values)
		{
			if (info.networkPlayer == sender)
			{
				// Compares each player entity's id with the entity registered for this client and
				// takes the first match's name.
				for (int index = 0; index < this.gameManager.World.playerEntities.list.Count; ++index)
				{
					if (this.gameManager.World.playerEntities.list[index].entityId == GetEntityIdForClientId(info.clientId))
					{
						entityName = (this.gameManager.World.playerEntities.list[index]).EntityName;
						break;
					}
				}
				// A matching client whose entity is not found leaves the name empty, so the search
				// continues with the remaining clients.
				if (entityName.Length > 0)
					break;
			}
		}
		String playerId = Authenticator.Instance.GetPlayerId(entityName);
		if (playerId.Length > 0)
		{
			String[] allowedCommandsList = this.gameManager.adminTools.GetAllowedCommandsList(playerId);
			for (int index = 0; index < allowedCommandsList.Length; ++index)
			{
				// Only the part before the first space is compared, so arguments never affect the
				// check.
				if (allowedCommandsList[index] == _cmd.Split(' ')[0])
				{
					isAllowed = true;
					break;
				}
			}
		}
		if (isAllowed)
		{
			ConsoleCommand cmd = this.gameManager.m_GUIConsole.getCommand(_cmd);
			// Only on a Unity server and only for commands marked to execute on clients does the
			// command go back to the sender with the execute flag set.
			if (cmd != null && Network.isServer && cmd.IsExecuteOnClient)
			{
				this.gameManager.GetRPCNetworkView().RPC("RPC_Console", sender, _cmd, true);
			}
			else
			{
				this.gameManager.m_GUIConsole.ExecuteCmdFromClient(sender, entityName, _cmd);
			}
			// The message names the entity's name when known, otherwise the player name the client
			// sent.
			this.gameManager.m_GUIConsole.SendResult(string.Format(Localization.Get("msgServer26"), _cmd, (entityName.Length > 0 ? entityName : _playerName)));
		}
		else
		{
			this.gameManager.GetRPCNetworkView().RPC("RPC_Console", sender, string.Format(Localization.Get("msgServer24"), _cmd, (entityName.Length > 0 ? entityName : _playerName)), false);
			this.gameManager.m_GUIConsole.SendResult(string.Format(Localization.Get("msgServer25"), _cmd, (entityName.Length > 0 ? entityName : _playerName)));
		}
	}

	/// <summary>
	/// Executes the line only if the execute flag is set and the message came from the server: on a
	/// server that means the sender is the local player, on a client it means the sender is its
	/// first connection. Anything else is just logged and shown as console output.
	/// </summary>
	[RPC]
	public void RPC_Console(string _line, bool _bExecute, NetworkMessageInfo _networkInfo)
	{
		bool fromServer = Network.isServer ? _networkInfo.sender == Network.player : (Network.connections.Length > 0 && _networkInfo.sender == Network.connections[0]);
		if (_bExecute && fromServer)
		{
			this.gameManager.m_GUIConsole.ExecuteImmediateCommand(_line);
		}
		else
		{
			Log.Out(_line);
			this.gameManager.m_GUIConsole.SendResult(_line);
		}
	}

	[RPC]
	public void RPC_TELockServer(int _x, int _y, int _z, int _lootEntityId, int _entityIdThatOpenedIt)
	{
		if (this.gameManager != null)
		{
			this.gameManager.TELockServer((int)_x, (int)_y, (int)_z, (int)_lootEntityId, (int)_entityIdThatOpenedIt);
		}
	}

	[RPC]
	public void RPC_TEUnlockServer(int _x, int _y, int _z, int _lootEntityId)
	{
		if (this.gameManager != null)
		{
			this.gameManager.TEUnlockServer((int)_x, (int)_y, (int)_z, (int)_lootEntityId);
		}
	}

	[RPC]
	public void RPC_TEAccessClient(int _x, int _y, int _z, int _lootEntityId, int _entityIdThatOpenedIt)
	{
		if (this.gameManager != null)
		{
			this.gameManager.TEAccessClient((int)_x, (int)_y, (int)_z, (int)_lootEntityId, (int)_entityIdThatOpenedIt);
		}
	}

	[RPC]
	public void RPC_DropContentOfLootContainer(int _x, int _y, int _z, int _entityId)
	{
		if (this.gameManager != null)
		{
			this.gameManager.DropContentOfLootContainer((int)_x, (int)_y, (int)_z, (int)_entityId);
		}
	}

	/// <summary>
	/// Entry point for channel-1 bytes: on the server, data is appended to that client's channel-1
	/// connection only when the RPC's sender is the network player recorded for the given client
	/// id; otherwise it is dropped. A client ignores the id and appends to its own channel-1
	/// connection.
	/// </summary>
	[RPC]
	public void RPC_RawData_Ch1(int _clientId, byte[] _data, NetworkMessageInfo _networkInfo)
	{
		if (this.isServer)
		{
			ClientInfo senderInfo = (this.connectedClients)[_clientId];
			NetConnection clientConnection = this.GetNetConnection((int)_clientId, 1);
			if (clientConnection != null && senderInfo != null && senderInfo.networkPlayer == _networkInfo.sender)
			{
				clientConnection.AppendReceivedData(_data);
			}
		}
		else if (this.ClientChannel1Connection != null)
		{
			this.ClientChannel1Connection.AppendReceivedData(_data);
		}
	}

	/// <summary>
	/// Channel-2 twin of RPC_RawData_Ch1, with the same sender check on the server.
	/// </summary>
	[RPC]
	public void RPC_RawData_Ch2(int _clientId, byte[] _data, NetworkMessageInfo _networkInfo)
	{
		if (this.isServer)
		{
			ClientInfo senderInfo = (this.connectedClients)[_clientId];
			NetConnection clientConnection = this.GetNetConnection((int)_clientId, 2);
			if (clientConnection != null && senderInfo != null && senderInfo.networkPlayer == _networkInfo.sender)
			{
				clientConnection.AppendReceivedData(_data);
			}
		}
		else if (this.ClientChannel2Connection != null)
		{
			this.ClientChannel2Connection.AppendReceivedData(_data);
		}
	}

	/// <summary>
	/// Voice data is played only on a non-dedicated instance with voice chat enabled; it is handed
	/// to the USpeaker component on the entity's child named "USpeak", and dropped if the entity,
	/// child or component is missing.
	/// </summary>
	[RPC]
	public void RPC_USpeak_vc(int entityId, byte[] data)
	{
		if (this.gameManager != null && this.gameManager.World != null && !GameManager.IsDedicatedServer && GamePrefs.GetBool(EnumGamePrefs.OptionsVoiceChatEnabled))
		{
			Entity2 vehicle = this.gameManager.World.GetEntity(entityId);
			if (vehicle != null)
			{
				Transform transform = vehicle.transform.Find("USpeak");
				if (transform != null)
				{
					USpeaker uSpeaker;
					if ((uSpeaker = transform.GetComponent<USpeaker>()) != null)
					{
						uSpeaker.ReceiveAudio(data);
					}
				}
			}
		}
	}

	[RPC]
	public void RPC_USpeak_init(int entityId, int data)
	{
	}
}
