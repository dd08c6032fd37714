using System.Net.Sockets;
using UnityEngine;

// The client's end of one channel: connects to the server's port for the channel (server port + channel).
public class OutgoingClientConnection : ClientConnection
{
	public OutgoingClientConnection(NetworkView _networkView, int _clientId, int _channel, ClientConnection.SingleTaskHandler _addSingleTask) : base(_networkView, _clientId, _channel, _addSingleTask)
	{
	}

	public override bool Connect()
	{
		string address = GamePrefs.GetString(EnumGamePrefs.ConnectToServerIP);
		int port = GamePrefs.GetInt(EnumGamePrefs.ConnectToServerPort) + this.channel;
		TcpClient client = new TcpClient();
		try
		{
			client.Connect(address, port);
		}
		catch (SocketException e)
		{
			Log.Error("Connecting to " + address + ":" + port + " failed: " + e.Message);
			client.Close();
			return false;
		}
		// The first four bytes name this client, so that the server can pair the socket with it.
		VectorIO.Write(client.GetStream(), this.ClientId);
		this.StartThreads(client);
		return true;
	}
}
