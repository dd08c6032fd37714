// Stand-in for the engine: the immediate-mode GUI's look, a blank placeholder.
namespace UnityEngine
{
	public class GUISkin : Object
	{
	}
}
