// Stand-in for the engine's legacy networking: in-process only; this process can be the server, connecting elsewhere fails;
// a connection the server closes is reported to its scripts as a player disconnected at the next frame, once.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Network
	{
		public static string incomingPassword = string.Empty;
		public static string natFacilitatorIP = string.Empty;
		public static int natFacilitatorPort;
		private static bool server;
		private static List<NetworkPlayer> closed = new List<NetworkPlayer>();
		private static int reported;

		public static bool isServer
		{
			get { return Network.server; }
		}

		public static NetworkPlayer player
		{
			get { return new NetworkPlayer(0); }
		}

		// No other peer is ever connected.
		public static NetworkPlayer[] connections
		{
			get { return new NetworkPlayer[0]; }
		}

		public static NetworkConnectionError InitializeServer(int _connections, int _listenPort, bool _useNat)
		{
			Network.server = true;
			Network.Broadcast("OnServerInitialized", null);
			return NetworkConnectionError.NoError;
		}

		public static NetworkConnectionError Connect(string _ip, int _port)
		{
			return Network.Connect(_ip, _port, string.Empty);
		}

		public static NetworkConnectionError Connect(string _ip, int _port, string _password)
		{
			return Network.Connect(_ip + ":" + _port, _password);
		}

		public static NetworkConnectionError Connect(string _guid)
		{
			return Network.Connect(_guid, string.Empty);
		}

		public static NetworkConnectionError Connect(string _target, string _password)
		{
			Debug.Log("Network.Connect " + _target + ": no other process is reachable");
			Network.Broadcast("OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
			return NetworkConnectionError.NoError;
		}

		public static void Disconnect()
		{
			if (!Network.server)
			{
				return;
			}
			Network.server = false;
			Network.closed.Clear();
			Network.reported = 0;
			Network.Broadcast("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
		}

		public static bool HavePublicAddress()
		{
			return false;
		}

		public static int GetAveragePing(NetworkPlayer _player)
		{
			return 0;
		}

		public static void CloseConnection(NetworkPlayer _target, bool _sendDisconnectionNotification)
		{
			if (Network.server && !Network.closed.Contains(_target))
			{
				Network.closed.Add(_target);
			}
		}

		/// <summary>
		/// The frame's network update: the server's scripts hear of each connection it closed since the last.
		/// </summary>
		internal static void Update()
		{
			while (Network.reported < Network.closed.Count)
			{
				Network.Broadcast("OnPlayerDisconnected", Network.closed[Network.reported++]);
			}
		}

		// No RPC is buffered and no object made for another peer, so there is nothing to remove or destroy.
		public static void RemoveRPCs(NetworkPlayer _player)
		{
		}

		public static void DestroyPlayerObjects(NetworkPlayer _player)
		{
		}

		private static void Broadcast(string _message, object _value)
		{
			foreach (GameObject go in PlayerLoop.Objects())
			{
				if (go.activeInHierarchy)
				{
					go.SendMessage(_message, _value);
				}
			}
		}
	}
}
