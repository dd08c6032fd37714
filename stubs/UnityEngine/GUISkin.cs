// Stand-in for the engine: the immediate-mode GUI's look; nothing is drawn, so it holds what is set.
namespace UnityEngine
{
	public class GUISkin : Object
	{
		public GUIStyle textArea = new GUIStyle();
	}
}
