// Stand-in for the engine: how the immediate-mode GUI draws a kind of control; nothing is drawn, so it holds what is set.
namespace UnityEngine
{
	public class GUIStyle
	{
		public bool wordWrap;
		public int fontSize;
		public Font font;
		public FontStyle fontStyle;
	}
}
