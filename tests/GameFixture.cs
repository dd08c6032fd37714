using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts the dedicated server in this process as the player does (scene SceneIntroDedi, the
/// command line's prefs, the network's start loading SceneGame) and runs frames until
/// GameManager has made its world. Tests that use the running game share it through the
/// "Game" collection, so they run one at a time.
/// </summary>
public class GameFixture
{
	public GameManager GameManager;
	public string SaveFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

	/// <summary>
	/// A wait gives up only once it has run this many frames (100 s of the game's time, as each frame is
	/// 20 ms of it) and half a minute has passed, which the game's few real-time clocks (a tooltip's) need.
	/// </summary>
	public const int MaxFrames = 5000;

	public static bool KeepWaiting(int _frames, DateTime _start)
	{
		return _frames < GameFixture.MaxFrames || DateTime.Now < _start.AddSeconds(30);
	}

	public GameFixture()
	{
		// The game's time moves on by a fixed step a frame, so that the game does as much in a test's frames however busy the machine is.
		Time.captureFramerate = 50;
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(this.SaveFolder, "PlayerPrefs.txt"));
		GamePrefs.Set(EnumGamePrefs.DedicatedServer, true);
		GamePrefs.Set(EnumGamePrefs.SaveGameFolder, this.SaveFolder);
		GamePrefs.Set(EnumGamePrefs.ServerPort, 27100 + new System.Random().Next(800));
		// The shortest view distance the options allow: the tests' players see few chunks.
		GamePrefs.Set(EnumGamePrefs.OptionsViewDistance, 5);
		Program.RegisterScenes();
		PlayerLoop.LoadScene(Program.SceneDedicated);
		this.RunFrames(() => this.GameManager = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager)), () => this.GameManager != null && this.GameManager.World != null);
	}

	public World World
	{
		get { return this.GameManager.World; }
	}

	/// <summary>
	/// Runs frames of the engine's loop until the condition holds, or until KeepWaiting says no more.
	/// </summary>
	public void RunFrames(Action _eachFrame, Func<bool> _until)
	{
		DateTime start = DateTime.Now;
		for (int i = 0; !_until() && GameFixture.KeepWaiting(i, start); i++)
		{
			PlayerLoop.RunFrame();
			if (_eachFrame != null)
			{
				_eachFrame();
			}
		}
		Assert.True(_until());
	}
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}
