// Stand-in for the engine's legacy networking: who an RPC goes to, and the network's connection results.
namespace UnityEngine
{
	public enum RPCMode
	{
		Server,
		Others,
		OthersBuffered,
		All,
		AllBuffered
	}

	public enum NetworkConnectionError
	{
		NoError,
		ConnectionFailed,
		InvalidPassword,
		NATTargetNotConnected,
		NATTargetConnectionLost,
		NATPunchthroughFailed
	}

	public enum NetworkDisconnection
	{
		LostConnection,
		Disconnected
	}
}
