/*
 * Keeps one value for each EnumGamePrefs in arrays indexed by the enum's number. The values are
 * seeded from the prefInfo table and then overlaid with any value PlayerPrefs holds under the
 * pref's name. Instance builds the single object on first use, so every static getter and setter
 * shares one set of values. Setters store a value and then tell each registered listener; Save()
 * writes back to PlayerPrefs only the prefs flagged persistent, while Save(file, prefs) and
 * Load(file) move a chosen set through an SDF file. The default's type decides how a value is
 * parsed, loaded and saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SDF;
using UnityEngine;

/// <summary>
/// The game's preferences: one value per EnumGamePrefs, typed as its default. Save() writes the
/// persistent ones to PlayerPrefs under their enum name; making the instance reads them back.
/// </summary>
public class GamePrefs
{
	/// <summary>
	/// Each row: the pref, its default (whose type is the pref's type), and whether it is kept across starts.
	/// </summary>
	private static readonly object[,] prefInfo = new object[,] {
		{ EnumGamePrefs.AdminFileName, "serveradmin.xml", false },
		{ EnumGamePrefs.AirDropFrequency, 24, false },
		{ EnumGamePrefs.AutopilotMode, 0, false },
		{ EnumGamePrefs.BlockDurabilityModifier, 100, false },
		{ EnumGamePrefs.BuildCreate, false, false },
		{ EnumGamePrefs.ConnectToServerIP, "127.0.0.1", true },
		{ EnumGamePrefs.ConnectToServerPort, 23465, true },
		{ EnumGamePrefs.ControlPanelEnabled, false, false },
		{ EnumGamePrefs.ControlPanelPassword, string.Empty, false },
		{ EnumGamePrefs.ControlPanelPort, 8080, false },
		{ EnumGamePrefs.CraftTimer, 1, false },
		{ EnumGamePrefs.CreateLevelDim, "10", false },
		{ EnumGamePrefs.CreateLevelName, "NewWorld", false },
		{ EnumGamePrefs.DayCount, 0, false },
		{ EnumGamePrefs.DayNightLength, 40, false },
		{ EnumGamePrefs.DebugMenuEnabled, false, false },
		{ EnumGamePrefs.DebugStopEnemiesMoving, false, false },
		{ EnumGamePrefs.DedicatedServer, false, false },
		{ EnumGamePrefs.DisableNAT, false, false },
		{ EnumGamePrefs.DropOnDeath, 0, false },
		{ EnumGamePrefs.DropOnQuit, 0, false },
		{ EnumGamePrefs.EnemyDifficulty, 0, false },
		{ EnumGamePrefs.EnemySenseMemory, 60, false },
		{ EnumGamePrefs.EnemySpawnMode, 3, false },
		{ EnumGamePrefs.EnemySpawning, true, false },
		{ EnumGamePrefs.FavoriteServersList, string.Empty, true },
		{ EnumGamePrefs.FragLimit, 0, false },
		{ EnumGamePrefs.FriendlyFire, false, false },
		{ EnumGamePrefs.GameDifficulty, 2, false },
		{ EnumGamePrefs.GameMode, "GameModeSurvivalMP", false },
		{ EnumGamePrefs.GameName, "MyGame", true },
		{ EnumGamePrefs.GameWorld, "MyWorld", true },
		{ EnumGamePrefs.LandClaimDeadZone, 30, false },
		{ EnumGamePrefs.LandClaimDecayMode, 0, false },
		{ EnumGamePrefs.LandClaimExpiryTime, 3, false },
		{ EnumGamePrefs.LandClaimOfflineDurabilityModifier, 4, false },
		{ EnumGamePrefs.LandClaimOnlineDurabilityModifier, 4, false },
		{ EnumGamePrefs.LandClaimSize, 7, false },
		{ EnumGamePrefs.LootAbundance, 100, false },
		{ EnumGamePrefs.LootRespawnDays, 7, false },
		{ EnumGamePrefs.LootTimer, 1, false },
		{ EnumGamePrefs.MatchLength, 0, false },
		{ EnumGamePrefs.MaxSpawnedZombies, 60, false },
		{ EnumGamePrefs.NightPercentage, 35, false },
		{ EnumGamePrefs.OptionsAA, 0, true },
		{ EnumGamePrefs.OptionsAmbientVolumeLevel, 1f, true },
		{ EnumGamePrefs.OptionsDeferredLighting, true, true },
		{ EnumGamePrefs.OptionsFieldOfView, 65, true },
		{ EnumGamePrefs.OptionsImageEffects, true, true },
		{ EnumGamePrefs.OptionsInvertMouse, false, true },
		{ EnumGamePrefs.OptionsLODDistance, 0.5f, true },
		{ EnumGamePrefs.OptionsMicVolumeLevel, 0.75f, true },
		{ EnumGamePrefs.OptionsMouseSensitivity, 5, true },
		{ EnumGamePrefs.OptionsMusicVolumeLevel, 0.5f, true },
		{ EnumGamePrefs.OptionsOverallAudioVolumeLevel, 1f, true },
		{ EnumGamePrefs.OptionsPlayerModel, "playerMale", true },
		{ EnumGamePrefs.OptionsPlayerModelTexture, "Player/Male/player_male", true },
		{ EnumGamePrefs.OptionsReflectiveWater, true, true },
		{ EnumGamePrefs.OptionsShadowDistance, 1, true },
		{ EnumGamePrefs.OptionsViewDistance, 8, true },
		{ EnumGamePrefs.OptionsVoiceChatEnabled, true, true },
		{ EnumGamePrefs.OptionsVoiceVolumeLevel, 0.75f, true },
		{ EnumGamePrefs.PlayerAutologin, false, true },
		{ EnumGamePrefs.PlayerDamageGiven, 2, false },
		{ EnumGamePrefs.PlayerDamageRecieved, 2, false },
		{ EnumGamePrefs.PlayerId, string.Empty, false },
		{ EnumGamePrefs.PlayerName, "Player", true },
		{ EnumGamePrefs.PlayerPassword, string.Empty, true },
		{ EnumGamePrefs.PlayerToken, string.Empty, true },
		{ EnumGamePrefs.RebuildMap, false, false },
		{ EnumGamePrefs.SaveGameFolder, Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VoxelGame", "Saves"), false },
		{ EnumGamePrefs.ServerIP, string.Empty, false },
		{ EnumGamePrefs.ServerIsPublic, false, false },
		{ EnumGamePrefs.ServerMaxPlayerCount, 8, false },
		{ EnumGamePrefs.ServerName, "My Game Host", false },
		{ EnumGamePrefs.ServerPassword, string.Empty, false },
		{ EnumGamePrefs.ServerPasswordCache, string.Empty, true },
		{ EnumGamePrefs.ServerPort, 23465, false },
		{ EnumGamePrefs.ShowFriendPlayerOnMap, true, false },
		{ EnumGamePrefs.TelnetEnabled, false, false },
		{ EnumGamePrefs.TelnetPassword, string.Empty, false },
		{ EnumGamePrefs.TelnetPort, 8081, false },
		{ EnumGamePrefs.VACEnabled, true, false },
		{ EnumGamePrefs.ZombiePlayers, false, false },
		{ EnumGamePrefs.ZombiesRun, 0, false }
	};

	/// <summary>
	/// Built by the first read of Instance and kept from then on.
	/// </summary>
	private static GamePrefs instance;

	/// <summary>
	/// Current values by enum number; each holds an int, float, bool or string, and the typed
	/// getters unbox it as that exact type.
	/// </summary>
	private object[] propertyValues;

	/// <summary>
	/// Defaults from prefInfo; nothing here changes them after construction, and their types steer
	/// parsing, loading and saving.
	/// </summary>
	private object[] defaultValues;

	/// <summary>
	/// Whether Save() writes the pref; it starts from prefInfo's third column, and SetPersistent
	/// can change it.
	/// </summary>
	private bool[] persistent;

	/// <summary>
	/// Told of every change made through SetObject, in the order they were added.
	/// </summary>
	private List<IGamePrefsChangedListener> listeners = new List<IGamePrefsChangedListener>();

	public static GamePrefs Instance
	{
		get
		{
			if (GamePrefs.instance == null)
			{
				GamePrefs.instance = new GamePrefs();
			}
			return GamePrefs.instance;
		}
	}

	private GamePrefs()
	{
		// The arrays have one slot per table row but are filled by enum number, so each pref must
		// appear once and have a number below the row count; a pref left out of the table keeps a
		// null slot.
		int count = GamePrefs.prefInfo.GetLength(0);
		this.propertyValues = new object[count];
		this.defaultValues = new object[count];
		this.persistent = new bool[count];
		for (int i = 0; i < count; i++)
		{
			int idx = (int)(EnumGamePrefs)GamePrefs.prefInfo[i, 0];
			// The current value and the default start as the same boxed value; a later Set
			// replaces only the current slot.
			this.propertyValues[idx] = GamePrefs.prefInfo[i, 1];
			this.defaultValues[idx] = GamePrefs.prefInfo[i, 1];
			this.persistent[idx] = (bool)GamePrefs.prefInfo[i, 2];
		}
		// Stored values replace defaults: a stored OptionsViewDistance of 12 takes the place of 8.
		this.LoadPersistent();
	}

	public static string GetString(EnumGamePrefs _eProperty)
	{
		return (string)GamePrefs.Instance.propertyValues[(int)_eProperty];
	}

	public static int GetInt(EnumGamePrefs _eProperty)
	{
		return (int)GamePrefs.Instance.propertyValues[(int)_eProperty];
	}

	public static float GetFloat(EnumGamePrefs _eProperty)
	{
		// Unboxing needs the exact type, so GetFloat on an int pref such as OptionsFieldOfView
		// throws InvalidCastException.
		return (float)GamePrefs.Instance.propertyValues[(int)_eProperty];
	}

	public static bool GetBool(EnumGamePrefs _eProperty)
	{
		return (bool)GamePrefs.Instance.propertyValues[(int)_eProperty];
	}

	public static object GetObject(EnumGamePrefs _eProperty)
	{
		// The boxed value, whatever its type; GameStartupHelper logs it after a command-line set.
		return GamePrefs.Instance.propertyValues[(int)_eProperty];
	}

	public static object GetDefault(EnumGamePrefs _eProperty)
	{
		// The table's default, unaffected by Set or Load; it is used to pick how text is
		// converted.
		return GamePrefs.Instance.defaultValues[(int)_eProperty];
	}

	public static void Set(EnumGamePrefs _eProperty, string value)
	{
		// Text for a number pref (a field that NGuiEdtGamePref binds) is kept as the number it reads as.
		int num;
		// Only prefs whose default is an int convert the text: "12" stores 12, while "12a" returns
		// without changing the value or telling listeners. Every other pref keeps the text as
		// given.
		if (GamePrefs.GetDefault(_eProperty) is int)
		{
			if (int.TryParse(value, out num))
			{
				GamePrefs.Instance.SetObject(_eProperty, num);
			}
			return;
		}
		GamePrefs.Instance.SetObject(_eProperty, value);
	}

	public static void Set(EnumGamePrefs _eProperty, int value)
	{
		// The typed setters store the value as given, without comparing it to the default's type.
		GamePrefs.Instance.SetObject(_eProperty, value);
	}

	public static void Set(EnumGamePrefs _eProperty, float value)
	{
		GamePrefs.Instance.SetObject(_eProperty, value);
	}

	public static void Set(EnumGamePrefs _eProperty, bool value)
	{
		GamePrefs.Instance.SetObject(_eProperty, value);
	}

	public static void SetPersistent(EnumGamePrefs _eProperty, bool _bPersistent)
	{
		// Takes effect at the next Save(); LoadPersistent reads saved keys whatever this flag
		// says.
		GamePrefs.Instance.persistent[(int)_eProperty] = _bPersistent;
	}

	public static void AddChangeListener(IGamePrefsChangedListener _listener)
	{
		// A listener added twice is told twice; Remove takes out one entry per call.
		GamePrefs.Instance.listeners.Add(_listener);
	}

	public static void RemoveChangeListener(IGamePrefsChangedListener _listener)
	{
		GamePrefs.Instance.listeners.Remove(_listener);
	}

	/// <summary>
	/// Stores the value as given and tells every listener which pref changed.
	/// </summary>
	private void SetObject(EnumGamePrefs _eProperty, object _value)
	{
		// The value is stored before the loop, so a listener that reads the pref gets the new one;
		// listeners are told even when the value is unchanged.
		this.propertyValues[(int)_eProperty] = _value;
		for (int i = 0; i < this.listeners.Count; i++)
		{
			this.listeners[i].OnGamePrefChanged(_eProperty);
		}
	}

	/// <summary>
	/// Reads every pref that a Save() stored, including those made persistent by SetPersistent.
	/// </summary>
	private void LoadPersistent()
	{
		for (int i = 0; i < this.propertyValues.Length; i++)
		{
			// Keys are the enum names, such as "OptionsViewDistance", the same ones Save() writes.
			string key = ((EnumGamePrefs)i).ToString();
			if (!PlayerPrefs.HasKey(key))
			{
				// An absent key leaves the default in place.
				continue;
			}
			object def = this.defaultValues[i];
			if (def is int)
			{
				this.propertyValues[i] = PlayerPrefs.GetInt(key);
			}
			else if (def is float)
			{
				this.propertyValues[i] = PlayerPrefs.GetFloat(key);
			}
			else if (def is bool)
			{
				// Bools are stored as ints; any non-zero number reads as true.
				this.propertyValues[i] = PlayerPrefs.GetInt(key) != 0;
			}
			else
			{
				this.propertyValues[i] = PlayerPrefs.GetString(key);
			}
		}
	}

	/// <summary>
	/// Writes the persistent prefs to PlayerPrefs and saves them.
	/// </summary>
	public void Save()
	{
		for (int i = 0; i < this.propertyValues.Length; i++)
		{
			// Prefs not flagged persistent are left out, so keys saved earlier for them stay in
			// PlayerPrefs as they were.
			if (!this.persistent[i])
			{
				continue;
			}
			string key = ((EnumGamePrefs)i).ToString();
			object value = this.propertyValues[i];
			object def = this.defaultValues[i];
			// The default's type, not the current value's, picks the PlayerPrefs call, and the
			// value is cast to that type.
			if (def is int)
			{
				PlayerPrefs.SetInt(key, (int)value);
			}
			else if (def is float)
			{
				PlayerPrefs.SetFloat(key, (float)value);
			}
			else if (def is bool)
			{
				// true is written as 1 and false as 0, matching LoadPersistent.
				PlayerPrefs.SetInt(key, ((bool)value) ? 1 : 0);
			}
			else
			{
				PlayerPrefs.SetString(key, (string)value);
			}
		}
		// Commits the values to storage in one step after the loop.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Writes the given prefs to an SDF file, one tag a pref, named after it and typed as it.
	/// </summary>
	public void Save(string _fileName, List<EnumGamePrefs> _prefs)
	{
		// Makes the file's folder first; CreateDirectory does nothing if it already exists.
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_fileName)));
		// Keyed by name, so a pref listed twice yields one tag.
		Dictionary<string, SdfTag> tags = new Dictionary<string, SdfTag>();
		for (int i = 0; i < _prefs.Count; i++)
		{
			string name = _prefs[i].ToString();
			object value = this.propertyValues[(int)_prefs[i]];
			// Here the current value's type picks the tag, unlike Save(), which goes by the
			// default.
			if (value is int)
			{
				tags[name] = new SdfInt(name, (int)value);
			}
			else if (value is float)
			{
				tags[name] = new SdfFloat(name, (float)value);
			}
			else if (value is bool)
			{
				tags[name] = new SdfBool(name, (bool)value);
			}
			else
			{
				// A null string is written as empty.
				tags[name] = new SdfString(name, (string)value ?? string.Empty);
			}
		}
		// File.Create overwrites an existing file.
		using (FileStream fs = File.Create(_fileName))
		{
			SdfWriter.Write(fs, tags);
		}
	}

	/// <summary>
	/// Sets every pref that a file written by Save(_fileName, _prefs) holds; a missing file changes nothing.
	/// </summary>
	public void Load(string _fileName)
	{
		if (!File.Exists(_fileName))
		{
			Log.Out("Game options file " + _fileName + " not found, keeping current options");
			return;
		}
		Dictionary<string, SdfTag> tags;
		using (FileStream fs = File.OpenRead(_fileName))
		{
			tags = SdfReader.Read(fs);
		}
		foreach (SdfTag tag in tags.Values)
		{
			EnumGamePrefs pref;
			// Names are matched with case, and tags naming no pref are skipped.
			if (Enum.TryParse<EnumGamePrefs>(tag.Name, out pref))
			{
				// The tag's value is stored as read, and each tag tells the listeners once.
				this.SetObject(pref, tag.Value);
			}
		}
	}
}
