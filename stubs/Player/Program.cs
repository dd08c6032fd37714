// Stand-in for the engine's player: the program's start. It lists the scenes, builds the first one
// (SceneIntroDedi with -dedicated, else the client's main menu) and runs the frame loop until the
// game quits.
using System;
using UnityEngine;

public static class Program
{
	public const string SceneClient = "SceneMainMenu";
	public const string SceneDedicated = "SceneIntroDedi";
	public const string SceneGame = "SceneGame";

	public static int Main(string[] _args)
	{
		Program.RegisterScenes();
		Console.CancelKeyPress += delegate(object _sender, ConsoleCancelEventArgs _e)
		{
			_e.Cancel = true;
			Application.Quit();
		};
		PlayerLoop.LoadScene(Array.IndexOf(_args, "-dedicated") >= 0 ? Program.SceneDedicated : Program.SceneClient);
		PlayerLoop.Run();
		return 0;
	}

	/// <summary>
	/// The player's list of scenes: each builds its root objects with the scripts that the game's
	/// code finds in them.
	/// </summary>
	public static void RegisterScenes()
	{
		PlayerLoop.Scenes[Program.SceneDedicated] = Program.BuildIntroDedi;
		PlayerLoop.Scenes[Program.SceneClient] = Program.BuildMainMenu;
		PlayerLoop.Scenes[Program.SceneGame] = Program.BuildGame;
	}

	/// <summary>
	/// The network's ConnectionManager lives in the intro scenes and is kept across scene loads.
	/// </summary>
	private static void AddConnectionManager()
	{
		if (ConnectionManager.Instance)
		{
			return;
		}
		GameObject go = new GameObject("ConnectionManager");
		go.SetActive(false);
		go.AddComponent<NetworkView>();
		go.AddComponent<ConnectionManager>().IsPersistant = true;
		go.SetActive(true);
	}

	private static void BuildIntroDedi()
	{
		Program.AddConnectionManager();
		new GameObject("MainMenuMonoDedi").AddComponent<MainMenuMonoDedi>();
	}

	private static void BuildGame()
	{
		// The chunk meshes' kinds, as the scene's inspector sets them: one per mesh, each with a plain atlas.
		MeshDescriptionCollection meshes = new GameObject("MeshDescriptionCollection").AddComponent<MeshDescriptionCollection>();
		meshes.meshes = new MeshDescription[MeshDescription.TerrainMeshIndex + 1];
		for (int i = 0; i < meshes.meshes.Length; i++)
		{
			meshes.meshes[i] = new MeshDescription();
			meshes.meshes[i].TextureAtlasClass = "TextureAtlas";
		}
		// Gives players their ids (blocks with owners ask it).
		new GameObject("Authenticator").AddComponent<Authenticator>();
		new GameObject("GameManager").AddComponent<GameManager>();
	}

	private static void BuildMainMenu()
	{
		// The client's menu scripts are not in the build yet (see the README).
		Type menu = Type.GetType("MainMenuMono, Game");
		if (menu == null)
		{
			Debug.LogError("The client's main menu (MainMenuMono) is not in the build yet");
			Application.Quit();
			return;
		}
		new GameObject("MainMenuMono").AddComponent(menu);
	}
}
