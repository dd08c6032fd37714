using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Leaving a local game and coming back to it, the options menu and the server address fields, from
/// the client's start.
/// </summary>
public partial class ClientMenuTests
{
	/// <summary>
	/// Starts a creative game in a new world from the New Game window and waits until the game runs.
	/// </summary>
	private GameManager StartNewGame()
	{
		// A client's process, as a new one is (the dedicated game of the collection ran in this one).
		GameManager.IsDedicatedServer = false;
		string world = ClientMenuTests.MakeWorld();
		Transform w = this.Open(EnumNGUIWindow.NewGame);
		MonoGameOptionPanel panel = w.Find("GameOptionsPanel").GetComponent<MonoGameOptionPanel>();
		panel.GameModeList.value = "gmCreative";
		panel.LevelList.Find(world).Find("Label").gameObject.SendMessage("OnClick");
		panel.GameNameOption.textBox.value = "Game" + world;
		ClientMenuTests.Click(w, "btnStart");
		GameManager gm = this.WaitForGame();
		System.DateTime start = System.DateTime.Now;
		for (int i = 0; (GameStats.GetInt(EnumGameStats.GameState) == 0 || gm.World.GetLocalPlayer() == null) && GameFixture.KeepWaiting(i, start); i++)
		{
			PlayerLoop.RunFrame();
		}
		Assert.NotNull(gm.World.GetLocalPlayer());
		return gm;
	}

