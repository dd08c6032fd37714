// Stand-in for the engine: the debug log, written to the console and handed to the log callback.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		private static readonly object writeLock = new object();

		public static void Log(object _message)
		{
			Debug.Write(_message, LogType.Log);
		}

		public static void LogWarning(object _message)
		{
			Debug.Write(_message, LogType.Warning);
		}

		public static void LogError(object _message)
		{
			Debug.Write(_message, LogType.Error);
		}

		private static void Write(object _message, LogType _type)
		{
			string text = _message == null ? "Null" : _message.ToString();
			lock (Debug.writeLock)
			{
				Console.WriteLine(text);
			}
			Application.LogCallback callback = Application.logCallback;
			if (callback != null)
			{
				callback(text, string.Empty, _type);
			}
		}
	}
}
