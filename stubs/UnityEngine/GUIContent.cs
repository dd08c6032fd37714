// Stand-in for the engine: the text of a GUI control.
namespace UnityEngine
{
	public class GUIContent
	{
		public string text;

		public GUIContent(string _text)
		{
			this.text = _text;
		}
	}
}
