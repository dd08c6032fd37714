using System;
using UnityEngine;

/// <summary>
/// The game's log: each line goes through the engine's debug log, so that the consoles that listen
/// to the engine's log callback see it too.
/// </summary>
public static class Log
{
	public static void Out(string _s)
	{
		Debug.Log(Log.Stamp("INF", _s));
	}

	public static void Warning(string _s)
	{
		Debug.LogWarning(Log.Stamp("WRN", _s));
	}

	public static void Error(string _s)
	{
		Debug.LogError(Log.Stamp("ERR", _s));
	}

	private static string Stamp(string _level, string _s)
	{
		return DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + " " + _level + " " + _s;
	}
}
