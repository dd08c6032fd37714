/*
 * Runs the server's two TCP listeners, each on a background thread that accepts sockets and pairs
 * each one, by the client id in its first four bytes, with a connection already in that channel's
 * list. The lists are shared between those threads and the caller, so every access here locks
 * them. Disconnect stops the listeners, which ends the accept threads. RemoveDisconnectedClients
 * drops finished connections and reports a lost client only when neither list still holds it.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

// The server's TCP channels: channel 1 listens on the server port + 1, channel 2 on + 2.
public class NetServer
{
	public List<ServerClientConnection> clientConnections = new List<ServerClientConnection>();
	public List<ServerClientConnection> clientConnections2 = new List<ServerClientConnection>();
	private INetConnectionCallbacks callbacks;
	private List<TcpListener> listeners = new List<TcpListener>();

	public NetServer(int _tcpPort, INetConnectionCallbacks _callbacks)
	{
		this.callbacks = _callbacks;
		this.Listen(_tcpPort + 1, this.clientConnections);
		this.Listen(_tcpPort + 2, this.clientConnections2);
	}

	private void Listen(int _port, List<ServerClientConnection> _connections)
	{
		TcpListener listener = new TcpListener(IPAddress.Any, _port);
		listener.Start();
		this.listeners.Add(listener);
		Thread thread = new Thread(delegate() { this.AcceptClients(listener, _connections); });
		thread.Name = "NetServer_" + _port;
		// A background thread does not keep the process alive while it blocks in AcceptTcpClient.
		thread.IsBackground = true;
		thread.Start();
		Log.Out("NetServer listening on port " + _port);
	}

	// A client names itself by its first four bytes; its socket goes to the connection made for it in AddClient.
	private void AcceptClients(TcpListener _listener, List<ServerClientConnection> _connections)
	{
		try
		{
			while (true)
			{
				// Blocks until a client connects; Stop in Disconnect makes it throw the
				// SocketException that ends the loop.
				TcpClient client = _listener.AcceptTcpClient();
				int clientId;
				try
				{
					// If the client closes before its four bytes arrive, the read throws and the
					// socket is closed without a connection.
					clientId = VectorIO.ReadInt32(client.GetStream());
				}
				catch (IOException)
				{
					client.Close();
					continue;
				}
				ServerClientConnection connection = null;
				lock (_connections)
				{
					for (int i = 0; i < _connections.Count; i++)
					{
						// Connections already marked disconnecting are skipped, so a socket is
						// never attached to one that is being removed; if several match, the last
						// one wins.
						if (_connections[i].ClientId == clientId && !_connections[i].disconnecting)
						{
							connection = _connections[i];
						}
					}
				}
				if (connection == null)
				{
					Log.Warning("NetServer: no client with id " + clientId);
					client.Close();
					continue;
				}
				connection.Attach(client);
			}
		}
		catch (SocketException)
		{
			// The listener was stopped.
		}
	}

	public void Disconnect()
	{
		for (int i = 0; i < this.listeners.Count; i++)
		{
			this.listeners[i].Stop();
		}
		this.listeners.Clear();
	}

	// Drops the closed connections; a client whose connection was lost is reported to the game once both its channels are gone.
	public void RemoveDisconnectedClients(List<ServerClientConnection> _connections)
	{
		List<int> removed = new List<int>();
		lock (_connections)
		{
			// Walking backwards keeps RemoveAt from skipping the entry after a removed one. Only
			// connections marked connectionLost are reported; the others are dropped silently.
			for (int i = _connections.Count - 1; i >= 0; i--)
			{
				if (_connections[i].disconnecting)
				{
					if (_connections[i].connectionLost)
					{
						removed.Add(_connections[i].ClientId);
					}
					_connections.RemoveAt(i);
				}
			}
		}
		for (int i = 0; i < removed.Count; i++)
		{
			if (!this.HasClient(this.clientConnections, removed[i]) && !this.HasClient(this.clientConnections2, removed[i]))
			{
				this.callbacks.PlayerDisconnected(removed[i]);
			}
		}
	}

	/// <summary>
	/// Any connection with the id counts, even one marked disconnecting.
	/// </summary>
	private bool HasClient(List<ServerClientConnection> _connections, int _clientId)
	{
		lock (_connections)
		{
			for (int i = 0; i < _connections.Count; i++)
			{
				if (_connections[i].ClientId == _clientId)
				{
					return true;
				}
			}
		}
		return false;
	}
}
