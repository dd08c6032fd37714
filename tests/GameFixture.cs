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

	public GameFixture()
	{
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
	/// Runs frames of the engine's loop until the condition holds, at most ten seconds.
	/// </summary>
	public void RunFrames(Action _eachFrame, Func<bool> _until)
	{
		DateTime end = DateTime.Now.AddSeconds(10);
		while (!_until() && DateTime.Now < end)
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
