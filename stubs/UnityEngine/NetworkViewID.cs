// Stand-in for the engine's legacy networking: the id of a network view.
namespace UnityEngine
{
	public struct NetworkViewID
	{
		internal int id;
	}
}
