// Stand-in for the engine: the screen, of a fixed size; a mode that is set is kept, the size stays.
namespace UnityEngine
{
	public static class Screen
	{
		public static bool fullScreen;
		public static bool lockCursor;

		public static int width
		{
			get { return 1280; }
		}

		public static int height
		{
			get { return 720; }
		}

		/// <summary>
		/// The one mode the fixed screen has.
		/// </summary>
		public static Resolution[] resolutions
		{
			get { return new Resolution[] { Screen.currentResolution }; }
		}

		public static Resolution currentResolution
		{
			get
			{
				Resolution r = new Resolution();
				r.width = Screen.width;
				r.height = Screen.height;
				return r;
			}
		}

		public static void SetResolution(int _width, int _height, bool _fullscreen)
		{
			Screen.fullScreen = _fullscreen;
		}
	}
}
