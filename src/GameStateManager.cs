/*
 * Runs the round-based game mode. StartGame creates the mode from a type name stored in game
 * prefs. OnUpdateTick, called repeatedly, ends rounds on time, day or frag limits, counts living
 * enemies and sends changed stats to clients. Round logic runs only on the server, but every
 * instance handles a pending scene load. statsChanged batches changes so that at most one stats
 * package goes out per tick.
 */
using System;
using UnityEngine;

public class GameStateManager
{
	public GameStateManager(GameManager _gameManager)
	{
		this.isGameStarted = false;
		this.gameManager = _gameManager;
	}

	public void StartGame(bool _bServer)
	{
		this.isServer = _bServer;
		this.isGameStarted = true;
		string @string = GamePrefs.GetString(EnumGamePrefs.GameMode);
		// The pref holds a type name; if it does not resolve to a type, the default pref value is
		// tried instead.
		Type type = Type.GetType(@string);
		if (type == null)
		{
			@string = (string)GamePrefs.GetDefault(EnumGamePrefs.GameMode);
			type = Type.GetType(@string);
		}
		this.gameMode = (GameMode)Activator.CreateInstance(type);
		GameStats.Set(EnumGameStats.GameModeId, this.gameMode.GetID());
		// Only the server starts round 0 and sets lastTickTime for the countdown.
		if (this.isServer)
		{
			GameStats.Set(EnumGameStats.CurrentRoundIx, 0);
			this.lastTickTime = Time.time;
			this.gameMode.Init();
			this.gameMode.StartRound(GameStats.GetInt(EnumGameStats.CurrentRoundIx));
			this.statsChanged = true;
		}
	}

	public bool IsGameStarted()
	{
		return this.isGameStarted;
	}

	public void EndGame()
	{
		GameStats.Set(EnumGameStats.GameState, 2);
		this.statsChanged = true;
		this.isGameStarted = false;
	}

	private int StartNewRound()
	{
		int @int = GameStats.GetInt(EnumGameStats.CurrentRoundIx);
		// Ends the current round, then advances the index and wraps it, so with 3 rounds index 2
		// becomes 0. The caller starts the round that is returned.
		this.gameMode.EndRound(@int);
		@int++;
		if (@int >= this.gameMode.GetRoundCount())
		{
			@int = 0;
		}
		GameStats.Set(EnumGameStats.CurrentRoundIx, @int);
		this.statsChanged = true;
		this.lastTickTime = Time.time;
		return @int;
	}

	public bool OnUpdateTick()
	{
		if (this.isServer)
		{
			if (GameStats.GetBool(EnumGameStats.TimeLimitActive))
			{
				int num = GameStats.GetInt(EnumGameStats.TimeLimitThisRound);
				// A negative limit skips the countdown. The count drops in whole seconds while
				// lastTickTime jumps to now, so after 2.7 s elapsed only 2 s are subtracted. A new
				// round starts once the remaining time goes below zero.
				if (num >= 0 && Time.time - this.lastTickTime >= 1f)
				{
					int num2 = (int)(Time.time - this.lastTickTime);
					this.lastTickTime = Time.time;
					num -= num2;
					GameStats.Set(EnumGameStats.TimeLimitThisRound, num);
					if (num < 0)
					{
						num = 0;
						this.gameMode.StartRound(this.StartNewRound());
					}
					this.statsChanged = true;
				}
			}
			if (GameStats.GetBool(EnumGameStats.DayLimitActive))
			{
				int num3 = StaticDirectories.GetWorldDay(this.gameManager.World.gameTime);
				// A new round starts once the world day passes the round's day limit.
				if (num3 > GameStats.GetInt(EnumGameStats.DayLimitThisRound))
				{
					this.gameMode.StartRound(this.StartNewRound());
				}
			}
			if (GameStats.GetBool(EnumGameStats.FragLimitActive))
			{
				// Frags are checked every 41st tick, and the first player at or above the limit
				// triggers a single new round.
				if (++this.fragCheckCounter > 40)
				{
					this.fragCheckCounter = 0;
					int num4 = GameStats.GetInt(EnumGameStats.FragLimitThisRound);
					for (int i = 0; i < this.gameManager.World.playerEntities.list.Count; i++)
					{
						if (this.gameManager.World.playerEntities.list[i].KilledPlayers >= num4)
						{
							this.gameMode.StartRound(this.StartNewRound());
							break;
						}
					}
				}
			}
			// On every game time that is a multiple of 10, living enemy entities are recounted by
			// walking the entity list backwards.
			if (this.gameManager.World.gameTime % 10UL == 0UL)
			{
				int num5 = 0;
				for (int j = this.gameManager.World.Entities.Count - 1; j >= 0; j--)
				{
					if (EntityClass.list[this.gameManager.World.Entities[j].entityClass].bIsEnemyEntity && !this.gameManager.World.Entities[j].IsDead())
					{
						num5++;
					}
				}
				GameStats.Set(EnumGameStats.EnemyCount, num5);
				this.statsChanged = true;
			}
			if (this.statsChanged)
			{
				SingletonMonoBehaviour<ConnectionManager>.Instance.SendToAllConnectedClients(1, new NetPackage_GameStats(GameStats.Instance));
				this.statsChanged = false;
			}
		}
		string string2;
		// A non-empty LoadScene stat is cleared first so that it fires only once. The world is
		// then saved and cleaned up with game time reset to 0, region and player files are deleted
		// if the reset flag is set, and false is returned once the load begins.
		if ((string2 = GameStats.GetString(EnumGameStats.LoadScene)).Length > 0)
		{
			GameStats.Set(EnumGameStats.LoadScene, string.Empty);
			if (this.isServer)
			{
				this.StartNewRound();
			}
			this.gameManager.World.gameTime = 0UL;
			this.gameManager.SaveAndCleanupWorld();
			if (GameStats.GetBool(EnumGameStats.IsResetMapOnRestart))
			{
				GameUtils.DeleteFilesMatching(StaticDirectories.GetSaveGameRegionDir(), "*." + SaveFileInfo.EXT);
				GameUtils.DeleteFilesMatching(StaticDirectories.GetPlayerDataDir(), "*." + PlayerDataFile.EXT);
			}
			Application.LoadLevelAsync(string2);
			return false;
		}
		return true;
	}

	public string GetModeName()
	{
		if (this.gameMode == null)
		{
			return string.Empty;
		}
		// The localized name is refreshed only when the mode id differs from the cached one, which
		// starts at -1.
		if (this.gameMode.GetID() != this.cachedModeId)
		{
			this.cachedModeName = Localization.Get(this.gameMode.GetName());
			this.cachedModeId = this.gameMode.GetID();
		}
		return this.cachedModeName;
	}

	public GameMode GetGameMode()
	{
		return this.gameMode;
	}

	private float lastTickTime;

	private bool statsChanged;

	private GameMode gameMode;

	private GameManager gameManager;

	private bool isServer = false;

	private bool isGameStarted = false;

	private int fragCheckCounter = 0;

	private int cachedModeId = -1;

	private string cachedModeName = string.Empty;
}
