/*
 * Keeps the game's shared stats in one array indexed by EnumGameStats, filled from the statInfo
 * defaults when Instance is first used. The static getters and setters all act on that single
 * object. Write sends every value in array order, each in its current type. Read fills the array
 * back in that order, choosing each read by the type the slot already holds, so both ends must
 * hold the same type in each slot for the bytes to line up.
 */
using System.IO;

/// <summary>
/// The game's stats: one value per EnumGameStats, typed as its default. The server sets them and
/// sends them all in one package; clients read them back.
/// </summary>
public class GameStats
{
	/// <summary>
	/// Each row: the stat and its default, whose type is the stat's type.
	/// </summary>
	private static readonly object[,] statInfo = new object[,] {
		{ EnumGameStats.AirDropFrequency, 0 },
		{ EnumGameStats.BlockDurabilityModifier, 1f },
		{ EnumGameStats.CurrentRoundIx, 0 },
		{ EnumGameStats.DayLimitActive, false },
		{ EnumGameStats.DayLimitThisRound, 0 },
		{ EnumGameStats.EnemyCount, 0 },
		{ EnumGameStats.EnemyDifficulty, 0 },
		{ EnumGameStats.EnemySenseMemory, 60 },
		{ EnumGameStats.FragLimitActive, false },
		{ EnumGameStats.FragLimitThisRound, 0 },
		{ EnumGameStats.GameModeId, 0 },
		{ EnumGameStats.GameState, (int)EnumGameState.Loading },
		{ EnumGameStats.IsFlyingEnabled, false },
		{ EnumGameStats.IsResetMapOnRestart, false },
		{ EnumGameStats.IsSpawnEnemies, true },
		{ EnumGameStats.IsTeleportEnabled, false },
		{ EnumGameStats.IsVersionCheckDone, false },
		{ EnumGameStats.LoadScene, string.Empty },
		{ EnumGameStats.LootTimer, 1 },
		{ EnumGameStats.PlayerDamageGiven, 2 },
		{ EnumGameStats.ShowWindow, string.Empty },
		{ EnumGameStats.ShowZombieCounter, false },
		{ EnumGameStats.TimeLimitActive, false },
		{ EnumGameStats.TimeLimitThisRound, 0 },
		{ EnumGameStats.TimeOfDayIncPerSec, 0 },
		{ EnumGameStats.ZombieHordeMeter, false }
	};

	private static GameStats instance;

	/// <summary>
	/// Values by enum number, each an int, float, bool or string as its default was.
	/// </summary>
	private object[] values;

	public static GameStats Instance
	{
		get
		{
			if (GameStats.instance == null)
			{
				GameStats.instance = new GameStats();
			}
			return GameStats.instance;
		}
	}

	private GameStats()
	{
		// Filled by enum number, so each stat must appear once in the table and have a number
		// below its row count.
		this.values = new object[GameStats.statInfo.GetLength(0)];
		for (int i = 0; i < this.values.Length; i++)
		{
			this.values[(int)(EnumGameStats)GameStats.statInfo[i, 0]] = GameStats.statInfo[i, 1];
		}
	}

	public static int GetInt(EnumGameStats _eProperty)
	{
		return (int)GameStats.Instance.values[(int)_eProperty];
	}

	public static float GetFloat(EnumGameStats _eProperty)
	{
		return (float)GameStats.Instance.values[(int)_eProperty];
	}

	public static bool GetBool(EnumGameStats _eProperty)
	{
		return (bool)GameStats.Instance.values[(int)_eProperty];
	}

	public static string GetString(EnumGameStats _eProperty)
	{
		return (string)GameStats.Instance.values[(int)_eProperty];
	}

	/// <summary>
	/// A number past the last stat has no value.
	/// </summary>
	public static object GetObject(EnumGameStats _eProperty)
	{
		object[] values = GameStats.Instance.values;
		// A number cast to EnumGameStats that lies past the table returns null here instead of
		// throwing.
		return (int)_eProperty < values.Length ? values[(int)_eProperty] : null;
	}

	/// <summary>
	/// The setters do not check the default's type; storing a float in an int stat makes GetInt
	/// throw and changes what Write sends.
	/// </summary>
	public static void Set(EnumGameStats _eProperty, int _value)
	{
		GameStats.Instance.values[(int)_eProperty] = _value;
	}

	public static void Set(EnumGameStats _eProperty, float _value)
	{
		GameStats.Instance.values[(int)_eProperty] = _value;
	}

	public static void Set(EnumGameStats _eProperty, bool _value)
	{
		GameStats.Instance.values[(int)_eProperty] = _value;
	}

	public static void Set(EnumGameStats _eProperty, string _value)
	{
		GameStats.Instance.values[(int)_eProperty] = _value;
	}

	/// <summary>
	/// Every stat in enum order, each in its type.
	/// </summary>
	public void Write(BinaryWriter _writer)
	{
		for (int i = 0; i < this.values.Length; i++)
		{
			object value = this.values[i];
			// BinaryWriter writes an int or float as four bytes, a bool as one, and a string with
			// its length before it.
			if (value is int)
			{
				_writer.Write((int)value);
			}
			else if (value is float)
			{
				_writer.Write((float)value);
			}
			else if (value is bool)
			{
				_writer.Write((bool)value);
			}
			else
			{
				// String stats start as empty strings; BinaryWriter.Write cannot take a null one.
				_writer.Write((string)value);
			}
		}
	}

	public void Read(BinaryReader _reader)
	{
		for (int i = 0; i < this.values.Length; i++)
		{
			// The slot's current type picks the read, so a float slot here must match a float
			// written by the sender.
			object value = this.values[i];
			if (value is int)
			{
				this.values[i] = _reader.ReadInt32();
			}
			else if (value is float)
			{
				this.values[i] = _reader.ReadSingle();
			}
			else if (value is bool)
			{
				this.values[i] = _reader.ReadBoolean();
			}
			else
			{
				this.values[i] = _reader.ReadString();
			}
		}
	}
}
