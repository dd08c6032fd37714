// Stand-in for the engine: the immediate-mode GUI; it draws nothing, no button is clicked and a text field keeps its text.
namespace UnityEngine
{
	public static class GUI
	{
		public static Color color = Color.white;

		public static void Box(Rect _position, string _text)
		{
		}

		public static void SetNextControlName(string _name)
		{
		}

		public static void FocusControl(string _name)
		{
		}

		public static string TextField(Rect _position, string _text)
		{
			return _text;
		}

		public static bool Button(Rect _position, string _text)
		{
			return false;
		}

		public static void Label(Rect _position, string _text)
		{
		}

		public static bool Toggle(Rect _position, bool _value, string _text)
		{
			return _value;
		}
	}
}