	/// <summary>
	/// Escape opens the in-game menu, whose Quit leaves the game.
	/// </summary>
	private void QuitGame()
	{
		Input.keysDown.Add(KeyCode.Escape);
		PlayerLoop.RunFrame();
		Input.keysDown.Remove(KeyCode.Escape);
		ClientMenuTests.Click(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.InGameMenu), "btnQuitGame");
		this.Frames(3);
		this.windowManager = (GUIWindowManager)Object.FindObjectOfType(typeof(GUIWindowManager));
	}

	[Fact]
	public void QuittingALocalGameEndsInTheMainMenu()
	{
		this.StartNewGame();
		// What the engine logs (on the console) while the game is left; it logs a script's exception there.
		TextWriter console = System.Console.Out;
		StringWriter log = new StringWriter();
		System.Console.SetOut(log);
		try
		{
			this.QuitGame();
		}
		finally
		{
			System.Console.SetOut(console);
		}
		Assert.DoesNotContain("Exception", log.ToString());
		Assert.Equal(Program.SceneClient, Application.loadedLevelName);
		// The menu asks for the sign-in again, and its title menu is there behind it.
		Assert.True(this.Showing(EnumNGUIWindow.AccountSteam));
		this.Open(EnumNGUIWindow.TitleMenu);
		Assert.True(this.Showing(EnumNGUIWindow.TitleMenu));
	}

	[Fact]
	public void QuittingALocalGameSavesTheHostsAdminFile()
	{
		GameManager gm = this.StartNewGame();
		LoginRoundTests.console(gm, "ban 76561190000000008 1 day");
		LoginRoundTests.console(gm, "cp add kick 1");
		this.QuitGame();
		string admin = File.ReadAllText(Path.Combine(this.saveFolder, GamePrefs.GetString(EnumGamePrefs.AdminFileName)));
		Assert.Contains("<blacklisted steamID=\"76561190000000008\"", admin);
		Assert.Contains("<permission cmd=\"kick\" permission_level=\"1\" />", admin);
	}

	[Fact]
	public void TheHostsPlayerIsSavedWithTheGameAndReadBackOnContinue()
	{
		EntityPlayerLocal player = this.StartNewGame().World.GetLocalPlayer();
		player.SetPosition(new Vector3(20f, 70f, 30f));
		player.inventory.SetItem(2, ItemBase.GetItem("smallStone"), 7);
		player.bag.GetSlots()[4] = new InventoryField(ItemBase.GetItem("stick"), 3);
		player.Stats.Health.Value = 42f;
		// Its bed, its map marker and the helmet it wears.
		player.SpawnPoints.Set(new System.Collections.Generic.List<Vector3i> { new Vector3i(21, 60, 30) });
		int selected = player.selectedSpawnPointKey = player.entityId;
		player.markerPosition = new Vector3i(100, 0, -50);
		player.equipment.SetSlotItem(EnumEquipmentSlot.Head, ItemBase.GetItem("helmet"));
		// A death, two zombies and a player killed, and the backpack it dropped at its death.
		player.AddScore(1, 2, 1, 0);
		player.SetDroppedBackpackPosition(new Vector3i(22, 60, 30));
		// A recipe it has crafted, which a new game's player doesn't know.
		CraftingManager.AlreadyCraftedList.Add("cobblestone");
		this.QuitGame();
		Assert.True(File.Exists(Path.Combine(StaticDirectories.GetPlayerDataDir(), GamePrefs.GetString(EnumGamePrefs.PlayerName) + ".plr")));
		this.StartNewGame();
		Assert.Empty(CraftingManager.AlreadyCraftedList);
		this.QuitGame();
		// The first game, now the older one.
		Transform w = this.Open(EnumNGUIWindow.ContinueGame);
		ClientMenuTests.Click(w.Find("GameOptionsPanel").GetComponent<MonoGameOptionPanel>().SaveGameList.GetChild(1), "Sprite");
		ClientMenuTests.Click(w, "btnStart");
		GameManager gm = this.WaitForGame();
		this.Frames(2);
		player = gm.World.GetLocalPlayer();
		// Where it was saved, less what it fell since (it stood in the air, and falls by the ticks of the time since).
		Assert.True(new Vector2(player.position.x - 20f, player.position.z - 30f).magnitude < 0.01f && player.position.y <= 70f);
		Assert.Equal(7, player.inventory.GetItem(2).count);
		Assert.Equal(ItemBase.GetItem("stick"), player.bag.GetSlots()[4].itemValue);
		Assert.Equal(42f, player.Stats.Health.Value);
		Assert.Equal(new Vector3i(21, 60, 30), Assert.Single(player.SpawnPoints));
		Assert.Equal(selected, player.selectedSpawnPointKey);
		Assert.Equal(new Vector3(21, 60, 30), Assert.Single(gm.World.objectsOnMap.GetList(EnumMapObjectType.SleepingBag)).GetPosition());
		Assert.Equal(new Vector3(100, 0, -50), Assert.Single(gm.World.objectsOnMap.GetList(EnumMapObjectType.MapMarker)).GetPosition());
		Assert.Equal(ItemBase.GetItem("helmet"), player.equipment.GetSlotItem(EnumEquipmentSlot.Head));
		Assert.Equal(new int[] { 1, 2, 1, 3 }, new int[] { player.Died, player.KilledZombies, player.KilledPlayers, player.Score });
		Assert.Equal(new Vector3i(22, 60, 30), player.GetDroppedBackpackPosition());
		// The map's and the compass's backpack.
		Assert.Equal(new Vector3(22, 60, 30), Assert.Single(gm.World.objectsOnMap.GetList(EnumMapObjectType.DroppedBackpack)).GetPosition());
		Assert.Equal(new Vector3(22, 60, 30), Assert.Single(gm.World.objectsOnMap.GetList(EnumMapObjectType.Backpack)).GetPosition());
		Assert.Equal("cobblestone", Assert.Single(CraftingManager.AlreadyCraftedList));
	}

	// Without a bed, a dead player comes back where it came into the world: after Continue, where the save left it.
	[Fact]
	public void ADeadPlayerWithoutABedComesBackWhereContinueBroughtItIn()
	{
		this.StartNewGame().World.GetLocalPlayer().SetPosition(new Vector3(20f, 70f, 30f));
		this.QuitGame();
		ClientMenuTests.Click(this.Open(EnumNGUIWindow.ContinueGame), "btnStart");
		EntityPlayerLocal player = this.WaitForGame().World.GetLocalPlayer();
		// The compass panel, whose minimap tells the player's bed, shows once the game runs.
		System.DateTime start = System.DateTime.Now;
		for (int i = 0; !(player.onGround && this.Showing(EnumNGUIWindow.PanelCompass)) && GameFixture.KeepWaiting(i, start); i++)
		{
			PlayerLoop.RunFrame();
		}
		player.SetPosition(player.position + new Vector3(5f, 0f, 0f));
		player.DamageEntity(new DamageSource(EnumDamageSourceType.Suicide), player.Health);
		Assert.True(player.IsDead());
		for (int i = 0; player.IsDead() && GameFixture.KeepWaiting(i, start); i++)
		{
			PlayerLoop.RunFrame();
		}
		Assert.Equal(player.GetMaxHealth(), player.Health);
		Assert.True(new Vector2(player.position.x - 20f, player.position.z - 30f).magnitude < 0.01f && player.position.y <= 70f);
	}

	[Fact]
	public void ContinueGoesOnAtTheWorldsTimeTheGameWasLeftAt()
	{
		this.StartNewGame().World.gameTime = 37000UL;
		this.QuitGame();
		ClientMenuTests.Click(this.Open(EnumNGUIWindow.ContinueGame), "btnStart");
		Assert.InRange(this.WaitForGame().World.gameTime, 37000UL, 37999UL);
	}

	[Fact]
	public void OptionsMenuLeadsToEachOptionsWindowAndBack()
	{
		foreach (string wdw in new string[] { "OptionsGraphics", "OptionsAudio", "OptionsControls", "OptionsPlayer" })
		{
			ClientMenuTests.Click(this.Open(EnumNGUIWindow.OptionsSelect), "btn" + wdw);
			this.Frames(1);
			Assert.True(this.Showing((EnumNGUIWindow)System.Enum.Parse(typeof(EnumNGUIWindow), wdw)), wdw);
			Assert.False(this.Showing(EnumNGUIWindow.OptionsSelect));
			ClientMenuTests.Click(NGUIWindowManager.Instance.GetWindow((EnumNGUIWindow)System.Enum.Parse(typeof(EnumNGUIWindow), wdw)), "btnOk");
			this.Frames(1);
			Assert.True(this.Showing(EnumNGUIWindow.OptionsSelect));
		}
		ClientMenuTests.Click(NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.OptionsSelect), "btnBack");
		this.Frames(1);
		Assert.True(this.Showing(EnumNGUIWindow.TitleMenu));
		Assert.False(this.Showing(EnumNGUIWindow.OptionsSelect));
	}

	[Fact]
	public void TypedServerAddressSetsItsPrefsAndShowsStartOnlyWithAnAddress()
	{
		Transform w = this.Open(EnumNGUIWindow.ConnectToServer);
		this.Frames(1);
		w.Find("edtServerPort").GetComponent<UIInput>().value = "26950";
		Assert.Equal(26950, GamePrefs.GetInt(EnumGamePrefs.ConnectToServerPort));
		w.Find("edtServerIP").GetComponent<UIInput>().value = string.Empty;
		Assert.False(w.Find("btnStart").gameObject.activeSelf);
		w.Find("edtServerIP").GetComponent<UIInput>().value = "127.0.0.1";
		Assert.Equal("127.0.0.1", GamePrefs.GetString(EnumGamePrefs.ConnectToServerIP));
		Assert.True(w.Find("btnStart").gameObject.activeSelf);
	}
}

