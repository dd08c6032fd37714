// Stand-in for the engine: the base of engine objects that are handed out by reference (an animation's clip states).
namespace UnityEngine
{
	public class TrackedReference
	{
	}
}
