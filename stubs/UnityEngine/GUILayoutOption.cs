// Stand-in for the engine: a size option of the GUI's automatic layout.
namespace UnityEngine
{
	public class GUILayoutOption
	{
	}
}
