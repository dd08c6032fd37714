// Stand-in for the engine: the running program, its scenes and its log callback.
namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string _condition, string _stackTrace, LogType _type);

		internal static LogCallback logCallback;

		public static string loadedLevelName
		{
			get { return PlayerLoop.sceneName; }
		}

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isWebPlayer
		{
			get { return false; }
		}

		public static void RegisterLogCallbackThreaded(LogCallback _callback)
		{
			Application.logCallback = _callback;
		}

		public static void Quit()
		{
			PlayerLoop.Quit();
		}

		// Nothing is rendered, so no picture is written: what is asked for is logged.
		public static void CaptureScreenshot(string _filename)
		{
			Debug.Log("Application.CaptureScreenshot " + _filename);
		}

		// No browser is opened: what is asked for is logged.
		public static void OpenURL(string _url)
		{
			Debug.Log("Application.OpenURL " + _url);
		}

		public static void LoadLevel(string _name)
		{
			PlayerLoop.LoadScene(_name);
		}

		/// <summary>
		/// The scene is built at the end of the current frame.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string _name)
		{
			AsyncOperation op = new AsyncOperation();
			PlayerLoop.QueueSceneLoad(_name, op);
			return op;
		}
	}

	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone;

		public float progress
		{
			get { return this.isDone ? 1f : 0f; }
		}

		internal override bool keepWaiting
		{
			get { return !this.isDone; }
		}
	}
}
