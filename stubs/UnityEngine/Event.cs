// Stand-in for the engine: the GUI event being handled; no key unless a test sets one.
namespace UnityEngine
{
	public class Event
	{
		public static Event current = new Event();

		public KeyCode keyCode;

		public EventType type = EventType.Layout;

		public bool isKey
		{
			get { return this.keyCode != KeyCode.None; }
		}
	}
}
