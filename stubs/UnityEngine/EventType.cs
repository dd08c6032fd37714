// Stand-in for the engine: the kind of a GUI event.
namespace UnityEngine
{
	public enum EventType
	{
		MouseDown,
		MouseUp,
		MouseDrag,
		KeyDown,
		KeyUp,
		ScrollWheel,
		Repaint,
		Layout
	}
}
