using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// The game's helpers for strings, numbers, parsing and files.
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

	/// <summary>
	/// Hands the text back unchanged: no key is written here.
	/// </summary>
	public static string XorWithKey(string _s, string _key)
	{
		return _s;
	}

	/// <summary>
	/// Hands the text back unchanged: no key is written here.
	/// </summary>
	public static string XorWithEncryptionKey(string _s)
	{
		return _s;
	}

	/// <summary>
	/// The key config resources are XORed with: none is written here.
	/// </summary>
	public static string sampleCatalogXml = string.Empty;

	/// <summary>
	/// Config names that are stored under another resource name; none is.
	/// </summary>
	public static System.Collections.Generic.Dictionary<string, string> modelFolders = new System.Collections.Generic.Dictionary<string, string>();

	public static float MillisToSeconds(long _millis)
	{
		return _millis / 1000f;
	}

	public static string EncodeBase64(string _s)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(_s));
	}

	public static string DecodeBase64(string _s)
	{
		return Encoding.UTF8.GetString(Convert.FromBase64String(_s));
	}

	/// <summary>
	/// Gives the characters back as they stand: no key is written here.
	/// </summary>
	public static string DecodeBase64CharsXor(char[] _chars)
	{
		return new string(_chars);
	}

	public static int MinInt(int _a, int _b)
	{
		return _a < _b ? _a : _b;
	}

	/// <summary>
	/// A label in the text colour with an outline in the other, for text readable over any background.
	/// </summary>
	public static void DrawOutlinedLabel(Rect _rect, string _text, GUIStyle _style, Color _outlineColor, Color _textColor)
	{
		Color color = GUI.color;
		GUI.color = _outlineColor;
		GUI.Label(new Rect(_rect.x - 1f, _rect.y, _rect.width, _rect.height), _text);
		GUI.Label(new Rect(_rect.x + 1f, _rect.y, _rect.width, _rect.height), _text);
		GUI.Label(new Rect(_rect.x, _rect.y - 1f, _rect.width, _rect.height), _text);
		GUI.Label(new Rect(_rect.x, _rect.y + 1f, _rect.width, _rect.height), _text);
		GUI.color = _textColor;
		GUI.Label(_rect, _text);
		GUI.color = color;
	}

	public static int MaxInt(int _a, int _b)
	{
		return _a > _b ? _a : _b;
	}

	public static float MinFloat(float _a, float _b)
	{
		return _a < _b ? _a : _b;
	}

	public static float MaxFloat(float _a, float _b)
	{
		return _a > _b ? _a : _b;
	}

	public static float ClampFloat(float _v, float _min, float _max)
	{
		return _v < _min ? _min : (_v > _max ? _max : _v);
	}

	public static int FloorToInt(float _v)
	{
		return (int)System.Math.Floor(_v);
	}

	/// <summary>
	/// The name less its extension: "sun.png" gives "sun".
	/// </summary>
	public static string StripFileExtension(string _name)
	{
		int dot = _name.LastIndexOf('.');
		return (dot > 0) ? _name.Substring(0, dot) : _name;
	}

	/// <summary>
	/// A colour in 15 bits, five each for red, green and blue (red highest), as the map keeps them.
	/// </summary>
	public static ushort ColorToRgb555(Color _c)
	{
		return (ushort)(((int)(Mathf.Clamp01(_c.r) * 31f + 0.5f) << 10) | ((int)(Mathf.Clamp01(_c.g) * 31f + 0.5f) << 5) | (int)(Mathf.Clamp01(_c.b) * 31f + 0.5f));
	}

	public static Color32 Rgb555ToColor32(ushort _c)
	{
		return new Color32((byte)(((_c >> 10) & 31) * 255 / 31), (byte)(((_c >> 5) & 31) * 255 / 31), (byte)((_c & 31) * 255 / 31), 255);
	}

	public static int FloorToIntDouble(double _v)
	{
		return (int)System.Math.Floor(_v);
	}

	// Switches the object and everything below it on or off.
	public static void SetActiveRecursive(Transform _t, bool _active)
	{
		_t.gameObject.SetActive(_active);
		foreach (Transform child in _t)
		{
			GameUtils.SetActiveRecursive(child, _active);
		}
	}

	public static float AbsFloat(float _v)
	{
		return _v < 0f ? -_v : _v;
	}

	public static byte MaxByte(byte _a, byte _b)
	{
		return _a > _b ? _a : _b;
	}

	public static int MaxOfFourInt(int _a, int _b, int _c, int _d)
	{
		return GameUtils.MaxInt(GameUtils.MaxInt(_a, _b), GameUtils.MaxInt(_c, _d));
	}

	/// <summary>
	/// The cell of a tiling of _size cells that _v falls in, also for negative _v.
	/// </summary>
	public static int WrapIndex(float _v, int _size)
	{
		int i = (int)Math.Floor(_v) % _size;
		return i < 0 ? i + _size : i;
	}

	/// <summary>
	/// The SHA-256 of the password as hex; no password gives an empty hash.
	/// </summary>
	public static string HashPassword(string _password)
	{
		if (_password.Length == 0)
		{
			return string.Empty;
		}
		return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(_password)));
	}

	public static Color ClampColor(Color _c)
	{
		return new Color(Mathf.Clamp01(_c.r), Mathf.Clamp01(_c.g), Mathf.Clamp01(_c.b), Mathf.Clamp01(_c.a));
	}

	public static float ParseFloat(string _s)
	{
		return float.Parse(_s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// "r,g,b" with each channel 0..255.
	/// </summary>
	public static Color ParseColorFromInts(string _s)
	{
		string[] parts = _s.Split(',');
		return new Color(int.Parse(parts[0].Trim()) / 255f, int.Parse(parts[1].Trim()) / 255f, int.Parse(parts[2].Trim()) / 255f);
	}

	public static Vector2i ParseVector2Int(string _s)
	{
		string[] parts = _s.Split(',');
		return new Vector2i(int.Parse(parts[0].Trim()), int.Parse(parts[1].Trim()));
	}

	public static Vector3 ParseVector3(string _s)
	{
		string[] parts = _s.Trim().Trim('(', ')').Split(',');
		return new Vector3(GameUtils.ParseFloat(parts[0].Trim()), GameUtils.ParseFloat(parts[1].Trim()), GameUtils.ParseFloat(parts[2].Trim()));
	}

	public static void SetLayerRecursive(GameObject _go, int _layer)
	{
		_go.layer = _layer;
		foreach (Transform child in _go.transform)
		{
			GameUtils.SetLayerRecursive(child.gameObject, _layer);
		}
	}

	/// <summary>
	/// The path under the game's folder (the working directory).
	/// </summary>
	public static string GetRelativePath(string _path)
	{
		return Directory.GetCurrentDirectory() + "/" + _path;
	}

	/// <summary>
	/// The game's folder (the working directory).
	/// </summary>
	public static string GetBasePath()
	{
		return Directory.GetCurrentDirectory();
	}

	public static bool FileExists(string _path)
	{
		return File.Exists(_path);
	}

	/// <summary>
	/// The files in _dir matching _pattern (text assets in resource mode); null if the folder is missing.
	/// </summary>
	public static object[] GetFilesOrNull(string _dir, string _pattern)
	{
		if (BlockConstants.useResources)
		{
			return Resources.LoadAll(_dir, typeof(TextAsset));
		}
		if (!Directory.Exists(_dir))
		{
			return null;
		}
		return new DirectoryInfo(_dir).GetFiles(_pattern);
	}

	public static void SaveTextureAsPng(Texture2D _tex, string _path)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_path)));
		File.WriteAllBytes(_path, _tex.EncodeToPNG());
	}

	public static Stream OpenFileStream(string _path)
	{
		return File.OpenRead(_path);
	}

	public static void DeleteFilesMatching(string _dir, string _pattern)
	{
		if (!Directory.Exists(_dir))
		{
			return;
		}
		foreach (string file in Directory.GetFiles(_dir, _pattern))
		{
			File.Delete(file);
		}
	}
}
