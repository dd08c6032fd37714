// Stand-in for the engine: the immediate-mode GUI's automatic layout; it draws nothing and a scroll view stays where it is.
namespace UnityEngine
{
	public static class GUILayout
	{
		public static GUILayoutOption Width(float _width)
		{
			return new GUILayoutOption();
		}

		public static GUILayoutOption Height(float _height)
		{
			return new GUILayoutOption();
		}

		public static GUILayoutOption ExpandHeight(bool _expand)
		{
			return new GUILayoutOption();
		}

		public static Vector2 BeginScrollView(Vector2 _scrollPosition, params GUILayoutOption[] _options)
		{
			return _scrollPosition;
		}

		public static void EndScrollView()
		{
		}

		public static void Label(string _text, params GUILayoutOption[] _options)
		{
		}

		public static void Label(GUIContent _content, params GUILayoutOption[] _options)
		{
		}

		public static string TextField(string _text, params GUILayoutOption[] _options)
		{
			return GUI.TakeTyped(_text);
		}

		public static string TextField(string _text, int _maxLength, params GUILayoutOption[] _options)
		{
			string text = GUI.TakeTyped(_text);
			return (text.Length > _maxLength) ? text.Substring(0, _maxLength) : text;
		}

		public static void Space(float _pixels)
		{
		}

		public static void BeginVertical(params GUILayoutOption[] _options)
		{
		}

		public static void EndVertical()
		{
		}

		public static void BeginHorizontal(params GUILayoutOption[] _options)
		{
		}

		public static void EndHorizontal()
		{
		}

		// Nothing is dragged: a control gives back the value it shows, a toggle a test clicks its other value.
		public static bool Toggle(bool _value, string _text, params GUILayoutOption[] _options)
		{
			return GUI.TakeClick(_text) ? !_value : _value;
		}

		public static bool Button(string _text, params GUILayoutOption[] _options)
		{
			return GUI.TakeClick(_text);
		}

		public static float HorizontalSlider(float _value, float _leftValue, float _rightValue, params GUILayoutOption[] _options)
		{
			return _value;
		}
	}
}
