/*
 * Holds a game server's properties in a string-keyed table, filled from a "key:value;" string
 * whose keys must match names in GameInfoString, GameInfoInt or GameInfoBool, or from an older
 * colon-separated positional string when there are fewer than 16 semicolon fields. Typed SetValue
 * and GetValue pairs store and read entries, and ToString writes the table back in the
 * "key:value;" form. Passwords are cached in a game preference as semicolon-separated
 * "hash:escaped-password" entries. The key for each entry is GetHashCode, built from IP, port,
 * GUID and SteamID, so a password is only found again once those values match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameServerInfo
{
	/// <summary>
	/// Values are strings for GameInfoString keys, ints for GameInfoInt and bools for GameInfoBool;
	/// the typed getters cast to these types.
	/// </summary>
	private Hashtable info;
	private bool invalid = false;
	
	public GameServerInfo()
	{
		info = new Hashtable();
	}
	
	public GameServerInfo(string serverInfoString)
	{
		info = new Hashtable();
		
		if (serverInfoString.Length == 0)
		{
			invalid = true;
			return;
		}

		// Drops the last character, the trailing ';', before counting fields. The untrimmed string
		// is passed on, because each parser strips or splits it itself.
		string[] serverInfoStringRemovedLastComma = serverInfoString.Substring(0, serverInfoString.Length - 1).Split(';');
		
		if (serverInfoStringRemovedLastComma.Length < 16)
		{
			GameServerInfoBackCompat(serverInfoString);
			return;
		}

		BuildInfoFromString(serverInfoString);
	}
	
	public bool IsValid
	{
		get
		{
			return !invalid;
		}
	}
	
	public string[] GetInfoKeys()
	{
		string[] keys = new string[info.Count];
		info.Keys.CopyTo(keys, 0);
		return keys;
	}
	
	public Dictionary<string, string> GetDisplayValues()
	{
		Dictionary <string, string> values = new Dictionary<string, string>();
		
		foreach (string key in info.Keys)
		{
			values.Add(key, info[key].ToString()); 
		}
		
		return values;
	}

	public void BuildInfoFromString(string serverInfoString)
	{
		if (serverInfoString.Length == 0)
		{
			invalid = true;
			return;
		}

		// Values never contain ':' when written by ToString, because SetValue stores ':' as '^',
		// so splitting each segment on ':' gives exactly a key and a value.
		string[] infoValues = serverInfoString.Substring(0, serverInfoString.Length - 1).Split(';');

		foreach (string value in infoValues)
		{
			if (value.Length < 2)
			{
				continue;
			}

			string [] keyValue = value.Split(':');
			string key = keyValue[0];
			string val = string.Empty;

			if (keyValue.Length > 1)
			{
				val = keyValue[1];
			}
			else
			{
				continue;
			}

			List<string> enumStrings = new List<string>();
			enumStrings.AddRange(Enum.GetNames(typeof(GameInfoString)));

			List<string> enumInts = new List<string>();
			enumInts.AddRange(Enum.GetNames(typeof(GameInfoInt)));

			List<string> enumBools = new List<string>();
			enumBools.AddRange(Enum.GetNames(typeof(GameInfoBool)));

			// The key's name decides how the value is parsed. String names are checked first, then
			// int names, then bool names.
			if (enumStrings.Contains(key))
			{
				if (info.ContainsKey(key))
				{
					info[key] = val;
					continue;
				}
				else
				{
					info.Add(key, val);
				}
			}
			else if (enumInts.Contains(key))
			{
				if (info.ContainsKey(key))
				{
					// Convert.ToInt32 throws on a non-numeric value, and that exception leaves the
					// constructor.
					info[key] = Convert.ToInt32(val);
					continue;
				}
				else
				{
					info.Add(key, Convert.ToInt32(val));
				}
			}
			else if (enumBools.Contains(key))
			{
				if (info.ContainsKey(key))
				{
					// Only a case-insensitive "true" gives true; any other text is stored as
					// false.
					info[key] = (val.ToLower() == "true");
					continue;
				}
				else
				{
					info.Add(key, (val.ToLower() == "true"));
				}
			}
			else
			{
				// Unknown keys are logged and ignored, so the remaining segments still load.
				Log.Out("Key not found: " + key);
				continue;
			}
		}
	}

	public void GameServerInfoBackCompat(string serverInfoString)
	{
		// The older format is positional: fields are separated by ':', and ':' inside a field is
		// written as '^'.
		string[] serverInfoStringRemovedLastComma = serverInfoString != null ? serverInfoString.Split(':') : new string[0];
		int offset = 0;

		if (serverInfoStringRemovedLastComma.Length < 15)
		{
			invalid = true;
			return;
		}

		// With exactly 18 fields, every value sits one position later than with 15 to 17 fields.
		if (serverInfoStringRemovedLastComma.Length == 14 || serverInfoStringRemovedLastComma.Length == 18 )
		{
			offset = 1;
		}

		SetValue(GameInfoString.GameType, serverInfoStringRemovedLastComma[offset]);
		SetValue(GameInfoString.GameName, serverInfoStringRemovedLastComma[offset + 1].Replace("^", ":"));
		SetValue(GameInfoString.GameHost, serverInfoStringRemovedLastComma[offset + 2].Replace("^", ":"));
		// Extra fields after the host are skipped. With 20 fields the offset becomes 0+20-18+1=3,
		// so LevelName is read from index 6 and SteamID from index 19, the last field.
		if (serverInfoStringRemovedLastComma.Length > 18) {
			offset += serverInfoStringRemovedLastComma.Length - 18 + 1;
		}
		SetValue(GameInfoString.LevelName, serverInfoStringRemovedLastComma[offset + 3]);
		SetValue(GameInfoString.GameMode, serverInfoStringRemovedLastComma[offset + 4]);
		SetValue(GameInfoString.Version, serverInfoStringRemovedLastComma[offset + 5]);
		SetValue(GameInfoString.IP, serverInfoStringRemovedLastComma[offset + 6]);

		int port = 0;
		// A field that fails to parse marks the object invalid and stops, so values set before it
		// stay and later ones are never set.
		if (!int.TryParse(serverInfoStringRemovedLastComma[offset + 7], out port))
		{
			invalid = true;
			return;
		}
		SetValue(GameInfoInt.Port, port);
		
		int currentPlayers = 0;
		if (!int.TryParse(serverInfoStringRemovedLastComma[offset + 11], out currentPlayers))
		{
			invalid = true;
			return;
		}
		SetValue(GameInfoInt.CurrentPlayers, currentPlayers);
		
		int maxPlayers = 0;
		if (!int.TryParse(serverInfoStringRemovedLastComma[offset + 12], out maxPlayers))
		{
			invalid = true;
			return;
		}

        // A maximum of -1 also marks the server invalid.
        if (maxPlayers == -1)
        {
            invalid = true;
            return;
        }

		SetValue(GameInfoInt.MaxPlayers, maxPlayers);
		SetValue(GameInfoString.CountryCode, serverInfoStringRemovedLastComma[offset + 8]);
		SetValue(GameInfoBool.IsDedicated, serverInfoStringRemovedLastComma[offset + 9].ToLower() == "true");
		SetValue(GameInfoBool.IsPasswordProtected, serverInfoStringRemovedLastComma[offset + 10].ToLower() == "true");
		SetValue(GameInfoBool.IsFavorite, serverInfoStringRemovedLastComma[offset + 13].ToLower() == "true");

		// GUID, UseNAT and SteamID are read only when there are 17 or more fields.
		if (serverInfoStringRemovedLastComma.Length > 16)
		{
			SetValue(GameInfoString.GUID, serverInfoStringRemovedLastComma[offset + 14]);
			SetValue(GameInfoBool.UseNAT, serverInfoStringRemovedLastComma[offset + 15].ToLower() == "true");
			SetValue(GameInfoString.SteamID, serverInfoStringRemovedLastComma[offset + 16]);
		}
	}

	public void SetValue(GameInfoString key, string value)
	{
		if (info.ContainsKey(key.ToString()))
		{
				// ':' and ';' are replaced so the text cannot break the "key:value;" form that
				// ToString writes.
				info[key.ToString()] = value.Replace(':', '^').Replace(';', '*');
		}
		else
		{
				info.Add(key.ToString(), value.Replace(':', '^').Replace(';', '*'));
		}
	}
	
	public string GetValue(GameInfoString key)
	{
		if (info.ContainsKey(key.ToString()))
		{
			// Only '^' is turned back into ':'. Stored text holds no ';', so any '*' is returned
			// as stored.
			return ((string)info[key.ToString()]).Replace('^', ':').Replace(';', '*');
		}
		return string.Empty;
	}

	public void SetValue(GameInfoInt key, int value)
	{
		if (info.ContainsKey(key.ToString()))
		{
			info[key.ToString()] = value;
		}
		else
		{
			info.Add(key.ToString(), value);
		}
	}

	public int GetValue(GameInfoInt key)
	{
		if (info.ContainsKey(key.ToString()))
        {
            return (int)info[key.ToString()];
        }
        // A missing int reads as -1, a missing bool as false and a missing string as empty.
        return -1;
	}

	public void SetValue(GameInfoBool key, bool value)
	{
		if (info.ContainsKey(key.ToString()))
		{
			info[key.ToString()] = value;
		}
		else
		{
			info.Add(key.ToString(), value);
		}
    }

	public bool GetValue(GameInfoBool key)
	{
		if (info.ContainsKey(key.ToString()))
        {
            return (bool)info[key.ToString()];
        }
        return false;
	}
	
	/// <summary>
	/// Entries come out in the Hashtable's enumeration order, each followed by ';'. An empty table
	/// gives an empty string, which the constructor marks invalid.
	/// </summary>
	public override string ToString()
	{
		string serverInfoString = string.Empty;

		if (info != null)
		{
			foreach (object key in info.Keys)
			{
				serverInfoString = string.Format("{0}{1}:{2};", serverInfoString, key.ToString(), info[key].ToString());
			}
		}
		
		return serverInfoString;
	}
	
	public bool IsPasswordCached()
	{
		return GetPassword().Length > 0;
	}
	
	public void SavePassword(string password)
	{
		SetCacheList(password);
	}
	
	public string GetPassword()
	{
		Dictionary <int, string> cacheList = GetCacheList();
		int key = GetHashCode();
		
		if(cacheList.ContainsKey( key ))
			return cacheList[key];
		
		return string.Empty;
	}
	
	/// <summary>
	/// Any exception while reading or parsing the preference, such as a non-numeric key or an entry
	/// without ':', resets the whole cache to empty.
	/// </summary>
	protected Dictionary<int, string> GetCacheList()
	{
		try 
		{
			return StringToDict(GamePrefs.GetString(EnumGamePrefs.ServerPasswordCache));
		} 
		catch (Exception) 
		{
			Log.Out("no setting in registry!");
			GamePrefs.Set(EnumGamePrefs.ServerPasswordCache, string.Empty);
			return new Dictionary<int, string>();
		}
	}
	
	protected void SetCacheList(string password)
	{
		Dictionary <int, string> cacheList = GetCacheList();
		int key = GetHashCode();
		
		if( cacheList.ContainsKey( key ) )
		{
			cacheList[key] = password;
		}
		else
		{
			cacheList.Add(key, password);
		}
		
		// Each save reads the whole cache, changes one entry and writes all of it back.
		GamePrefs.Set(EnumGamePrefs.ServerPasswordCache, DictToString(cacheList));
	}
	
	protected string DictToString(Dictionary<int, string> dictionary)
	{
		bool forceFirst = true;
		string returnString = string.Empty;
		
		foreach (int key in dictionary.Keys)
		{
			if( !forceFirst )
			{
				returnString += ";";
			}
			else
			{
				forceFirst = false;
			}
			
			returnString += key.ToString();
			returnString += ":";
			// The password is URI-escaped so that ';' or ':' in it cannot split entries; for
			// example "a;b" is stored as "a%3Bb".
			returnString += Uri.EscapeDataString(dictionary[key]);
		}
		
		return returnString;
	}
	
	protected Dictionary<int, string> StringToDict(string input)
	{
		if(input.Length == 0)
			return new Dictionary<int, string>();
		
		Dictionary<int, string> returnDict = new Dictionary<int, string>();
		string[] contents = input.Split(';');
		
		foreach( string kvp in contents )
		{
			int key = Convert.ToInt32( kvp.Split(':')[0] );
			string value = Uri.UnescapeDataString(kvp.Split(':')[1]);
			
			// When a hash appears twice, the first entry is kept.
			if(!returnDict.ContainsKey(key))
				returnDict.Add(key, value);
		}
		
		return returnDict;
	}
	
	public override int GetHashCode()
	{
		return string.Format("{0}{1}{2}{3}", GetValue(GameInfoString.IP), GetValue(GameInfoInt.Port), GetValue(GameInfoString.GUID), GetValue(GameInfoString.SteamID)).GetHashCode();
	}
}
