using System.Net.Sockets;
using UnityEngine;

// The server's end of one channel of a client; NetServer attaches the client's socket when it connects.
public class ServerClientConnection : ClientConnection
{
	public ServerClientConnection(NetworkView _networkView, int _clientId, int _channel, NetworkPlayer _networkPlayer, ClientConnection.SingleTaskHandler _addSingleTask) : base(_networkView, _clientId, _channel, _addSingleTask)
	{
	}

	public void Attach(TcpClient _client)
	{
		this.StartThreads(_client);
	}
}
