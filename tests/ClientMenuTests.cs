using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The client's menus, each test from the client's start (scene SceneMainMenu, as the player
/// builds it). The running dedicated game of the "Game" collection is stopped for these tests and
/// started again after them, with its prefs as they were.
/// </summary>
[Collection("Game")]
public partial class ClientMenuTests : IClassFixture<ClientMenuTests.DedicatedGameBack>
{
	/// <summary>
	/// Stops the dedicated game as the first client test starts and starts it again once they are done.
	/// </summary>
	public class DedicatedGameBack : IDisposable
	{
		public GameFixture Game;
		public object[] Prefs;

		/// <summary>
		/// The worlds the tests made under Data/Worlds, which go with them.
		/// </summary>
		public static System.Collections.Generic.List<string> Worlds = new System.Collections.Generic.List<string>();

		public void Dispose()
		{
			ClientMenuTests.StopScene();
			foreach (string world in DedicatedGameBack.Worlds)
			{
				Directory.Delete(GameUtils.GetRelativePath("Data/Worlds") + "/" + world, true);
			}
			for (int i = 0; i < this.Prefs.Length; i++)
			{
				ClientMenuTests.SetPref((EnumGamePrefs)i, this.Prefs[i]);
			}
			this.Game.GameManager = null;
			PlayerLoop.LoadScene(Program.SceneDedicated);
			this.Game.RunFrames(() => this.Game.GameManager = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager)), () => this.Game.GameManager != null && this.Game.GameManager.World != null);
		}
	}

	private GUIWindowManager windowManager;
	private string saveFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

	public ClientMenuTests(GameFixture _game, DedicatedGameBack _back)
	{
		if (_back.Prefs == null)
		{
			_back.Game = _game;
			_back.Prefs = new object[Enum.GetValues(typeof(EnumGamePrefs)).Length];
			for (int i = 0; i < _back.Prefs.Length; i++)
			{
				_back.Prefs[i] = GamePrefs.GetObject((EnumGamePrefs)i);
			}
		}
		ClientMenuTests.StopScene();
		// The process is a client's, as a new one would be.
		GameManager.IsDedicatedServer = false;
		GamePrefs.Set(EnumGamePrefs.DedicatedServer, false);
		GamePrefs.Set(EnumGamePrefs.SaveGameFolder, this.saveFolder);
		GamePrefs.Set(EnumGamePrefs.ServerPort, 28000 + new System.Random().Next(900));
		PlayerLoop.LoadScene(Program.SceneClient);
		this.windowManager = (GUIWindowManager)UnityEngine.Object.FindObjectOfType(typeof(GUIWindowManager));
		this.Frames(5);
	}

	/// <summary>
	/// Ends the scene and the network this process runs, so that the next one starts from nothing.
	/// </summary>
	private static void StopScene()
	{
		if (ConnectionManager.Instance)
		{
			ConnectionManager.Instance.Shutdown();
		}
		// The windows stop listening to the prefs, as their objects go.
		if (NGUIWindowManager.Instance && NGUIWindowManager.Instance.Windows != null)
		{
			foreach (Transform w in NGUIWindowManager.Instance.Windows)
			{
				foreach (IGamePrefsChangedListener l in w.gameObject.GetComponentsInChildren<IGamePrefsChangedListener>())
				{
					GamePrefs.RemoveChangeListener(l);
				}
			}
		}
		PlayerLoop.Reset();
		ConnectionManager.Instance = null;
		ConnectionManager.LevelLoadOperation = null;
		Network.Disconnect();
	}

	private static void SetPref(EnumGamePrefs _pref, object _value)
	{
		if (_value is int)
		{
			GamePrefs.Set(_pref, (int)_value);
		}
		else if (_value is float)
		{
			GamePrefs.Set(_pref, (float)_value);
		}
		else if (_value is bool)
		{
			GamePrefs.Set(_pref, (bool)_value);
		}
		else
		{
			GamePrefs.Set(_pref, (string)_value);
		}
	}

	private void Frames(int _count)
	{
		for (int i = 0; i < _count; i++)
		{
			PlayerLoop.RunFrame();
		}
	}

	/// <summary>
	/// Opens a window as a menu button does and runs frames until its OnOpen has run.
	/// </summary>
	private Transform Open(EnumNGUIWindow _wdw)
	{
		this.windowManager.Open(_wdw.ToString(), true);
		this.Wait(0.15f);
		return NGUIWindowManager.Instance.GetWindow(_wdw);
	}

	private void Wait(float _seconds)
	{
		float end = Time.time + _seconds;
		while (Time.time < end)
		{
			PlayerLoop.RunFrame();
		}
	}

	/// <summary>
	/// Clicks the object below the window, as the UI camera does.
	/// </summary>
	private static void Click(Transform _window, string _path)
	{
		Transform t = _window.Find(_path) ?? _window.FindInChilds(_path);
		Assert.True(t != null && t.gameObject.activeInHierarchy, _path + " is not shown");
		t.gameObject.SendMessage("OnClick");
	}

	private bool Showing(EnumNGUIWindow _wdw)
	{
		return NGUIWindowManager.Instance.IsShowing(_wdw);
	}

	/// <summary>
	/// Runs frames until the game that a menu started has loaded SceneGame and made its world.
	/// </summary>
	private GameManager WaitForGame()
	{
		GameManager gm = null;
		DateTime start = DateTime.Now;
		for (int i = 0; (gm == null || gm.World == null) && GameFixture.KeepWaiting(i, start); i++)
		{
			PlayerLoop.RunFrame();
			gm = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));
		}
		Assert.Equal("SceneGame", Application.loadedLevelName);
		Assert.NotNull(gm.World);
		return gm;
	}

	/// <summary>
	/// A flat world of the Create World window's kind under Data/Worlds, with a random name.
	/// </summary>
	private static string MakeWorld()
	{
		string name = "World" + new System.Random().Next(100000);
		DedicatedGameBack.Worlds.Add(name);
		StaticDirectories.CreateFlatWorld(name, 4);
		return name;
	}

	[Fact]
	public void ClientStartShowsTheLabelsAndTheAccountWindowWithTheSignInResult()
	{
		Assert.StartsWith("Copyright", GameObject.Find("lblCopyright").GetComponent<UILabel>().text);
		Assert.StartsWith("Version", GameObject.Find("lblVersion").GetComponent<UILabel>().text);
		// Steam's stand-in signs nobody in, so the account window shows why and the title menu stays shut.
		Assert.True(this.Showing(EnumNGUIWindow.AccountSteam));
		Assert.False(this.Showing(EnumNGUIWindow.TitleMenu));
		Transform account = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.AccountSteam);
		Assert.StartsWith("Not signed in", account.Find("lblFeedback").GetComponent<UILabel>().text);
		ClientMenuTests.Click(account, "btnStart");
		this.Frames(2);
		Assert.True(this.Showing(EnumNGUIWindow.AccountSteam));
		Assert.False(this.Showing(EnumNGUIWindow.TitleMenu));
		Assert.StartsWith("Not signed in", account.Find("lblFeedback").GetComponent<UILabel>().text);
	}

	[Fact]
	public void TitleMenuOpensTheOtherWindowsAndQuits()
	{
		string[] buttons = { "btnNewGame", "btnContinueGame", "btnConnectToServer", "btnCreateWorld", "btnOptionsSelect", "btnCredits" };
		foreach (string button in buttons)
		{
			Transform title = this.Open(EnumNGUIWindow.TitleMenu);
			ClientMenuTests.Click(title, button);
			this.Frames(2);
			EnumNGUIWindow opened = (EnumNGUIWindow)Enum.Parse(typeof(EnumNGUIWindow), button.Substring(3));
			Assert.True(this.Showing(opened), button);
			Assert.False(this.Showing(EnumNGUIWindow.TitleMenu));
			this.windowManager.Close(opened.ToString());
		}
		ClientMenuTests.Click(this.Open(EnumNGUIWindow.TitleMenu), "btnExit");
		Assert.True(PlayerLoop.IsQuitting);
	}

	/// <summary>
	/// The row of the game option panel that sets the pref.
	/// </summary>
	private static MonoGameOptionRow Row(MonoGameOptionPanel _panel, EnumGamePrefs _pref)
	{
		foreach (MonoGameOptionRow row in _panel.gameObject.GetComponentsInChildren<MonoGameOptionRow>())
		{
			if (row.GameOption == _pref && row.transform.parent.name == "Grid")
			{
				return row;
			}
		}
		return null;
	}

	/// <summary>
	/// Chooses an item of a row's drop-down list, as a click on the list and then on the item do.
	/// </summary>
	private static void Choose(MonoGameOptionRow _row, string _item)
	{
		_row.dropdownList.gameObject.SendMessage("OnClick");
		_row.dropdownList.value = _item;
	}

	[Fact]
	public void NewGameSetsThePrefsAndStartsALocalGameInTheChosenWorld()
	{
		string world = ClientMenuTests.MakeWorld();
		Transform w = this.Open(EnumNGUIWindow.NewGame);
		MonoGameOptionPanel panel = w.Find("GameOptionsPanel").GetComponent<MonoGameOptionPanel>();
		Assert.Equal(new string[] { "gmSurvivalMP", "gmCreative" }, panel.GameModeList.items.ToArray());
		// A world with no map_info.xml is one for the creative mode only.
		panel.GameModeList.value = "gmCreative";
		// The first mode's rows go at the frame's end, as the scene's would.
		this.Frames(1);
		// The world drop-down opens on its button, and a click on a world chooses it and shuts the list.
		ClientMenuTests.Click(w, "Popup Button");
		ClientMenuTests.Click(panel.LevelList.Find(world), "Label");
		Assert.Equal(world, GamePrefs.GetString(EnumGamePrefs.GameWorld));
		Assert.Equal(world, w.FindInChilds("Popup Button").Find("Label").GetComponent<UILabel>().text);
		Assert.False(panel.LevelList.gameObject.activeInHierarchy);
		panel.GameNameOption.textBox.value = "My Game!";
		Assert.False(w.Find("btnStart").gameObject.activeSelf);
		panel.GameNameOption.textBox.value = "Game" + world;
		Assert.True(w.Find("btnStart").gameObject.activeSelf);
		// The mode's presets, then a difficulty's presets, a bool, and the text fields.
		GamePrefs.Set(EnumGamePrefs.EnemySpawning, true);
		ClientMenuTests.Click(w, "btnResetGameOptions");
		Assert.False(GamePrefs.GetBool(EnumGamePrefs.EnemySpawning));
		Assert.Equal(60, GamePrefs.GetInt(EnumGamePrefs.DayNightLength));
		ClientMenuTests.Choose(ClientMenuTests.Row(panel, EnumGamePrefs.GameDifficulty), "goDifficulty6");
		Assert.Equal(5, GamePrefs.GetInt(EnumGamePrefs.GameDifficulty));
		Assert.Equal(25, GamePrefs.GetInt(EnumGamePrefs.LootAbundance));
		ClientMenuTests.Choose(ClientMenuTests.Row(panel, EnumGamePrefs.FriendlyFire), "goOn");
		Assert.True(GamePrefs.GetBool(EnumGamePrefs.FriendlyFire));
		int port = 29000 + new System.Random().Next(900);
		foreach (object[] text in new object[][] { new object[] { EnumGamePrefs.ServerPort, port.ToString() }, new object[] { EnumGamePrefs.ServerPassword, "secret " } })
		{
			UIInput input = ClientMenuTests.Row(panel, (EnumGamePrefs)text[0]).textBox;
			input.value = (string)text[1];
			input.gameObject.SendMessage("OnInput", text[1]);
		}
		Assert.Equal(port, GamePrefs.GetInt(EnumGamePrefs.ServerPort));
		Assert.Equal("secret", GamePrefs.GetString(EnumGamePrefs.ServerPassword));
		ClientMenuTests.Click(w, "btnStart");
		GameManager gm = this.WaitForGame();
		Assert.Equal("GameModeCreative", GamePrefs.GetString(EnumGamePrefs.GameMode));
		Assert.Equal((int)EnumGameMode.Creative, GameStats.GetInt(EnumGameStats.GameModeId));
		Assert.Equal(world, GamePrefs.GetString(EnumGamePrefs.GameWorld));
		// The world's own files, not a generated world.
		Assert.IsType<ChunkProviderDisc>(gm.ChunkProvider);
		Assert.True(File.Exists(Path.Combine(this.saveFolder, world, "Game" + world, "gameOptions.sdf")));
	}

	[Fact]
	public void ContinueGameListsTheSavedGamesAndLoadsOrDeletesOne()
	{
		string world = ClientMenuTests.MakeWorld();
		foreach (string game in new string[] { "Older", "Newer" })
		{
			WorldFileHeader header = new WorldFileHeader();
			header.activeGameMode = (int)EnumGameMode.Creative;
			Directory.CreateDirectory(Path.Combine(this.saveFolder, world, game));
			header.Save(Path.Combine(this.saveFolder, world, game, "main.ttw"));
			File.SetLastWriteTimeUtc(Path.Combine(this.saveFolder, world, game, "main.ttw"), DateTime.UtcNow.AddHours(game == "Older" ? -1 : 0));
		}
		Transform w = this.Open(EnumNGUIWindow.ContinueGame);
		MonoGameOptionPanel panel = w.Find("GameOptionsPanel").GetComponent<MonoGameOptionPanel>();
		// Newest first, and the newest is chosen.
		Assert.Equal("Newer", panel.SaveGameList.GetChild(0).GetComponent<SaveGameRowMono>().GameName.text);
		Assert.Equal("Newer", GamePrefs.GetString(EnumGamePrefs.GameName));
		Assert.Equal("GameModeCreative", GamePrefs.GetString(EnumGamePrefs.GameMode));
		ClientMenuTests.Click(panel.SaveGameList.GetChild(1), "Sprite");
		Assert.Equal("Older", GamePrefs.GetString(EnumGamePrefs.GameName));
		Assert.Equal(world, GamePrefs.GetString(EnumGamePrefs.GameWorld));
		ClientMenuTests.Click(w, "btnDelete");
		ClientMenuTests.Click(w, "btnConfirm");
		this.Frames(1);
		Assert.False(Directory.Exists(Path.Combine(this.saveFolder, world, "Older")));
		Assert.Equal(1, panel.SaveGameList.childCount);
		Assert.Equal("Newer", GamePrefs.GetString(EnumGamePrefs.GameName));
		ClientMenuTests.Click(w, "btnStart");
		this.WaitForGame();
		Assert.Equal("Newer", GamePrefs.GetString(EnumGamePrefs.GameName));
		Assert.Equal(world, GamePrefs.GetString(EnumGamePrefs.GameWorld));
	}

	[Fact]
	public void TheShippedWorldStartsASurvivalGameFromNewGameWhoseSaveContinueGameLoads()
	{
		Transform w = this.Open(EnumNGUIWindow.NewGame);
		MonoGameOptionPanel panel = w.Find("GameOptionsPanel").GetComponent<MonoGameOptionPanel>();
		panel.GameModeList.value = "gmSurvivalMP";
		panel.LevelList.Find("MyWorld").Find("Label").gameObject.SendMessage("OnClick");
		panel.GameNameOption.textBox.value = "Survival";
		ClientMenuTests.Click(w, "btnStart");
		GameManager gm = this.WaitForGame();
		Assert.Equal((int)EnumGameMode.SurvivalMP, GameStats.GetInt(EnumGameStats.GameModeId));
		Assert.IsType<ChunkProviderGenerateWorld>(gm.ChunkProvider);
		// A block is put by the player's feet, and the game left from its menu, which saves it.
		Vector3i pos = World.worldToBlockPos(gm.World.GetLocalPlayer().position) + new Vector3i(1, 0, 0);
		gm.World.SetBlockRPC(pos, Block.GetBlockValueByName("cobblestone"));
		NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.InGameMenu).Find("btnQuitGame").SendMessage("OnClick");
		// At the client's next start, a save of a world that Data/Worlds does not hold is listed too, newest and chosen.
		Directory.CreateDirectory(Path.Combine(this.saveFolder, "NotShipped", "Other"));
		new WorldFileHeader().Save(Path.Combine(this.saveFolder, "NotShipped", "Other", "main.ttw"));
		File.SetLastWriteTimeUtc(Path.Combine(this.saveFolder, "NotShipped", "Other", "main.ttw"), DateTime.UtcNow.AddHours(1));
		ClientMenuTests.StopScene();
		PlayerLoop.LoadScene(Program.SceneClient);
		this.windowManager = (GUIWindowManager)UnityEngine.Object.FindObjectOfType(typeof(GUIWindowManager));
		w = this.Open(EnumNGUIWindow.ContinueGame);
		panel = w.Find("GameOptionsPanel").GetComponent<MonoGameOptionPanel>();
		Assert.Equal("NotShipped", GamePrefs.GetString(EnumGamePrefs.GameWorld));
		ClientMenuTests.Click(panel.SaveGameList.GetChild(1), "Sprite");
		Assert.Equal("Survival", GamePrefs.GetString(EnumGamePrefs.GameName));
		ClientMenuTests.Click(w, "btnStart");
		gm = this.WaitForGame();
		Assert.Equal("MyWorld", GamePrefs.GetString(EnumGamePrefs.GameWorld));
		Assert.Equal("cobblestone", Block.BlocksById[gm.World.GetBlock(pos).type].GetBlockName());
	}

	[Fact]
	public void CreateWorldMakesANamedWorldOfTheSizeThatListsAmongTheWorlds()
	{
		string world = "Made" + new System.Random().Next(100000);
		DedicatedGameBack.Worlds.Add(world);
		Transform w = this.Open(EnumNGUIWindow.CreateWorld);
		// The window shows that it cannot make worlds; behind that notice the name and the size
		// still set the prefs, which check "create empty" and show Start.
		Assert.True(w.Find("lblNoCreateWorld").gameObject.activeSelf);
		Assert.False(w.Find("btnStart").gameObject.activeSelf);
		w.Find("edtLevelName").GetComponent<UIInput>().value = world;
		GamePrefs.Set(EnumGamePrefs.CreateLevelName, world);
		foreach (string dim in new string[] { "3", "6" })
		{
			Assert.False(w.Find("btnStart").gameObject.activeSelf);
			w.Find("edtLevelDim").GetComponent<UIInput>().value = dim;
			GamePrefs.Set(EnumGamePrefs.CreateLevelDim, dim);
		}
		Assert.True(w.Find("RadioButtonRoot/cbxCreateEmpty").GetComponent<UICheckbox>().isChecked);
		Assert.False(w.Find("RadioButtonRoot/cbxSelectWorld").GetComponent<UICheckbox>().isChecked);
		ClientMenuTests.Click(w, "btnStart");
		this.WaitForGame();
		Assert.True(File.Exists(GameUtils.GetRelativePath("Data/Worlds") + "/" + world + "/main.ttw"));
		Assert.Equal(world, GamePrefs.GetString(EnumGamePrefs.GameWorld));
		Assert.Equal("GameModeEditWorld", GamePrefs.GetString(EnumGamePrefs.GameMode));
		// Back in the menu, the world list holds it, and choosing it allows a start.
		ClientMenuTests.StopScene();
		PlayerLoop.LoadScene(Program.SceneClient);
		this.windowManager = (GUIWindowManager)UnityEngine.Object.FindObjectOfType(typeof(GUIWindowManager));
		w = this.Open(EnumNGUIWindow.CreateWorld);
		NGuiListWorlds list = w.Find("lstWorlds").GetComponent<NGuiListWorlds>();
		list.gameObject.SetActive(true);
		list.SetDirectory(GameUtils.GetRelativePath("Data/Worlds"));
		int idx = Array.FindIndex(list.GetContent(), item => item.text == world);
		Assert.True(idx >= 0);
		list.transform.Find("GridPanel/UIGrid").GetChild(idx).gameObject.SendMessage("OnClick");
		Assert.Equal(world, list.SelectedListEntry);
		Assert.True(w.Find("btnStart").gameObject.activeSelf);
	}

	[Fact]
	public void ConnectToServerKeepsTheAddressAndReportsAFailedConnectionOrAWrongPassword()
	{
		// After a game, in the main menu loaded again, as the first time.
		this.StartNewGame();
		this.QuitGame();
		Transform w = this.Open(EnumNGUIWindow.ConnectToServer);
		w.Find("edtServerIP").GetComponent<UIInput>().value = "127.0.0.1";
		w.Find("edtServerPort").GetComponent<UIInput>().value = "26999";
		ClientMenuTests.Click(w, "btnStart");
		Assert.Equal("127.0.0.1", GamePrefs.GetString(EnumGamePrefs.ConnectToServerIP));
		Assert.Equal(26999, GamePrefs.GetInt(EnumGamePrefs.ConnectToServerPort));
		// No other process is reachable, so the connection fails and the error dialog tells it.
		ErrorDialogWindow error = (ErrorDialogWindow)this.windowManager.GetWindow(ErrorDialogWindow.ID);
		Assert.True(this.windowManager.IsWindowOpen(ErrorDialogWindow.ID));
		Assert.Equal("Could not connect to server: ConnectionFailed", error.Text);
		Assert.False(this.Showing(EnumNGUIWindow.ConnectToServer));
		GUI.clicked = "Ok";
		this.Frames(1);
		Assert.False(this.windowManager.IsWindowOpen(ErrorDialogWindow.ID));
		Assert.True(this.Showing(EnumNGUIWindow.TitleMenu));
		// An empty port keeps the saved one, and the connection is tried and reported the same.
		this.Open(EnumNGUIWindow.ConnectToServer);
		w.Find("edtServerIP").GetComponent<UIInput>().value = "127.0.0.1";
		w.Find("edtServerPort").GetComponent<UIInput>().value = "";
		ClientMenuTests.Click(w, "btnStart");
		Assert.Equal(26999, GamePrefs.GetInt(EnumGamePrefs.ConnectToServerPort));
		Assert.True(this.windowManager.IsWindowOpen(ErrorDialogWindow.ID));
		Assert.Equal("Could not connect to server: ConnectionFailed", error.Text);
		GUI.clicked = "Ok";
		this.Frames(1);
		// A server that refuses the password: the engine tells the connection manager so.
		ConnectionManager.Instance.gameObject.SendMessage("OnFailedToConnect", NetworkConnectionError.InvalidPassword);
		this.Wait(0.15f);
		Assert.True(this.Showing(EnumNGUIWindow.ConnectToServer));
		Assert.True(w.Find("pupPasswordWindow").gameObject.activeSelf);
		Assert.True(w.FindInChilds("HeaderInvPass").gameObject.activeSelf);
		Assert.False(w.FindInChilds("HeaderNormal").gameObject.activeSelf);
		Assert.Equal("127.0.0.1", w.Find("edtServerIP").GetComponent<UIInput>().value);
		w.FindInChilds("edtServerPassword").GetComponent<UIInput>().value = "guess";
		ClientMenuTests.Click(w, "btnPassSubmit");
		Assert.Equal("guess", ConnectionManager.Instance.LastGameServerInfo.GetPassword());
		Assert.Equal(string.Empty, w.FindInChilds("edtServerPassword").GetComponent<UIInput>().value);
		Assert.True(this.windowManager.IsWindowOpen(ErrorDialogWindow.ID));
		// A password with the cache's separators in it is kept whole.
		GUI.clicked = "Ok";
		this.Frames(1);
		ConnectionManager.Instance.gameObject.SendMessage("OnFailedToConnect", NetworkConnectionError.InvalidPassword);
		this.Wait(0.15f);
		w.FindInChilds("edtServerPassword").GetComponent<UIInput>().value = "a:b;c%";
		ClientMenuTests.Click(w, "btnPassSubmit");
		Assert.Equal("a:b;c%", ConnectionManager.Instance.LastGameServerInfo.GetPassword());
	}

	[Fact]
	public void ServerBrowserListsNoServersSortsByEachHeaderAndKeepsFavorites()
	{
		string logged = string.Empty;
		Application.RegisterLogCallbackThreaded(delegate(string _msg, string _trace, LogType _type) { logged += _msg + "\n"; });
		Transform w = this.Open(EnumNGUIWindow.ConnectToServer);
		this.Frames(2);
		Transform master = w.Find("pnlMasterServerList");
		Assert.Equal("Servers Total: 0", master.Find("lblTotalServers").GetComponent<UILabel>().text);
		Assert.Contains("Steam is not signed in, no servers to list", logged);
		Assert.False(master.Find("Rows/row0/lblGameName").gameObject.activeSelf);
		foreach (string ip in new string[] { "127.0.0.2", "127.0.0.1" })
		{
			w.Find("edtServerIP").GetComponent<UIInput>().value = ip;
			w.Find("edtServerPort").GetComponent<UIInput>().value = "26900";
			ClientMenuTests.Click(w, "btnAddFavorite");
			this.Frames(1);
		}
		Assert.Contains("127.0.0.2", GamePrefs.GetString(EnumGamePrefs.FavoriteServersList));
		ClientMenuTests.Click(w, "btnListSwap");
		this.Frames(1);
		Transform favorites = w.Find("pnlFavoriteServerList");
		Assert.True(favorites.gameObject.activeSelf);
		Assert.Equal("Servers Total: 2", favorites.Find("lblTotalServers").GetComponent<UILabel>().text);
		Func<int, string> name = i => favorites.Find("Rows/row" + i + "/lblGameName").GetComponent<UILabel>().text;
		// Each header sorts by its column. The first is the column sorted at the start, so it turns
		// the order round, and the others keep that; the same header again turns it back.
		foreach (MonoGameBrowserHeaderSort header in favorites.Find("Headers").gameObject.GetComponentsInChildren<MonoGameBrowserHeaderSort>())
		{
			header.gameObject.SendMessage("OnClick");
		}
		ClientMenuTests.Click(favorites, "hdrGameName");
		this.Frames(1);
		Assert.Equal(new string[] { "127.0.0.2  26900", "127.0.0.1  26900" }, new string[] { name(0), name(1) });
		ClientMenuTests.Click(favorites, "hdrGameName");
		this.Frames(1);
		Assert.Equal(new string[] { "127.0.0.1  26900", "127.0.0.2  26900" }, new string[] { name(0), name(1) });
		// The star of a favourite takes it out of the favourites.
		ClientMenuTests.Click(favorites, "Rows/row0/Favorite/texStar");
		this.Frames(1);
		Assert.DoesNotContain("127.0.0.1", GamePrefs.GetString(EnumGamePrefs.FavoriteServersList));
		Assert.Contains("127.0.0.2", GamePrefs.GetString(EnumGamePrefs.FavoriteServersList));
	}

	[Fact]
	public void OptionsAreSavedAndReadBackAtTheNextStart()
	{
		Transform w = this.Open(EnumNGUIWindow.OptionsGraphics);
		w.Find("sldChunkViewDistance").GetComponent<UISlider>().value = 1f;
		w.Find("sldFOV").GetComponent<UISlider>().value = 0.5f;
		w.Find("popAA").GetComponent<UIPopupList>().value = "4x";
		w.Find("popResolution").GetComponent<UIPopupList>().value = "1280 x 720";
		w.Find("cbxFullscreen").GetComponent<UICheckbox>().isChecked = true;
		w.Find("cbxReflectiveWater").GetComponent<UICheckbox>().isChecked = false;
		ClientMenuTests.Click(w, "btnOk");
		Assert.Equal(11, GamePrefs.GetInt(EnumGamePrefs.OptionsViewDistance));
		Assert.Equal(70, GamePrefs.GetInt(EnumGamePrefs.OptionsFieldOfView));
		Assert.Equal(2, GamePrefs.GetInt(EnumGamePrefs.OptionsAA));
		Assert.False(GamePrefs.GetBool(EnumGamePrefs.OptionsReflectiveWater));
		Assert.Equal(1, PlayerPrefs.GetInt("Screenmanager Is Fullscreen mode"));
		Assert.True(this.Showing(EnumNGUIWindow.OptionsSelect));
		w = this.Open(EnumNGUIWindow.OptionsAudio);
		w.Find("sldOverallVol").GetComponent<UISlider>().value = 0.4f;
		Assert.Equal(0.4f, GamePrefs.GetFloat(EnumGamePrefs.OptionsOverallAudioVolumeLevel));
		Assert.Equal(0.4f, AudioListener.volume);
		Assert.Equal("40%", w.Find("lblOveralValue").GetComponent<UILabel>().text);
		ClientMenuTests.Click(w, "btnOk");
		// A key is rebound: its row is clicked, then a key pressed.
		w = this.Open(EnumNGUIWindow.OptionsControls);
		Transform grid = w.FindInChilds("3 ControlSettingsGrid");
		ClientMenuTests.Click(grid.GetChild(0), "Sprite");
		Input.keysDown.Add(KeyCode.Z);
		Event.current.keyCode = KeyCode.Z;
		this.Frames(1);
		Input.keysDown.Clear();
		Event.current.keyCode = KeyCode.None;
		this.Frames(1);
		Assert.Equal("Z", grid.GetChild(0).Find("lblValue").GetComponent<UILabel>().text);
		ClientMenuTests.Click(w, "btnOk");
		w = this.Open(EnumNGUIWindow.OptionsPlayer);
		w.Find("edtPlayerName").GetComponent<UIInput>().value = "Tester";
		w.Find("PlayerSelectionRoot/cbxFemaleSkin2").GetComponent<UICheckbox>().isChecked = true;
		ClientMenuTests.Click(w, "btnOk");
		Assert.Equal("Tester", GamePrefs.GetString(EnumGamePrefs.PlayerName));
		Assert.Equal("playerFemale", GamePrefs.GetString(EnumGamePrefs.OptionsPlayerModel));
		Assert.Equal("Player/Female/Player_female_2", GamePrefs.GetString(EnumGamePrefs.OptionsPlayerModelTexture));
		// Quitting saves them into the player's prefs file, which the next start reads.
		GameObject.Find("MainMenuMono").SendMessage("OnApplicationQuit");
		string saved = File.ReadAllText(Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS"));
		foreach (string line in new string[] { "i OptionsViewDistance=11", "f OptionsOverallAudioVolumeLevel=0.4", "s OptionsPlayerModel=playerFemale", "s PlayerName=Tester", "i Screenmanager Resolution Width=1280", "s Controls_KeyCodes=" + (int)KeyCode.Z + "*" })
		{
			Assert.Contains(line, saved);
		}
		ClientMenuTests.StopScene();
		PlayerLoop.LoadScene(Program.SceneClient);
		this.windowManager = (GUIWindowManager)UnityEngine.Object.FindObjectOfType(typeof(GUIWindowManager));
		Assert.Equal(1f, this.Open(EnumNGUIWindow.OptionsGraphics).Find("sldChunkViewDistance").GetComponent<UISlider>().value);
		Assert.Equal(0.4f, this.Open(EnumNGUIWindow.OptionsAudio).Find("sldOverallVol").GetComponent<UISlider>().value);
		Assert.True(this.Open(EnumNGUIWindow.OptionsPlayer).Find("PlayerSelectionRoot/cbxFemaleSkin2").GetComponent<UICheckbox>().isChecked);
		Assert.Equal("Z", this.Open(EnumNGUIWindow.OptionsControls).FindInChilds("3 ControlSettingsGrid").GetChild(0).Find("lblValue").GetComponent<UILabel>().text);
	}

	/// <summary>
	/// Bindings that an older version saved under its own keys, a field for every action, are taken into the
	/// present keys at the next start (a new process: its prefs read from the file, its controls made anew).
	/// </summary>
	[Fact]
	public void ControlsSavedInTheOlderFormAreReadAtTheNextStart()
	{
		KeyCode[] defaults = CustomInputs.Instance.default_inputKeys;
		string keys = (int)KeyCode.Z + "*", names = "Z*", none = string.Empty, unbound = string.Empty;
		for (int i = 1; i < defaults.Length; i++)
		{
			keys += (int)defaults[i] + "*";
			names += defaults[i] + "*";
		}
		for (int i = 0; i < defaults.Length; i++)
		{
			none += "#*";
			unbound += "0*";
		}
		string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		File.WriteAllText(file, "s KeyCodes=" + keys + "\ns Joystick_input=" + none + "\ns Names_input=" + names + "\ns KeyCodes2=" + unbound + "\ns Joystick_input2=" + none + "\ns Names_input2=" + unbound + "\n");
		string keptFile = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
		System.Reflection.FieldInfo prefs = typeof(PlayerPrefs).GetField("values", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
		System.Reflection.FieldInfo inputs = typeof(CustomInputs).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
		object keptPrefs = prefs.GetValue(null);
		object keptInputs = inputs.GetValue(null);
		try
		{
			Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", file);
			prefs.SetValue(null, null);
			inputs.SetValue(null, null);
			Transform grid = this.Open(EnumNGUIWindow.OptionsControls).FindInChilds("3 ControlSettingsGrid");
			Assert.Equal("Z", grid.GetChild(0).Find("lblValue").GetComponent<UILabel>().text);
			Assert.Equal(KeyCode.Z, CustomInputs.Instance.inputKey[0]);
			Assert.Equal(defaults[1], CustomInputs.Instance.inputKey[1]);
		}
		finally
		{
			Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", keptFile);
			prefs.SetValue(null, keptPrefs);
			inputs.SetValue(null, keptInputs);
		}
	}

	[Fact]
	public void LanguageLicenceAndTheCreditsPagesThatFade()
	{
		UIPopupList language = this.Open(EnumNGUIWindow.OptionsSelect).Find("popLanguage").GetComponent<UIPopupList>();
		Assert.Equal(new string[] { "English" }, language.items.ToArray());
		Assert.Equal("English", language.value);
		language.value = "Deutsch";
		Assert.Equal("Deutsch", Localization.language);
		Localization.language = "English";
		// The licence reads its text from Data/Texts; Ok goes back to the title menu.
		LicenseWindow licence = new LicenseWindow();
		this.windowManager.Add(LicenseWindow.WindowName, licence);
		this.windowManager.Open(licence, true);
		GUI.clicked = "Ok";
		this.Frames(1);
		Assert.Null(GUI.clicked);
		Assert.False(licence.IsOpen);
		Assert.True(this.Showing(EnumNGUIWindow.TitleMenu));
		Assert.Contains("licence", ((TextAsset)Resources.Load("Texts/license")).text);
		Transform credits = this.Open(EnumNGUIWindow.Credits);
		Transform page1 = credits.Find("Page1");
		Transform page2 = credits.Find("Page2");
		Assert.True(page1.gameObject.activeSelf);
		Assert.False(page2.gameObject.activeSelf);
		ClientMenuTests.Click(page1, "btnNext");
		this.Frames(1);
		Assert.True(page2.gameObject.activeSelf);
		Assert.True(page2.Find("lblText").GetComponent<UILabel>().color.a < 1f);
		this.Wait(0.4f);
		Assert.False(page1.gameObject.activeSelf);
		Assert.Equal(1f, page2.Find("lblText").GetComponent<UILabel>().color.a);
		Assert.Equal(1f, page1.Find("lblText").GetComponent<UILabel>().color.a);
	}

	[Fact]
	public void SkinPreviewIsMadeFromTheShippedSkinsAndKeepsTheSavedIndex()
	{
		Assert.Equal(Directory.GetFiles(GameUtils.GetRelativePath("Data/Skins"), "*.png").Length, SkinPreviewWindow.LoadSkins().Length);
		int saved = PlayerPrefs.GetInt("skin.index");
		System.Reflection.FieldInfo index = typeof(SkinPreviewWindow).GetField("skinIndex", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		// A saved index is kept; one beyond the shipped skins falls back to the first.
		foreach (int i in new int[] { 0, 99 })
		{
			PlayerPrefs.SetInt("skin.index", i);
			SkinPreviewWindow skins = new SkinPreviewWindow();
			this.windowManager.Add(SkinPreviewWindow.SkinWindowName, skins);
			this.windowManager.Open(skins, true);
			this.Frames(1);
			Assert.True(skins.IsOpen);
			Assert.Equal(0, index.GetValue(skins));
			Assert.Equal(i, PlayerPrefs.GetInt("skin.index"));
		}
		PlayerPrefs.SetInt("skin.index", saved);
	}
}
