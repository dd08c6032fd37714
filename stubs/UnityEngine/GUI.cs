// Stand-in for the engine: the immediate-mode GUI; it draws nothing, no button is clicked unless a test names it and a text field keeps its text unless a test types one.
namespace UnityEngine
{
	public static class GUI
	{
		public static Color color = Color.white;

		public static bool enabled = true;

		public static GUISkin skin = new GUISkin();

		/// <summary>
		/// The text of the button or toggle a test clicks: the next one drawn with it (GUI or GUILayout) while GUI.enabled takes the click.
		/// </summary>
		public static string clicked;

		/// <summary>
		/// The text a test types: the next text field drawn takes it.
		/// </summary>
		public static string typed;

		internal static string TakeTyped(string _text)
		{
			string text = GUI.typed ?? _text;
			GUI.typed = null;
			return text;
		}

		internal static bool TakeClick(string _text)
		{
			if (!GUI.enabled || GUI.clicked == null || GUI.clicked != _text)
			{
				return false;
			}
			GUI.clicked = null;
			return true;
		}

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
			return GUI.TakeTyped(_text);
		}

		public static bool Button(Rect _position, string _text)
		{
			return GUI.TakeClick(_text);
		}

		public static void DrawTexture(Rect _position, Texture _image)
		{
		}

		public static void Label(Rect _position, string _text)
		{
		}

		public static bool Toggle(Rect _position, bool _value, string _text)
		{
			return GUI.TakeClick(_text) ? !_value : _value;
		}
	}
}
