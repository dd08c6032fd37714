/*
 * Runs the in-game HUD for a Unity scene. Awake finds the GameManager, loads the shared font into
 * static styles and registers the game's windows with the window manager. Start then caches NGUI
 * labels and textures by their EnumNGUIWindow keys. Update reads function keys and CustomInputs
 * slots each frame to toggle windows, debug levels, HUD type, fullscreen and screenshots, and
 * fades the tooltip toward ttAlpha while a countdown pops queued tooltip lines. OnGUI, once the
 * game has started, syncs a window named by game stats, lets the local player draw its HUD, and in
 * game state 1 draws time, counters, info text, chat and debug overlays from state that Update and
 * the public setters write.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class GUIInGame : MonoBehaviour
{
	public GUIInGame()
	{
	}

	/// <summary>
	/// Awake runs before Start, so the scoreboard registered here can be looked up by name in
	/// Start. If no GameManager is in the scene, gameManager is null and the windowManager calls
	/// below throw.
	/// </summary>
	protected void Awake()
	{
		this.gameManager = UnityEngine.Object.FindObjectOfType(typeof(GameManager)) as GameManager;
		// font and both GUIStyles are static, so every GUIInGame instance shares them and each
		// Awake reassigns them.
		GUIInGame.font = (Resources.Load("Fonts/font", typeof(Font)) as Font);
		GUIInGame.fpsStyle.font = GUIInGame.font;
		GUIInGame.fpsStyle.fontSize = 12;
		GUIInGame.fpsStyle.fontStyle = FontStyle.Bold;
		GUIInGame.guiStyleHUDEntityName.font = GUIInGame.font;
		GUIInGame.guiStyleHUDEntityName.fontStyle = FontStyle.Bold;
		// The same ChatWindow object is kept in wdwBlockSelection and registered under
		// ChatWindow.WindowName. Drawing it in ShowGameView and opening it through the window
		// manager therefore act on one instance.
		this.wdwBlockSelection = new ChatWindow(this.gameManager);
		this.gameManager.windowManager.Add(InGameMenuWindow.InGameMenuWindowId, new InGameMenuWindow(this.gameManager, this));
		this.gameManager.windowManager.Add(DebugMenuWindow.DebugMenuWindowId, new DebugMenuWindow(this.gameManager, this));
		this.gameManager.windowManager.Add(SpawnerWindow.WindowId, new SpawnerWindow(this.gameManager));
		this.gameManager.windowManager.Add(PlayerWindow.WindowName, new PlayerWindow(this.gameManager));
		this.gameManager.windowManager.Add(ChatWindow.WindowName, this.wdwBlockSelection);
		this.gameManager.windowManager.Add(VisibilityWindow.VisibilityWindowId, new VisibilityWindow());
		this.gameManager.windowManager.Add(PropertiesWindow.PropertiesWindowId, new PropertiesWindow());
		this.gameManager.windowManager.Add(EntitySpawnerWindow.WindowName, new EntitySpawnerWindow(this.gameManager));
		this.gameManager.windowManager.Add(CraftingWindow2.WindowName, new CraftingWindow2(this.gameManager));
		// ScoreBoard and Map are keyed by the enum's ToString text, the same key Start and Update
		// use to find them again.
		this.gameManager.windowManager.Add(EnumNGUIWindow.ScoreBoard.ToString(), new NGuiWindowBase(EnumNGUIWindow.ScoreBoard));
		this.gameManager.windowManager.Add(EnumNGUIWindow.Map.ToString(), new NGuiWindowBase(EnumNGUIWindow.Map));
		this.gameManager.windowManager.Add(InventoryWindowController.ControllerName, new InventoryWindowController(this.gameManager));
		this.gameManager.windowManager.Add(TabbedMenuWindow.InventoryWindowId, new TabbedMenuWindow(this.gameManager));
		this.wdwMessageView = new ChatMessageQueue(this.gameManager);
		this.currentDebugLevel = 0;
		this.NguiVoIPEnabled = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.VoiceTalkEnabled);
		// The GUIFPS must sit on this same GameObject, because the F8 handler and ToggleHUD write
		// to lHUDFPS directly.
		this.lHUDFPS = base.transform.GetComponent<GUIFPS>();
	}

	protected void Start()
	{
		this.windowScoreBoard = this.gameManager.windowManager.GetWindow(EnumNGUIWindow.ScoreBoard.ToString());
		// ShowGameView uses lblInfoText and both zombie-counter labels without checking for null,
		// whereas Update checks the tooltip label and texture before touching them.
		this.lblZombieCounter = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.ZombieCounter).GetComponent<UILabel>();
		this.lblZombieCounterLabel = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.ZombieCounterLabel).GetComponent<UILabel>();
		this.lblInfoText = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.InfoText).GetComponent<UILabel>();
		this.lblTooltipInfoText = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.TooltipLine).GetComponent<UILabel>();
		this.texTooltipImage = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.TooltipTexture).GetComponent<UITexture>();
	}

	protected void OnGUI()
	{
		// Until the game has started, no window sync, player HUD or game view happens.
		if (!this.gameManager.gameStatsManager.IsGameStarted())
		{
			return;
		}
		// The ShowWindow stat forces a window open and records it in lastShownWindow, and clearing
		// the stat closes that window. If the stat changes from A to B, B opens and is recorded,
		// while A is left open.
		string @string = GameStats.GetString(EnumGameStats.ShowWindow);
		if (@string != null && @string.Length > 0)
		{
			if (!this.gameManager.windowManager.IsWindowOpen(@string))
			{
				this.gameManager.windowManager.Open(@string, false);
				this.lastShownWindow = @string;
			}
		}
		else if (this.lastShownWindow != null)
		{
			this.gameManager.windowManager.Close(this.lastShownWindow);
			this.lastShownWindow = null;
		}
		// The player's OnHUD runs even when the HUD is disabled, because the IsHUDEnabled check
		// comes after it.
		if (this.gameManager.World.GetLocalPlayer() != null)
		{
			this.gameManager.World.GetLocalPlayer().OnHUD(this);
		}
		if (!this.IsHUDEnabled())
		{
			return;
		}
		// Only state 1 draws the game view. Any other value draws nothing further.
		switch (GameStats.GetInt(EnumGameStats.GameState))
		{
		case 1:
			this.ShowGameView();
			break;
		}
	}

	protected void Update()
	{
		// MyUpdate refreshes the isInput, isInputDown and isInputUp arrays read below. It runs
		// before the state check, so inputs stay current in state 0 too.
		CustomInputs.Instance.MyUpdate();
		if (GameStats.GetInt(EnumGameStats.GameState) == 0)
		{
			return;
		}
		// Escape is ignored in the web player. The first press closes any open windows, and a
		// press with none open toggles the in-game menu.
		if (Input.GetKeyDown(KeyCode.F1) || (!Application.isWebPlayer && Input.GetKeyDown(KeyCode.Escape)))
		{
			AudioManager.AudioManager.PlayButtonClick();
			if (!this.gameManager.windowManager.CloseAllOpenWindows())
			{
				this.gameManager.windowManager.SwitchVisible(InGameMenuWindow.InGameMenuWindowId);
			}
		}
		if (Input.GetKeyDown(KeyCode.F2))
		{
			this.bShowMessageView = !this.bShowMessageView;
		}
		if (Input.GetKeyDown(KeyCode.F3) && GamePrefs.GetBool(EnumGamePrefs.DebugMenuEnabled))
		{
			// Cycles through 0, 1, 2, 3. Any value above 0 makes ShowGameView draw ShowDebug1.
			this.currentDebugLevel = (this.currentDebugLevel + 1) % 4;
		}
		if (Input.GetKeyDown(KeyCode.F4))
		{
			Screen.fullScreen = !Screen.fullScreen;
		}
		if (Input.GetKeyDown(KeyCode.F5) && this.gameManager.World.GetLocalPlayer() != null && this.gameManager.World.GetLocalPlayer().Spawned && !this.gameManager.World.GetLocalPlayer().IsDead() && GamePrefs.GetBool(EnumGamePrefs.DebugMenuEnabled))
		{
			this.gameManager.World.GetLocalPlayer().SwitchFirstPersonView(true);
		}
		if (Input.GetKeyDown(KeyCode.F6) && GamePrefs.GetBool(EnumGamePrefs.DebugMenuEnabled))
		{
			this.gameManager.windowManager.SwitchVisible(SpawnerWindow.WindowId);
		}
		if (Input.GetKeyDown(KeyCode.F7))
		{
			this.ToggleHUD();
		}
		if (Input.GetKeyDown(KeyCode.F8))
		{
			// Without the debug menu the type cycles 0 and 1, with it 0, 1 and 2, and type 2 draws
			// the horde meter. For example, with debug on, 2 becomes (2+1)%3 = 0, which turns the
			// FPS display off. If debug is turned off while the type is 2, the next press gives
			// (2+1)%2 = 1.
			this.currentHUDType = (this.currentHUDType + 1) % ((!GamePrefs.GetBool(EnumGamePrefs.DebugMenuEnabled)) ? 2 : 3);
			this.lHUDFPS.bEnabled = !(this.currentHUDType == 0);
			this.lHUDFPS.bShowGraph = (this.currentHUDType == 3);
		}
		if (Input.GetKeyDown(KeyCode.F9))
		{
			AudioManager.AudioManager.PlayButtonClick();
			// DateTime.Now.ToString depends on the current culture. Slashes and colons become
			// dashes and spaces in the file name become underscores. The base path is joined
			// before that last replace, so it is left unchanged.
			string text = DateTime.Now.ToString().Replace("/", "-").Replace(":", "-");
			string filename = GameUtils.GetBasePath() + "/" + ("Alpha 9.0_" + text + ".png").Replace(" ", "_");
			Application.CaptureScreenshot(filename);
		}
		// Input 17 opens the console as modal on release. It is checked in every game state except
		// 0, before the state-1 gate below.
		if (CustomInputs.Instance.isInputUp[17] && !this.gameManager.m_GUIConsole.bIsWindowOpen)
		{
			this.gameManager.windowManager.Open(this.gameManager.m_GUIConsole, true);
		}
		// Everything below runs only while the game state is 1.
		if (GameStats.GetInt(EnumGameStats.GameState) != 1)
		{
			return;
		}
		// The scoreboard shows only while input 18 is held: it opens non-modal on press and closes
		// on release.
		if (CustomInputs.Instance.isInputDown[18] && !this.windowScoreBoard.bIsWindowOpen)
		{
			this.gameManager.windowManager.Open(this.windowScoreBoard, false);
		}
		else if (CustomInputs.Instance.isInputUp[18] && this.windowScoreBoard.bIsWindowOpen)
		{
			this.gameManager.windowManager.Close(this.windowScoreBoard);
		}
		// Inventory, Map and Creative open and close their windows; Chat opens the chat.
		this.switchWindowOnInput(10, TabbedMenuWindow.InventoryWindowId);
		this.switchWindowOnInput(12, EnumNGUIWindow.Map.ToString());
		this.switchWindowOnInput(14, CreativeMenuWindow.WindowName);
		// Chat opens only when no modal window is open, so it never stacks on the inventory, map
		// or creative menu.
		if (CustomInputs.Instance.isInputDown[13] && !this.gameManager.windowManager.IsModalWindowOpen())
		{
			this.gameManager.windowManager.Open(ChatWindow.WindowName, true);
		}
		// Debug and player controls are read only while no modal window is open.
		if (!this.gameManager.windowManager.IsModalWindowOpen())
		{
			DebugInterface.Instance.CheckAdditionalGameControls(this.gameManager.World);
			if (this.gameManager.World.GetLocalPlayer() != null)
			{
				this.gameManager.World.GetLocalPlayer().CheckControls();
			}
		}
		if (this.lblTooltipInfoText != null)
		{
			// Lerp with t = deltaTime * 3 eases the alpha toward ttAlpha. At 60 fps t is about
			// 0.05, so each frame closes about 5% of the remaining gap.
			this.lblTooltipInfoText.alpha = Mathf.Lerp(this.lblTooltipInfoText.alpha, this.ttAlpha, Time.deltaTime * 3f);
		}
		if (this.texTooltipImage != null)
		{
			this.texTooltipImage.alpha = Mathf.Lerp(this.texTooltipImage.alpha, this.ttAlpha, Time.deltaTime * 3f);
		}
		// DisplayTooltipText restarts the countdown only when it shows a queued line, giving each
		// line the timer's span before the next one.
		if (this.tooltipCountdown.HasPassed())
		{
			this.DisplayTooltipText();
		}
		// The voice indicator is shown only while input 22 is held, voice chat is enabled and no
		// modal window is open. Otherwise it is hidden every frame.
		if (CustomInputs.Instance.isInput[22] && GamePrefs.GetBool(EnumGamePrefs.OptionsVoiceChatEnabled) && !this.gameManager.windowManager.IsModalWindowOpen())
		{
			NGUIWindowManager.Instance.Show(this.NguiVoIPEnabled, true);
		}
		else
		{
			NGUIWindowManager.Instance.Show(this.NguiVoIPEnabled, false);
		}
	}

	// The input's press closes the window when it is open, else opens it as modal when no modal window is open.
	private void switchWindowOnInput(int _input, string _id)
	{
		// Acts on the press edge (isInputDown), so holding the key toggles the window once.
		if (!CustomInputs.Instance.isInputDown[_input])
		{
			return;
		}
		if (this.gameManager.windowManager.IsWindowOpen(_id))
		{
			this.gameManager.windowManager.Close(_id);
		}
		else if (!this.gameManager.windowManager.IsModalWindowOpen())
		{
			this.gameManager.windowManager.Open(_id, true);
		}
	}

	public void SetTooltipText(string _text)
	{
		this.SetTooltipText(_text, null);
	}

	/// <summary>
	/// The queue is created on first use. The key is localized first, then formatted with the
	/// single argument, then upper-cased, so the argument is upper-cased too. With a null _args the
	/// text is queued without formatting.
	/// </summary>
	public void SetTooltipText(string _text, string _args)
	{
		if (this.ttPrintQueue == null)
		{
			this.ttPrintQueue = new List<string>();
		}
		_text = Localization.Get(_text);
		if (_args != null)
		{
			_text = string.Format(_text, _args);
		}
		this.ttPrintQueue.Add(_text.ToUpper());
	}

	/// <summary>
	/// Lines are shown first in, first out. When the queue is empty, the compass returns and
	/// ttAlpha falls to 0 so Update fades the tooltip out. When a line is shown, its label alpha is
	/// set to 0 so it fades in toward 1, the compass is hidden, and the line is removed after it
	/// has been set.
	/// </summary>
	protected void DisplayTooltipText()
	{
		if (this.ttPrintQueue == null || this.ttPrintQueue.Count == 0)
		{
			NGUIWindowManager.Instance.Show(EnumNGUIWindow.PanelCompass, true);
			this.ttAlpha = 0f;
		}
		else
		{
			NGUIWindowManager.Instance.SetLabelText(EnumNGUIWindow.TooltipLine, this.ttPrintQueue[0]);
			this.lblTooltipInfoText.alpha = 0f;
			this.ttAlpha = 1f;
			NGUIWindowManager.Instance.Show(EnumNGUIWindow.PanelCompass, false);
			this.tooltipCountdown.ResetAndRestart();
			this.ttPrintQueue.RemoveAt(0);
		}
	}

	private void ShowGameView()
	{
		GUI.color = Color.white;
		// lastShownTimeDay caches gameTime so the label string is rebuilt only when world time
		// changes. "D2" pads the hour and minute, so 7 becomes "07".
		if (this.gameManager.World.gameTime != this.lastShownTimeDay)
		{
			string text = string.Format("Day: {0}   {1}:{2}", StaticDirectories.GetWorldDay(this.gameManager.World.gameTime), StaticDirectories.GetWorldHour(this.gameManager.World.gameTime).ToString("D2"), StaticDirectories.GetWorldMinute(this.gameManager.World.gameTime).ToString("D2"));
			NGUIWindowManager.Instance.SetLabelText(EnumNGUIWindow.DayAndTime, text);
			this.lastShownTimeDay = this.gameManager.World.gameTime;
		}
		// The counter runs only while the info text is inactive. "000" pads the count, so 5 shows
		// as "005". At 0 enemies the counter text is emptied and its caption hidden, while the
		// counter object stays active.
		if (!this.lblInfoText.gameObject.activeSelf && GameStats.GetBool(EnumGameStats.ShowZombieCounter))
		{
			if (!this.lblZombieCounter.gameObject.activeSelf)
			{
				this.lblZombieCounter.gameObject.SetActive(true);
				this.lblZombieCounterLabel.gameObject.SetActive(true);
			}
			if (GameStats.GetInt(EnumGameStats.EnemyCount) > 0)
			{
				this.lblZombieCounter.text = GameStats.GetInt(EnumGameStats.EnemyCount).ToString("000");
				if (!this.lblZombieCounterLabel.gameObject.activeSelf)
				{
					this.lblZombieCounterLabel.gameObject.SetActive(true);
				}
			}
			else
			{
				this.lblZombieCounter.text = string.Empty;
				this.lblZombieCounterLabel.gameObject.SetActive(false);
			}
		}
		// While the info time lasts, the info label replaces the zombie counter. Once it has
		// expired the label is hidden, and the counter block above reactivates on the next pass.
		if (this.infoTextEndTime >= Time.time)
		{
			if (!this.lblInfoText.gameObject.activeSelf)
			{
				this.lblInfoText.gameObject.SetActive(true);
				this.lblZombieCounter.gameObject.SetActive(false);
				this.lblZombieCounterLabel.gameObject.SetActive(false);
			}
			if (this.infoTextDirty)
			{
				this.lblInfoText.text = this.infoText;
			}
			this.infoTextDirty = true;
		}
		else if (this.lblInfoText.gameObject.activeSelf)
		{
			this.lblInfoText.gameObject.SetActive(false);
		}
		if (this.bShowMessageView)
		{
			// Draws the chat at x 15, y 135 (70 + 65), and flushes queued messages into it only
			// while the message view is shown.
			int num4 = 70;
			num4 += 65;
			this.wdwBlockSelection.DrawAtPosition(15f, num4);
			this.wdwMessageView.FlushToChatWindow();
		}
		if (this.currentDebugLevel > 0)
		{
			this.ShowDebug1();
		}
		if (this.currentHUDType == 2)
		{
			this.ShowDebugZombieHordeMeter();
		}
	}

	private void ShowDebugZombieHordeMeter()
	{
		// Thresholds: 80 or more is red, 50 up to 80 is yellow, below 50 is green. A meter of 65.3
		// shows "65.30 HORDE%" in yellow, in a box at half the screen height.
		if (GameStats.GetBool(EnumGameStats.ZombieHordeMeter) && this.gameManager != null && this.gameManager.World != null && this.gameManager.World.aiDirector != null)
		{
			float hordeMeter = this.gameManager.World.aiDirector.HordeMeter;
			if (hordeMeter >= 80f)
			{
				GUI.color = Color.red;
			}
			else if (hordeMeter >= 50f)
			{
				GUI.color = Color.yellow;
			}
			else
			{
				GUI.color = Color.green;
			}
			GUI.Box(new Rect(14f, (float)(Screen.height / 2), 120f, 23f), string.Format("{0:F2} HORDE%", hordeMeter));
		}
	}

	private void ShowDebug1()
	{
		// num is the y cursor starting at 50, and num2 is the 18-pixel step added after each drawn
		// line.
		int num = 50;
		int num2 = 18;
		World world = this.gameManager.World;
		EntityPlayer localPlayer = this.gameManager.World.GetLocalPlayer();
		IChunk chunk = null;
		if (localPlayer != null)
		{
			// The chunk stays null when there is no local player or GetChunkSync returns null, and
			// then the chunk lines below are skipped.
			chunk = world.GetChunkSync(localPlayer.chunkPosAddedEntityTo.x, localPlayer.chunkPosAddedEntityTo.z);
			Biome biomeStandingOn = localPlayer.biomeStandingOn;
			GameUtils.DrawOutlinedLabel(new Rect(10f, (float)num, 200f, 25f), string.Format("X/Y/Z: {0:F1}/{1:F1}/{2:F1}", localPlayer.position.x, localPlayer.position.y, localPlayer.position.z) + ((biomeStandingOn == null) ? string.Empty : (" Biome: " + biomeStandingOn)), GUIInGame.fpsStyle, Color.black, Color.white);
			num += num2;
		}
		if (chunk != null)
		{
			GameUtils.DrawOutlinedLabel(new Rect(10f, (float)num, 300f, 25f), string.Format("Chunk X/Z: {0}/{1}", chunk.X, chunk.Z), GUIInGame.fpsStyle, Color.black, Color.white);
			num += num2;
			// num3 sums the size of every mesh index. num3 / 1024 is integer division, so a total
			// of 5000 shows as 4.
			string text = "Tris sum: " + ((Chunk)chunk).GetTris();
			int num3 = 0;
			for (int i = 0; i < MeshDescription.meshes.Length; i++)
			{
				text = text + " [" + i + "]: " + ((Chunk)chunk).GetTrisInMesh(i);
				num3 += ((Chunk)chunk).GetSizeOfMesh(i);
			}
			GameUtils.DrawOutlinedLabel(new Rect(10f, (float)num, 300f, 25f), text + " Size: " + num3 / 1024 + "kB", GUIInGame.fpsStyle, Color.black, Color.white);
			num += num2;
		}
		int displayedChunkGameObjectsCount = this.gameManager.m_ChunkManager.GetDisplayedChunkGameObjectsCount();
		int count = this.gameManager.m_ChunkManager.GetFreeChunkGameObjects().Count;
		GameUtils.DrawOutlinedLabel(new Rect(10f, (float)num, 200f, 25f), string.Format("CGO: {0} Displayed: {1} Free: {2}", ChunkGameObject.InstanceCount, displayedChunkGameObjectsCount, count), GUIInGame.fpsStyle, Color.black, Color.white);
		num += num2;
		GameUtils.DrawOutlinedLabel(new Rect(10f, (float)num, 200f, 25f), ChunkMemoryPools.GetDebugInfo(), GUIInGame.fpsStyle, Color.black, Color.white);
		num += num2;
		GameUtils.DrawOutlinedLabel(new Rect(10f, (float)num, 400f, 25f), "Time scale: " + Time.timeScale, GUIInGame.fpsStyle, Color.black, Color.white);
		num += num2;
		GameUtils.DrawOutlinedLabel(new Rect(10f, (float)num, 400f, 25f), string.Concat(new object[]
		{
			"World Entities: ",
			world.Entities.Count,
			" (",
			Entity2.InstanceCount,
			") Z: ",
			GameStats.GetInt(EnumGameStats.EnemyCount)
		}), GUIInGame.fpsStyle, Color.black, Color.white);
		num += num2;
		GameUtils.DrawOutlinedLabel(new Rect(10f, (float)num, 400f, 25f), string.Concat(new object[]
		{
			"PathFinder: queued=",
			global::Legacy.PathFinderThread.Instance.GetWaitQueueCount(),
			" finished=",
			global::Legacy.PathFinderThread.Instance.GetFinishedPathsCount()
		}), GUIInGame.fpsStyle, Color.black, Color.white);
		num += num2;
		// GetTotalMemory(false) does not force a collection. Dividing by 1048576 with integer
		// division gives whole MB.
		GameUtils.DrawOutlinedLabel(new Rect(10f, (float)num, 400f, 25f), "Memory used: " + GC.GetTotalMemory(false) / 1048576L + "MB", GUIInGame.fpsStyle, Color.black, Color.yellow);
		num += num2;
		if (this.gameManager.GetActiveBlockTool() != null)
		{
			string debugOutput = this.gameManager.GetActiveBlockTool().GetDebugOutput();
			GameUtils.DrawOutlinedLabel(new Rect(10f, (float)num, 200f, 25f), debugOutput, GUIInGame.fpsStyle, Color.black, Color.white);
			num += num2;
		}
		if (localPlayer != null && localPlayer.inventory.holdingItemData != null && localPlayer.inventory.holdingItemData.hitInfo.bHitValid)
		{
			WorldRayHitInfoExt hitInfo = localPlayer.inventory.holdingItemData.hitInfo;
			// Holding Left Shift shows the inside block position of the hit instead of the outside
			// one.
			Vector3i blockPos = (!Input.GetKey(KeyCode.LeftShift)) ? hitInfo.blockPosOutside : hitInfo.blockPosInside;
			GameUtils.DrawOutlinedLabel(new Rect(10f, (float)num, 400f, 25f), "Focused pos: " + blockPos, GUIInGame.fpsStyle, Color.black, Color.white);
			num += num2;
			int x = blockPos.x;
			int y = blockPos.y;
			int z = blockPos.z;
			// Only a y of 0 to 255 is looked up in the world. Outside that range, only the focused
			// position line is drawn.
			if (y >= 0 && y < 256)
			{
				BlockValue block = this.gameManager.World.GetBlock(blockPos);
				GameUtils.DrawOutlinedLabel(new Rect(10f, (float)num, 400f, 25f), "Block name/tag: " + Block.BlocksById[block.type].GetBlockNameForTexture(block.meta) + "/" + hitInfo.blockTag, GUIInGame.fpsStyle, Color.black, Color.white);
				num += num2;
				GameUtils.DrawOutlinedLabel(new Rect(10f, (float)num, 400f, 25f), "Block: " + block.ToString(), GUIInGame.fpsStyle, Color.black, Color.white);
				num += num2;
				GameUtils.DrawOutlinedLabel(new Rect(10f, (float)num, 400f, 25f), string.Concat(new object[]
				{
					"Light: emit=",
					Block.BlocksById[block.type].GetBlockLight(block),
					" opac=",
					Block.BlockHardnessById[block.type],
					" sun=",
					this.gameManager.World.GetLight(x, y, z, Chunk.LIGHT_TYPE.SUN),
					" blk=",
					this.gameManager.World.GetLight(x, y, z, Chunk.LIGHT_TYPE.BLOCK)
				}), GUIInGame.fpsStyle, Color.black, Color.white);
			}
		}
	}

	public bool IsHUDEnabled()
	{
		// The HUD counts as enabled when F7 has not disabled it and either there is no local
		// player or the player's inventory does not disable it.
		return !this.isHUDDisabled && (this.gameManager.World.GetLocalPlayer() == null || !this.gameManager.World.GetLocalPlayer().inventory.IsHUDDisabled());
	}

	private void ToggleHUD()
	{
		// Flips the FPS display and all NGUI windows together, overriding whatever the F8 handler
		// last set on lHUDFPS.bEnabled.
		this.isHUDDisabled = !this.isHUDDisabled;
		this.lHUDFPS.bEnabled = !this.isHUDDisabled;
		NGUIWindowManager.Instance.ShowAll(!this.isHUDDisabled);
	}

	public void ShowMessageView(bool _b)
	{
		this.bShowMessageView = _b;
	}

	/// <summary>
	/// The text is localized, and the end time is now plus the given seconds. For example, at
	/// Time.time 100 with 3, the text shows while Time.time is at most 103. infoTextDirty is
	/// cleared, so the first OnGUI pass after this skips writing the label text and sets the flag
	/// again.
	/// </summary>
	public void ShowInfoText(string _txt, int _timeInSec)
	{
		this.infoText = Localization.Get(_txt);
		this.infoTextEndTime = Time.time + (float)_timeInSec;
		this.infoTextDirty = false;
	}

	/// <summary>
	/// Awake sets its font and bold style, but no font size.
	/// </summary>
	public static GUIStyle guiStyleHUDEntityName = new GUIStyle();

	private static GUIStyle fpsStyle = new GUIStyle();

	public Texture2D CrosshairTexture;

	public Texture2D CrosshairAiming;

	public Texture2D[] overlayDamageTextures = new Texture2D[8];

	public Texture2D[] overlayDamageBloodDrops = new Texture2D[3];

	public Texture2D[] StealthIcons = new Texture2D[5];

	public Texture2D[] StealthOverlays = new Texture2D[2];

	public Transform FocusCube;

	/// <summary>
	/// Debug overlay level, 0 to 3, stepped by F3.
	/// </summary>
	private int currentDebugLevel;

	protected GameManager gameManager;

	public ChatMessageQueue wdwMessageView;

	private GuiWindow windowScoreBoard;

	private static Font font;

	private bool isHUDDisabled;

	/// <summary>
	/// HUD mode stepped by F8: 0 hides FPS and 2 adds the horde meter.
	/// </summary>
	private int currentHUDType;

	private GuiWindow wdwBlockSelection;

	private UILabel lblZombieCounter;

	private UILabel lblInfoText;

	private UILabel lblTooltipInfoText;

	private UILabel lblZombieCounterLabel;

	private UITexture texTooltipImage;

	private string infoText;

	private float infoTextEndTime;

	/// <summary>
	/// Target alpha, 0 or 1, that Update eases the tooltip label and texture toward.
	/// </summary>
	private float ttAlpha;

	private bool infoTextDirty;

	private string lastShownWindow;

	private Transform NguiVoIPEnabled;

	private GUIFPS lHUDFPS;

	/// <summary>
	/// Starts at 0, so the day/time label is first written once gameTime differs from 0.
	/// </summary>
	private ulong lastShownTimeDay;

	/// <summary>
	/// Null until the first SetTooltipText call, and DisplayTooltipText treats null like an empty
	/// queue.
	/// </summary>
	private List<string> ttPrintQueue;

	/// <summary>
	/// The chat message view starts visible. F2 and ShowMessageView change it.
	/// </summary>
	private bool bShowMessageView = true;

	/// <summary>
	/// A 5-second timer that spaces the tooltip lines shown by DisplayTooltipText.
	/// </summary>
	private CountdownTimer tooltipCountdown = new CountdownTimer(5f);
}
