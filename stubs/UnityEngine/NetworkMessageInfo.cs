// Stand-in for the engine's legacy networking: who sent an RPC.
namespace UnityEngine
{
	public struct NetworkMessageInfo
	{
		public NetworkPlayer sender;
	}
}
