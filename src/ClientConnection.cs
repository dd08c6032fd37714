using System;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

// One channel of a client's link to the server over TCP: a reader and a writer thread on the socket.
public class ClientConnection : NetConnection
{
	public delegate void SingleTaskHandler(Action _task);

	public SingleTaskHandler AddSingleTask;
	// Set when the socket closed or failed by itself, not through Disconnect.
	public bool connectionLost;
	private TcpClient tcpClient;

	public ClientConnection(NetworkView _networkView, int _clientId, int _channel, ClientConnection.SingleTaskHandler _addSingleTask) : base(_clientId, _channel, true)
	{
		this.AddSingleTask = _addSingleTask;
	}

	protected void StartThreads(TcpClient _client)
	{
		this.tcpClient = _client;
		this.tcpClient.NoDelay = true;
		NetworkStream stream = this.tcpClient.GetStream();
		Thread reader = new Thread(this.thread_CommReader);
		reader.Name = "NetReader_" + this.ClientId + "_" + this.channel;
		reader.IsBackground = true;
		reader.Start(stream);
		Thread writer = new Thread(this.thread_CommWriter);
		writer.Name = "NetWriter_" + this.ClientId + "_" + this.channel;
		writer.IsBackground = true;
		writer.Start(stream);
	}

	public override void RequestStop()
	{
		base.RequestStop();
		this.connectionLost = this.connectionLost || !this.disconnecting;
		this.disconnecting = true;
		if (this.tcpClient != null)
		{
			this.tcpClient.Close();
		}
	}
}
