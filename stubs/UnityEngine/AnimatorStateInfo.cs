// Stand-in for the engine: which state an Animator's layer is in.
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		public int nameHash;
	}
}
