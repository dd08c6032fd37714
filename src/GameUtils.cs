using System;
using System.Text;

/// <summary>
/// The game's helpers for strings and files.
/// </summary>
public static class GameUtils
{
	/// <summary>
	/// Hands the text back unchanged: no key is written here.
	/// </summary>
	public static string XorWithDefaultKey(string _s)
	{
		return _s;
	}

	public static string EncodeBase64(string _s)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(_s));
	}

	public static string DecodeBase64(string _s)
	{
		return Encoding.UTF8.GetString(Convert.FromBase64String(_s));
	}
}
