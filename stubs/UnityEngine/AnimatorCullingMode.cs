// Stand-in for the engine: whether an Animator animates while unseen.
namespace UnityEngine
{
	public enum AnimatorCullingMode
	{
		AlwaysAnimate,
		BasedOnRenderers
	}
}