/// <summary>
/// Chat, the map's marker, the console and sound in the local game.
/// </summary>
public partial class HudInventoryTests
{
	[Fact]
	public void EnterInTheChatSendsTheLineAndClosesTheChat()
	{
		GUIWindowManager windows = this.game.GameManager.windowManager;
		NGuiWindowChat chat = Object.FindObjectOfType<NGuiWindowChat>();
		windows.Open(ChatWindow.WindowName, false);
		chat.chatInput.value = "hello all";
		Press(KeyCode.Return);
		Assert.False(windows.IsWindowOpen(ChatWindow.WindowName));
		this.game.RunFrames(() => chat.chatOutput.paragraphs.Count > 0 && chat.chatOutput.paragraphs[chat.chatOutput.paragraphs.Count - 1].Contains("hello all"));
	}

	[Fact]
	public void TheMapsAddMarkerButtonSetsTheMarkerWhereTheMapWasRightClicked()
	{
		EntityPlayerLocal player = this.game.Player;
		player.markerPosition = Vector3i.zero;
		this.game.GameManager.windowManager.Open(EnumNGUIWindow.Map.ToString(), false);
		PlayerLoop.RunFrame();
		Transform map = Window(EnumNGUIWindow.Map);
		Transform button = map.Find("PanelOverlay/btnAddMapMarker");
		try
		{
			UICamera.currentTouchID = -2;
			Input.mousePosition = new Vector3(100f, 100f, 0f);
			map.SendMessage("OnClick");
			Assert.True(button.gameObject.activeSelf);
			UICamera.currentTouchID = -1;
			button.SendMessage("OnClick");
		}
		finally
		{
			UICamera.currentTouchID = -1;
			Input.mousePosition = Vector3.zero;
			this.game.GameManager.windowManager.Close(EnumNGUIWindow.Map.ToString());
		}
		Assert.False(button.gameObject.activeSelf);
		Assert.NotEqual(Vector3i.zero, player.markerPosition);
	}

	[Fact]
	public void TheConsoleKeyOpensTheConsoleAndEscapeClosesIt()
	{
		GUIWindowManager windows = this.game.GameManager.windowManager;
		Input.keysUp.Add(KeyCode.BackQuote);
		PlayerLoop.RunFrame();
		Input.keysUp.Remove(KeyCode.BackQuote);
		Assert.True(windows.IsWindowOpen(ConsoleSdtd.WindowName));
		Event.current.keyCode = KeyCode.Escape;
		try
		{
			PlayerLoop.RunFrame();
		}
		finally
		{
			Event.current.keyCode = KeyCode.None;
		}
		Assert.False(windows.IsWindowOpen(ConsoleSdtd.WindowName));
	}

	[Fact]
	public void MenuKeysAndWindowsPlayTheClipsOfTheirSoundsNodes()
	{
		GUIWindowManager windows = this.game.GameManager.windowManager;
		Press(KeyCode.Escape);
		Press(KeyCode.Escape);
		Assert.Equal("button_click", Camera.main.GetComponent<AudioSource>().clip.name);
		windows.Open(CraftingWindow.WindowName, false);
		windows.Close(CraftingWindow.WindowName);
		Assert.Equal("close_inventory", this.game.Player.GetComponent<AudioSource>().clip.name);
	}
}
