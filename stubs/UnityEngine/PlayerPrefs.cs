// Stand-in for the engine: the player's preferences, kept in a text file of "type key=value" lines (path from UNITY_PLAYERPREFS, else Data/PlayerPrefs.txt).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static Dictionary<string, object> values;

		public static string GetString(string _key)
		{
			object value = PlayerPrefs.Get(_key);
			return value is string ? (string)value : string.Empty;
		}

		public static int GetInt(string _key)
		{
			object value = PlayerPrefs.Get(_key);
			return value is int ? (int)value : 0;
		}

		public static float GetFloat(string _key)
		{
			object value = PlayerPrefs.Get(_key);
			return value is float ? (float)value : 0f;
		}

		public static void SetString(string _key, string _value)
		{
			PlayerPrefs.Values()[_key] = _value ?? string.Empty;
		}

		public static void SetInt(string _key, int _value)
		{
			PlayerPrefs.Values()[_key] = _value;
		}

		public static void SetFloat(string _key, float _value)
		{
			PlayerPrefs.Values()[_key] = _value;
		}

		public static bool HasKey(string _key)
		{
			return PlayerPrefs.Values().ContainsKey(_key);
		}

		public static void Save()
		{
			string path = PlayerPrefs.FilePath();
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in PlayerPrefs.Values())
			{
				char type = pair.Value is int ? 'i' : (pair.Value is float ? 'f' : 's');
				string text = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append(' ').Append(pair.Key).Append('=');
				sb.Append(text.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r")).Append('\n');
			}
			File.WriteAllText(path, sb.ToString());
		}

		private static object Get(string _key)
		{
			object value;
			PlayerPrefs.Values().TryGetValue(_key, out value);
			return value;
		}

		private static string FilePath()
		{
			string path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
			return string.IsNullOrEmpty(path) ? Path.Combine(Directory.GetCurrentDirectory(), "Data", "PlayerPrefs.txt") : path;
		}

		/// <summary>
		/// Reads the file on first use; a line that does not parse is skipped.
		/// </summary>
		private static Dictionary<string, object> Values()
		{
			if (PlayerPrefs.values != null)
			{
				return PlayerPrefs.values;
			}
			PlayerPrefs.values = new Dictionary<string, object>();
			string path = PlayerPrefs.FilePath();
			if (!File.Exists(path))
			{
				return PlayerPrefs.values;
			}
			foreach (string line in File.ReadAllLines(path))
			{
				int eq = line.IndexOf('=');
				if (line.Length < 2 || line[1] != ' ' || eq < 2)
				{
					continue;
				}
				string key = line.Substring(2, eq - 2);
				string text = PlayerPrefs.Unescape(line.Substring(eq + 1));
				int i;
				float f;
				if (line[0] == 'i' && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
				{
					PlayerPrefs.values[key] = i;
				}
				else if (line[0] == 'f' && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
				{
					PlayerPrefs.values[key] = f;
				}
				else if (line[0] == 's')
				{
					PlayerPrefs.values[key] = text;
				}
			}
			return PlayerPrefs.values;
		}

		private static string Unescape(string _s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < _s.Length; i++)
			{
				char c = _s[i];
				if (c == '\\' && i + 1 < _s.Length)
				{
					i++;
					c = _s[i] == 'n' ? '\n' : (_s[i] == 'r' ? '\r' : _s[i]);
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
