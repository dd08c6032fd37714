using UnityEngine;
using Xunit;

[Collection("Game")]
public class GameStateTests
{
	private GameFixture game;

	public GameStateTests(GameFixture _game)
	{
		this.game = _game;
	}

	/// <summary>
	/// Restarts the running game's mode with the prefs given, as GameManager's start does.
	/// </summary>
	private GameStateManager Restart(string _mode, int _matchLength, int _dayCount)
	{
		GamePrefs.Set(EnumGamePrefs.GameMode, _mode);
		GamePrefs.Set(EnumGamePrefs.MatchLength, _matchLength);
		GamePrefs.Set(EnumGamePrefs.DayCount, _dayCount);
		GameStateManager gsm = this.game.GameManager.GetGameStateManager();
		gsm.StartGame(true);
		return gsm;
	}

	[Fact]
	public void PrefsModeStartsARoundCountsDownTheTimeLimitWrapsRoundsAndEnds()
	{
		try
		{
			GameStateManager gsm = this.Restart("GameModeSurvivalMP", 1, 0);
			Assert.IsType<GameModeSurvivalMP>(gsm.GetGameMode());
			Assert.True(gsm.IsGameStarted());
			Assert.Equal((int)EnumGameMode.SurvivalMP, GameStats.GetInt(EnumGameStats.GameModeId));
			Assert.Equal((int)EnumGameState.Running, GameStats.GetInt(EnumGameStats.GameState));
			Assert.True(GameStats.GetBool(EnumGameStats.TimeLimitActive));
			Assert.Equal(60, GameStats.GetInt(EnumGameStats.TimeLimitThisRound));
			this.game.RunFrames(null, () => GameStats.GetInt(EnumGameStats.TimeLimitThisRound) < 60);

			// Past the limit the next round starts with a fresh clock; the mode's one round wraps to 0.
			GameStats.Set(EnumGameStats.TimeLimitThisRound, 0);
			this.game.RunFrames(null, () => GameStats.GetInt(EnumGameStats.TimeLimitThisRound) == 60);
			Assert.Equal(0, GameStats.GetInt(EnumGameStats.CurrentRoundIx));

			gsm.EndGame();
			Assert.False(gsm.IsGameStarted());
			Assert.Equal((int)EnumGameState.Over, GameStats.GetInt(EnumGameStats.GameState));
		}
		finally
		{
			this.Restart("GameModeSurvivalMP", 0, 0);
		}
	}

	[Fact]
	public void GameoverFromTheConsoleEndsTheGame()
	{
		try
		{
			// As the telnet console and the control panel give it.
			this.game.GameManager.m_GUIConsole.QueueCommand("gameover");
			this.game.RunFrames(null, () => GameStats.GetInt(EnumGameStats.GameState) == (int)EnumGameState.Over);
			Assert.False(this.game.GameManager.GetGameStateManager().IsGameStarted());
		}
		finally
		{
			this.Restart("GameModeSurvivalMP", 0, 0);
		}
	}

	[Fact]
	public void UnknownModeFallsBackToTheDefaultAndADayLimitEndsTheRound()
	{
		ulong gameTime = this.game.World.gameTime;
		try
		{
			GameStateManager gsm = this.Restart("NoSuchGameMode", 0, 1);
			Assert.IsType<GameModeSurvivalMP>(gsm.GetGameMode());
			Assert.True(GameStats.GetBool(EnumGameStats.DayLimitActive));

			// Day 1 lasts; once day 2 begins the round restarts, which sets its stats anew.
			this.game.World.gameTime = 0UL;
			GameStats.Set(EnumGameStats.GameState, (int)EnumGameState.Loading);
			PlayerLoop.RunFrame();
			Assert.Equal((int)EnumGameState.Loading, GameStats.GetInt(EnumGameStats.GameState));
			this.game.World.gameTime = 16000UL;
			PlayerLoop.RunFrame();
			Assert.Equal((int)EnumGameState.Running, GameStats.GetInt(EnumGameStats.GameState));
		}
		finally
		{
			this.game.World.gameTime = gameTime;
			this.Restart("GameModeSurvivalMP", 0, 0);
		}
	}

	/// <summary>
	/// The game's clock ticks 20 times a second of the game's time, and so it does again once the level is
	/// loaded anew and the level's time starts from 0, and at half speed, which the debug menu's keypad minus
	/// steps the time scale down to.
	/// </summary>
	[Fact]
	public void TheClockTicksTwentyTimesASecondAlsoAfterTheLevelIsLoadedAgain()
	{
		for (int load = 0; load < 2; load++)
		{
			ulong start = GameClient.Instance.TotalTicks;
			for (int i = 0; i < 100; i++)
			{
				PlayerLoop.RunFrame();
			}
			Assert.InRange(GameClient.Instance.TotalTicks - start, 39UL, 41UL);
			Network.Disconnect();
			PlayerLoop.LoadScene(Program.SceneDedicated);
			this.game.GameManager = null;
			this.game.RunFrames(() => this.game.GameManager = Object.FindObjectOfType<GameManager>(), () => this.game.GameManager != null && this.game.GameManager.World != null);
		}
		this.game.GameManager.m_GUIConsole.QueueCommand("debugmenu");
		this.game.RunFrames(null, () => GamePrefs.GetBool(EnumGamePrefs.DebugMenuEnabled));
		try
		{
			for (int i = 0; i < 10; i++)
			{
				Input.keysDown.Add(KeyCode.KeypadMinus);
				PlayerLoop.RunFrame();
				Input.keysDown.Remove(KeyCode.KeypadMinus);
			}
			Assert.Equal(0.5f, Time.timeScale, 3);
			ulong start = GameClient.Instance.TotalTicks;
			for (int i = 0; i < 200; i++)
			{
				PlayerLoop.RunFrame();
			}
			Assert.InRange(GameClient.Instance.TotalTicks - start, 39UL, 41UL);
		}
		finally
		{
			Time.timeScale = 1f;
			this.game.GameManager.m_GUIConsole.QueueCommand("debugmenu");
			this.game.RunFrames(null, () => !GamePrefs.GetBool(EnumGamePrefs.DebugMenuEnabled));
		}
	}
}
