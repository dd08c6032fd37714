/*
 * Exercises the running game's in-world windows, map objects, audio and sky through the shared
 * "Game" fixture, driving everything by stepping frames. Each test sets up state, such as flat
 * chunks, a spawned local player or a window opened through GUIWindowManager or NGUIWindowManager.
 * It then feeds simulated input by setting GUI.clicked, GUI.typed, Event.current or
 * Input.keysHeld, and runs either a fixed number of frames or game.RunFrames until a condition
 * holds. The fixture's world, managers and singletons are shared by the whole collection, so most
 * tests undo their changes in a finally block by removing players, closing windows and restoring
 * flags and time. Tests that need ground each load their own chunk at x indices 90 to 108 along z
 * index 90, so their blocks sit apart.
 */
using System.Collections.Generic;
using System.Reflection;
using AudioManager;
using UnityEngine;
using Xunit;

/// <summary>
/// The in-game world's windows, map objects, audio and sky, in the running game's scene as the player builds it.
/// What needs a player that this machine plays puts one into the world and takes it out again.
/// </summary>
[Collection("Game")]
public class InGameWorldTests
{
	/// <summary>
	/// Static because xUnit builds a new instance of the class for each test; the counter keeps
	/// every spawned local player's id distinct across tests, e.g. 9700 for the first and 9701 for
	/// the next.
	/// </summary>
	private static int spawned;
	/// <summary>
	/// Shared with the rest of the "Game" collection, so its World and GameManager are the live
	/// ones that every test in it changes.
	/// </summary>
	private GameFixture game;

	public InGameWorldTests(GameFixture _game)
	{
		this.game = _game;
	}

	/// <summary>
	/// Creates a bare EntityPlayerLocal on a new GameObject and spawns it at _pos; callers hand it
	/// to remove in a finally so later tests don't find it in the world.
	/// </summary>
	private EntityPlayerLocal spawnLocalPlayer(Vector3 _pos)
	{
		EntityPlayerLocal player = new GameObject("LocalPlayer").AddComponent<EntityPlayerLocal>();
		player.entityId = 9700 + InGameWorldTests.spawned++;
		// Gives a name such as "Local9700"; the radial menu test turns this name into an owner id,
		// and the chat test expects it before each sent line.
		player.EntityName = "Local" + player.entityId;
		player.SetPosition(_pos);
		this.game.World.SpawnEntityInWorld(player, true);
		return player;
	}

	/// <summary>
	/// Undoes a spawn of any entity: it drops the entity from the world by id, then destroys its
	/// GameObject.
	/// </summary>
	private void remove(Entity2 _entity)
	{
		this.game.World.RemoveEntity(_entity.entityId);
		Object.Destroy(_entity.gameObject);
	}

	// The lines the console window shows.
	private List<string> consoleLog()
	{
		return LoginRoundTests.ConsoleLines(this.game.GameManager.m_GUIConsole);
	}

	/// <summary>
	/// Steps exactly _count frames with no condition, and zero runs none; it is used where one
	/// frame is enough for a click or key to be handled, unlike game.RunFrames, which keeps going
	/// until its condition holds.
	/// </summary>
	private void frames(int _count)
	{
		for (int i = 0; i < _count; i++)
		{
			PlayerLoop.RunFrame();
		}
	}

	[Fact]
	public void MapObjectsAreKeptByTypeAndKeyAndBlipsFadeAway()
	{
		MapObjectManager map = this.game.World.objectsOnMap;
		List<string> events = new List<string>();
		// Records each change as type, then + or -, then key, so the exact order of adds and
		// removes can be compared.
		MapObjectManager.MapObjectListChangedDelegate listener = (_type, _o, _added) => events.Add(_type + (_added ? "+" : "-") + _o.key);
		map.ChangedDelegates += listener;
		try
		{
			map.Add(new MapObjectBackpack(new Vector3(10, 60, 20), 7));
			map.Add(new MapObjectMarker(new Vector3(-5, 60, 3), 7));
			// The same key again replaces the backpack: removed, then added.
			map.Add(new MapObjectBackpack(new Vector3(11, 60, 21), 7));
			Assert.Single(map.GetList(EnumMapObjectType.Backpack));
			Assert.Equal(new Vector3(11, 60, 21), map.GetList(EnumMapObjectType.Backpack)[0].GetPosition());
			Assert.True(map.GetList(EnumMapObjectType.MapMarker)[0].IsOnCompass());
			map.Remove(EnumMapObjectType.Backpack, 7);
			// Key 8 was never added, so this remove raises no event, as the expected list shows.
			map.Remove(EnumMapObjectType.Backpack, 8);
			map.Remove(EnumMapObjectType.MapMarker, 7);
			// Trace: backpack 7 added, marker 7 added, the second backpack 7 removes and re-adds,
			// then backpack 7 and marker 7 are removed; that makes six events in all.
			Assert.Equal(new string[] { "Backpack+7", "MapMarker+7", "Backpack-7", "Backpack+7", "Backpack-7", "MapMarker-7" }, events.ToArray());
		}
		finally
		{
			// Unhooked in finally so the shared map manager stops calling into this test's list
			// even if an assertion throws.
			map.ChangedDelegates -= listener;
		}
		// A smell's blip grows and, once its time is up, fades out as the game ticks it.
		BlipCollection blips = this.game.World.Blips;
		blips.DisplaySmellBlip(new Vector3(1, 60, 1), 10f, 0f, 0.05f);
		BlipMapObject blip = blips.ActiveBlips[blips.ActiveBlips.Count - 1];
		Assert.Equal(100f, blip.speed);
		// Waits frame by frame until the game's own tick has taken the blip out of ActiveBlips.
		this.game.RunFrames(null, () => !blips.ActiveBlips.Contains(blip));
	}

	[Fact]
	public void TheChatPanelShowsLinesAndFadesThemWhenHidden()
	{
		NGuiWindowChat chat = Object.FindObjectOfType<NGuiWindowChat>();
		// The newline in the message becomes a space in the shown line, as the assertion below
		// expects.
		chat.AddLine("Bob", "hi\nthere");
		// An empty name gives a line with no name prefix and a different colour, checked below.
		chat.AddLine(string.Empty, "server says");
		List<string> lines = chat.chatOutput.paragraphs;
		// The newest lines are at the end of paragraphs, so the two just added are read from the
		// back.
		Assert.Equal("[ffffff]Bob: [-] [ffffff]hi there[-]", lines[lines.Count - 2]);
		Assert.Equal("[ffffaa]server says[-]", lines[lines.Count - 1]);
		chat.ShowAll();
		Assert.True(chat.chatInput.gameObject.activeSelf);
		// After hiding the input, the output label is still at full alpha; the fade only appears
		// once frames run.
		chat.HideAllButText();
		Assert.False(chat.chatInput.gameObject.activeSelf);
		Assert.Equal(1f, chat.chatOutputLabel.color.a);
		// Five seconds after the panel is hidden its text starts to fade.
		this.game.RunFrames(null, () => chat.chatOutputLabel.color.a < 1f);
	}

	[Fact]
	public void TheConsoleWindowRunsTheTypedCommandAndLogsIt()
	{
		ConsoleSdtd console = this.game.GameManager.m_GUIConsole;
		GUIWindowManager wm = this.game.GameManager.windowManager;
		// The command toggles this flag, so its value is saved first, compared to its negation and
		// restored in finally.
		bool before = AudioManager.AudioManager.DebugOutput;
		wm.Open(console, true);
		try
		{
			// GUI.typed and Event.current stand in for the keyboard: the text is typed and Return
			// is held for one frame.
			GUI.typed = "sounddebug";
			Event.current.keyCode = KeyCode.Return;
			this.frames(1);
			// Cleared straight after the frame so Return is not seen again later; the finally
			// clears it too in case an assertion throws first.
			Event.current.keyCode = KeyCode.None;
			Assert.Equal(!before, AudioManager.AudioManager.DebugOutput);
			// The console echoes the run command into its log after "> ".
			Assert.Contains(this.consoleLog(), _t => _t.EndsWith("> sounddebug"));
		}
		finally
		{
			Event.current.keyCode = KeyCode.None;
			AudioManager.AudioManager.DebugOutput = before;
			wm.Close(console);
		}
	}

	[Fact]
	public void TheDecalWindowWritesTheBlockOnOk()
	{
		World world = this.game.World;
		// Block (1444, 61, 1444) is x and z 4 within chunk (90, 90), since 90*16+4 = 1444; its
		// value is kept to compare after Ok.
		WorldBlockTests.LoadFlatChunks(world, 90, 90);
		Vector3i pos = new Vector3i(90 * 16 + 4, 61, 90 * 16 + 4);
		BlockValue ground = world.GetBlock(pos);
		GUIWindowManager wm = this.game.GameManager.windowManager;
		DecalEditWindow window = (DecalEditWindow)wm.GetWindow(DecalEditWindow.DecalWindowName);
		window.SetBlock(pos, BlockFace.North);
		wm.Open(window, false);
		// Clicking the toggle keeps the window open, and Ok then closes it; the block's raw data
		// afterwards must equal what was read before.
		GUI.clicked = " Decal on";
		this.frames(1);
		Assert.True(wm.IsWindowOpen(DecalEditWindow.DecalWindowName));
		GUI.clicked = "Ok";
		this.frames(1);
		Assert.False(wm.IsWindowOpen(DecalEditWindow.DecalWindowName));
		Assert.Equal(ground.rawData, world.GetBlock(pos).rawData);
	}

	[Fact]
	public void TheRadialMenuOffersTheEnabledCommandsAndRunsTheHoveredOne()
	{
		World world = this.game.World;
		WorldBlockTests.LoadFlatChunks(world, 93, 90);
		Vector3i pos = new Vector3i(93 * 16 + 4, 62, 90 * 16 + 4);
		// Placed with SetBlockRPC so a tile entity exists at pos, which is then cast to
		// SecureTileEntity2.
		world.SetBlockRPC(pos, Block.GetBlockValueByName("lockedChest"));
		// The player stands two blocks east of the chest.
		EntityPlayerLocal player = this.spawnLocalPlayer(pos.ToVector3() + new Vector3(2, 0, 0));
		SecureTileEntity2 chest = (SecureTileEntity2)world.GetTileEntity(pos);
		// The owner is this player's id from the Authenticator, so the chest belongs to the player
		// the menu is built for.
		chest.SetOwner(SingletonMonoBehaviour<Authenticator>.Instance.GetPlayerId(player.EntityName));
		KeyCode key = CustomInputs.Instance.inputKey[8];
		// Holds the key at slot 8 both as raw input and in CustomInputs; the hovered item runs
		// once both are released below.
		Input.keysHeld.Add(key);
		CustomInputs.Instance.isInput[8] = true;
		try
		{
			NGUIWindowManager.Instance.Open(EnumNGUIWindow.RadialMenu);
			NGuiRadialContextMenu menu = NGuiRadialContextMenu.Instance;
			menu.SetCurrentBlockData(world, pos, 0, world.GetBlock(pos), player);
			// Open, lock and the keypad are offered (not unlock, as it is not locked), after a moment.
			this.game.RunFrames(null, () => menu.menuItem[0].gameObject.activeSelf);
			Assert.True(menu.menuItem[2].gameObject.activeSelf);
			Assert.False(menu.menuItem[3].gameObject.activeSelf);
			// Item 1 is hovered; releasing the held key and running one frame runs it, which locks
			// the chest and closes the menu.
			menu.menuItem[1].gameObject.SendMessage("OnHover", true);
			Input.keysHeld.Remove(key);
			CustomInputs.Instance.isInput[8] = false;
			this.frames(1);
			Assert.True(chest.IsLocked());
			Assert.False(NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.RadialMenu));
		}
		finally
		{
			// Released again in case an assertion threw while the key was held; the chest block is
			// then set back to air.
			Input.keysHeld.Remove(key);
			CustomInputs.Instance.isInput[8] = false;
			this.remove(player);
			world.SetBlockRPC(pos, BlockValue.Air);
		}
	}

	[Fact]
	public void TheServerPassesAPlayersSoundToWhoCanHearItAndTheClientPlaysAndStopsIt()
	{
		World world = this.game.World;
		// These are plain EntityPlayer objects rather than local players, placed 5 and 30 blocks
		// from the source along x.
		EntityPlayer source = new GameObject("Source").AddComponent<EntityPlayer>();
		EntityPlayer near = new GameObject("Near").AddComponent<EntityPlayer>();
		EntityPlayer far = new GameObject("Far").AddComponent<EntityPlayer>();
		source.entityId = 9750;
		near.entityId = 9751;
		far.entityId = 9752;
		source.SetPosition(new Vector3(0, 60, 0));
		near.SetPosition(new Vector3(5, 60, 0));
		far.SetPosition(new Vector3(30, 60, 0));
		world.SpawnEntityInWorld(source, true);
		world.SpawnEntityInWorld(near, true);
		world.SpawnEntityInWorld(far, true);
		bool debug = AudioManager.AudioManager.DebugOutput;
		// The suppression messages are read from the console log, so debug output is forced on
		// here and restored in finally.
		AudioManager.AudioManager.DebugOutput = true;
		try
		{
			// The door is heard 20 blocks away, once a second: each other player's view lets through what it may hear.
			world.audioManager.PlaySoundFromPlayer(source.entityId, source, "UseActions/open_door_wood", EnumSoundPlayMode.OneShot);
			// Played twice: the near player's view lets the first through and suppresses the
			// second once for the rate limit, while the far one, 30 away, drops it as too far; the
			// source gets no view message at all.
			world.audioManager.PlaySoundFromPlayer(source.entityId, source, "UseActions/open_door_wood", EnumSoundPlayMode.OneShot);
			List<string> log = this.consoleLog();
			Assert.Contains(log, _t => _t.EndsWith("AudioManagerClientView(9752): 'UseActions/open_door_wood' was suppressed because it is too far away."));
			Assert.Single(log.FindAll(_t => _t.EndsWith("AudioManagerClientView(9751): 'UseActions/open_door_wood' was suppressed (rate limit exceeded).")));
			Assert.DoesNotContain(log, _t => _t.Contains("AudioManagerClientView(9750)"));
			// A client plays what the server sends from the entity's audio source: a loop until it is stopped.
			AudioManager.AudioManager client = new AudioManager.AudioManager(world, false);
			client.PlayLocalSound(source, "itemdropped", EnumSoundPlayMode.Loop);
			AudioSource audio = source.GetComponent<AudioSource>();
			Assert.True(audio.isPlaying && audio.loop);
			// LoopStop takes no sound name and stops the loop started on the same source.
			client.PlayLocalSound(source, null, EnumSoundPlayMode.LoopStop);
			Assert.False(audio.isPlaying);
		}
		finally
		{
			AudioManager.AudioManager.DebugOutput = debug;
			this.remove(source);
			this.remove(near);
			this.remove(far);
		}
	}

	/// <summary>
	/// In the game's scene, loaded anew as the dedicated start loads it, the music plays its clip in a loop while
	/// the game runs, and ends once the console's gameover ends the game.
	/// </summary>
	[Fact]
	public void TheMusicPlaysWhileTheGameRunsAndEndsWhenTheGameIsOver()
	{
		// Disconnects and reloads the dedicated scene, which replaces the shared GameManager; the
		// field is cleared so RunFrames waits until a new one with a World is found.
		Network.Disconnect();
		PlayerLoop.LoadScene(Program.SceneDedicated);
		this.game.GameManager = null;
		// The action looks the GameManager up on each pass until the condition sees one with a
		// World.
		this.game.RunFrames(() => this.game.GameManager = Object.FindObjectOfType<GameManager>(), () => this.game.GameManager != null && this.game.GameManager.World != null);
		try
		{
			this.frames(3);
			// A destroyed Unity object converts to false, so the same test is later used to wait
			// for the music object to go away.
			Assert.True(BackgroundMusicMono.Instance);
			AudioSource audio = BackgroundMusicMono.Instance.GetComponent<AudioSource>();
			Assert.True(audio.isPlaying && audio.loop);
			Assert.Same(BackgroundMusicMono.Instance.backgroundMusicClip, audio.clip);
			Assert.True(AudioListener.volume <= 1f);
			// The command is only queued, so the game ends as frames run.
			this.game.GameManager.m_GUIConsole.QueueCommand("gameover");
			this.game.RunFrames(null, () => !BackgroundMusicMono.Instance);
		}
		finally
		{
			// Starts the game again so the rest of the collection has a running game.
			this.game.GameManager.GetGameStateManager().StartGame(true);
		}
	}

	[Fact]
	public void TheSkyFollowsTheWorldsTimeAndBlendsToTheBiomeThePlayerStandsIn()
	{
		World world = this.game.World;
		// Two blends, biome 1 and biome 3, each at full intensity, are given to the adjacent
		// chunks 96 and 97 so the player can walk from one into the other.
		AtmosphereBlend forest = new AtmosphereBlend();
		forest.m_lastBiomeId_id0 = 1;
		forest.m_biomeIntensity_id0 = 1f;
		AtmosphereBlend desert = new AtmosphereBlend();
		desert.m_lastBiomeId_id0 = 3;
		desert.m_biomeIntensity_id0 = 1f;
		WorldBlockTests.LoadFlatChunks(world, 96, 90).ResetBiomeIntensity(forest);
		world.ChunkCache.GetChunkSync(97, 90).ResetBiomeIntensity(desert);
		// The player starts at the centre of chunk (96, 90): 96*16+8 = 1544 and 90*16+8 = 1448.
		EntityPlayerLocal player = this.spawnLocalPlayer(new Vector3(96 * 16 + 8, 62, 90 * 16 + 8));
		ulong time = world.gameTime;
		Transform env = GameObject.Find("WorldEnvironment").transform;
		Transform sun = env.Find("Lights/Sun");
		Transform moon = env.Find("Lights/Moon");
		try
		{
			// Noon (time 0 is 8 o'clock): the sun shines, the moon's light is off.
			world.gameTime = 4000;
			this.frames(2);
			Assert.True(sun.gameObject.activeSelf);
			Assert.False(moon.gameObject.activeSelf);
			Assert.True(sun.light.intensity > 0.9f);
			// The orbit object sits at the player's position.
			Assert.Equal(player.position, env.Find("LocalPlayerOrbit").position);
			// In the desert the horizon's sky turns from the forest's blue to the desert's sand.
			player.SetPosition(new Vector3(97 * 16 + 8, 62, 90 * 16 + 8));
			Material horizon = env.Find("LocalPlayerOrbit/Horizon").renderer.material;
			// Time is set back to 4000 on each pass so the sky stays at noon while the horizon
			// blends; the wait ends when the top colour has more red than blue.
			this.game.RunFrames(() => world.gameTime = 4000, () => horizon.GetColor("_ColorTop").r > horizon.GetColor("_ColorTop").b);
			// Midnight: the moon's light, and the sky light darkened.
			world.gameTime = 16000;
			this.frames(2);
			Assert.False(sun.gameObject.activeSelf);
			Assert.True(moon.gameObject.activeSelf);
			// The darkening is checked as SkylightSubtracted rising above 5.
			Assert.True(world.SkylightSubtracted > 5);
		}
		finally
		{
			// gameTime was saved before and is restored so other tests see the world's own time.
			world.gameTime = time;
			this.remove(player);
		}
	}

	[Fact]
	public void TheFullMapShowsTheExploredChunksAndTheMarkers()
	{
		World world = this.game.World;
		WorldBlockTests.LoadFlatChunks(world, 99, 90);
		EntityPlayerLocal player = this.spawnLocalPlayer(new Vector3(99 * 16 + 8, 62, 90 * 16 + 8));
		Transform map = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Map);
		try
		{
			// The player's map takes in the chunks round it as the game runs.
			this.frames(1);
			// One frame is enough for the observer's map database to hold the key of the chunk the
			// player stands in.
			Assert.True(player.ChunkObserver.mapDatabase.Contains(WorldChunkCache.MakeChunkKey(99, 90)));
			world.objectsOnMap.Add(new MapObjectMarker(player.position + new Vector3(10, 0, 10), 31));
			NGUIWindowManager.Instance.Open(EnumNGUIWindow.Map);
			this.frames(2);
			// Reads the map's texture and counts fully opaque pixels as painted; at least 9 × 256
			// = 2304 must be.
			Texture2D tiles = (Texture2D)map.Find("Map").GetComponent<UITexture>().material.GetTexture("_MainTex");
			int painted = 0;
			foreach (Color32 c in tiles.GetPixels32())
			{
				painted += (c.a == 255) ? 1 : 0;
			}
			Assert.True(painted >= 9 * 256);
			Assert.Contains(map.Find("Sprites").GetComponentsInChildren<UISprite>(), _s => _s.spriteName == "map_waypoint");
			// Removing the marker must take the waypoint sprite off within two frames; the finally
			// removes it again in case an assertion threw first.
			world.objectsOnMap.Remove(EnumMapObjectType.MapMarker, 31);
			this.frames(2);
			Assert.DoesNotContain(map.Find("Sprites").GetComponentsInChildren<UISprite>(), _s => _s.spriteName == "map_waypoint");
		}
		finally
		{
			world.objectsOnMap.Remove(EnumMapObjectType.MapMarker, 31);
			NGUIWindowManager.Instance.Close(EnumNGUIWindow.Map);
			this.remove(player);
		}
	}

	[Fact]
	public void TheMinimapFollowsTheLocalPlayerAndZoomsInWhileCrouching()
	{
		EntityPlayerLocal player = this.spawnLocalPlayer(new Vector3(200, 62, -300));
		// mapMiddlePos and zoomScale are non-public fields of NGuiMapBase, so they are read by
		// reflection.
		NGuiMinimap map = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.PanelCompass).Find("Minimap").GetComponent<NGuiMinimap>();
		FieldInfo middle = typeof(NGuiMapBase).GetField("mapMiddlePos", BindingFlags.Instance | BindingFlags.NonPublic);
		FieldInfo zoom = typeof(NGuiMapBase).GetField("zoomScale", BindingFlags.Instance | BindingFlags.NonPublic);
		try
		{
			// The compass panel with the minimap shows once the game runs; the map is centred on the player, where
			// the ground it stands on has put it.
			this.game.RunFrames(null, () => map.gameObject.activeInHierarchy && (Vector2)middle.GetValue(map) == new Vector2(player.position.x, player.position.z));
			player.SetPosition(new Vector3(250, 62, -320));
			this.frames(1);
			Assert.Equal(new Vector2(player.position.x, player.position.z), (Vector2)middle.GetValue(map));
			// The player must stay within half a block of the set position after the ground has
			// placed it.
			Assert.True((player.position - new Vector3(250, 62, -320)).magnitude < 0.5f);
			// Standing, the zoom is 0.1 to three decimals; crouching must take it below 0.095 as
			// frames run.
			Assert.Equal(0.1f, (float)zoom.GetValue(map), 3);
			player.Crouching = true;
			this.game.RunFrames(null, () => (float)zoom.GetValue(map) < 0.095f);
		}
		finally
		{
			player.Crouching = false;
			this.remove(player);
		}
	}

	[Fact]
	public void AChatLineGoesOutAndComesBackIntoTheChatWindow()
	{
		EntityPlayerLocal player = this.spawnLocalPlayer(new Vector3(0, 70, 0));
		GUIWindowManager wm = this.game.GameManager.windowManager;
		NGuiWindowChat chat = Object.FindObjectOfType<NGuiWindowChat>();
		try
		{
			wm.Open(ChatWindow.WindowName, false);
			Assert.True(chat.chatInput.gameObject.activeSelf);
			// The newline reaches the chat as a space, as in the expected line.
			chat.chatInput.value = "hello\nall";
			// OnChatInput is called directly rather than from an input event, so UIInput.current
			// is set for the call and cleared after.
			UIInput.current = chat.chatInput;
			chat.OnChatInput();
			UIInput.current = null;
			Assert.False(wm.IsWindowOpen(ChatWindow.WindowName));
			Assert.False(chat.chatInput.gameObject.activeSelf);
			// The line only comes back through the game as frames run, after the player's name.
			this.game.RunFrames(null, () => chat.chatOutput.paragraphs.Contains("[ffffff]" + player.EntityName + ": [-] [ffffff]hello all[-]"));
		}
		finally
		{
			this.remove(player);
		}
	}

	[Fact]
	public void TheDebugMenuRecalculatesStabilityAndAddsALightWhereThePlayerLooks()
	{
		World world = this.game.World;
		Chunk chunk = WorldBlockTests.LoadFlatChunks(world, 102, 90);
		// Stability at (3, 10, 3) is set to 2, and the recalculation must bring it to 15.
		chunk.SetStability(3, 10, 3, 2);
		EntityPlayerLocal player = this.spawnLocalPlayer(new Vector3(102 * 16 + 3.5f, 64, 90 * 16 + 3.5f));
		// A pitch of 90 looks straight down.
		player.rotation = new Vector3(90, 0, 0);
		GUIWindowManager wm = this.game.GameManager.windowManager;
		wm.Open(DebugMenuWindow.DebugMenuWindowId, false);
		try
		{
			GUI.clicked = "Recalc stability";
			this.frames(1);
			Assert.Equal(15, chunk.GetStability(3, 10, 3));
			GUI.clicked = "Add Light";
			this.frames(1);
			Light light = null;
			// A light at y 62 with range 15 counts as the added one, and the last match wins; it
			// is destroyed afterwards so it does not stay in the scene.
			foreach (Light l in Object.FindObjectsOfType(typeof(Light)))
			{
				light = (l.transform.position.y == 62f && l.range == 15f) ? l : light;
			}
			Assert.NotNull(light);
			Object.Destroy(light.gameObject);
		}
		finally
		{
			wm.Close(DebugMenuWindow.DebugMenuWindowId);
			this.remove(player);
		}
	}

	[Fact]
	public void TheSpawnerWindowSpawnsWhereTheCameraLooksAndPlacesAStartPoint()
	{
		World world = this.game.World;
		WorldBlockTests.LoadFlatChunks(world, 105, 90);
		Transform camera = Camera.main.transform;
		// The camera is over the centre of chunk (105, 90), at 1688.5 and 1448.5, 70 high and
		// pitched 90 to look down.
		camera.position = new Vector3(105 * 16 + 8.5f, 70, 90 * 16 + 8.5f);
		camera.eulerAngles = new Vector3(90, 0, 0);
		GUIWindowManager wm = this.game.GameManager.windowManager;
		int entities = world.Entities.Count;
		wm.Open(SpawnerWindow.WindowId, false);
		try
		{
			GUI.clicked = "zombie01";
			this.frames(1);
			// The new entity is taken from the end of world.Entities, and the count must rise by
			// exactly one.
			Entity2 zombie = world.Entities[world.Entities.Count - 1];
			Assert.Equal(entities + 1, world.Entities.Count);
			// The zombie appears at y 63 under the camera, while the start point is placed at the
			// whole-number spot (1688, 62, 1448).
			Assert.Equal(new Vector3(105 * 16 + 8.5f, 63, 90 * 16 + 8.5f), zombie.position);
			this.remove(zombie);
			GUI.clicked = "Level Start Point";
			this.frames(1);
			List<SpawnPoint> points = this.game.GameManager.ChunkProvider.GetSpawnPointList();
			Assert.Equal(new Vector3(105 * 16 + 8, 62, 90 * 16 + 8), points[points.Count - 1].spawnPosition.position);
		}
		finally
		{
			wm.Close(SpawnerWindow.WindowId);
			// The camera is reset to zero position and angles, not to where it was.
			camera.position = Vector3.zero;
			camera.eulerAngles = Vector3.zero;
		}
	}

	[Fact]
	public void TheVisibilityAndPropertiesWindowsActOnTheSelectionBoxCategories()
	{
		GUIWindowManager wm = this.game.GameManager.windowManager;
		// The category's visibility is saved so it can be restored; clicking its label, which has
		// a leading space, toggles it.
		bool visible = SelectionBoxManager.Instance.IsVisible("EntitySpawner");
		wm.Open(VisibilityWindow.VisibilityWindowId, false);
		GUI.clicked = " EntitySpawner";
		this.frames(1);
		wm.Close(VisibilityWindow.VisibilityWindowId);
		Assert.Equal(!visible, SelectionBoxManager.Instance.IsVisible("EntitySpawner"));
		SelectionBoxManager.Instance.SetVisible("EntitySpawner", visible);
		// With a spawner selected, asking for properties opens the spawner's own window instead.
		WorldBlockTests.LoadFlatChunks(this.game.World, 108, 90);
		StaticEntitySpawnerDecorator decorator = this.game.GameManager.ChunkProvider.GetDynamicEntitySpawnerDecorator();
		// Adds a spawner 4 blocks each way at (1730, 62, 1442); the returned name is used to
		// select it and to delete it in finally.
		string name = decorator.Add(new EntitySpawner("ZombiesBuilding", new Vector3i(108 * 16 + 2, 62, 90 * 16 + 2), new Vector3i(4, 4, 4), 10), true);
		SelectionBoxManager.Instance.SetActive("EntitySpawner", name, true);
		try
		{
			wm.Open(PropertiesWindow.PropertiesWindowId, false);
			Assert.False(wm.IsWindowOpen(PropertiesWindow.PropertiesWindowId));
			Assert.True(wm.IsWindowOpen(EntitySpawnerWindow.WindowName));
		}
		finally
		{
			wm.Close(EntitySpawnerWindow.WindowName);
			SelectionBoxManager.Instance.SetActive("EntitySpawner", name, false);
			decorator.OnSelectionBoxDelete("EntitySpawner", name);
		}
	}

	[Fact]
	public void TheEntityEditorTurnsMovesAndDeletesTheEntity()
	{
		World world = this.game.World;
		// The zombie is created 80 high at the origin and given one frame in the world before
		// editing.
		EntityAlive zombie = (EntityAlive)EntityFactory.CreateEntity(EntityClass.FromString("zombie01"), new Vector3(0, 80, 0), Vector3.zero);
		world.SpawnEntityInWorld(zombie, true);
		this.frames(1);
		GUIWindowManager wm = this.game.GameManager.windowManager;
		EditEntityWindow window = wm.GetWindow<EditEntityWindow>(EnumNGUIWindow.EditEntity.ToString());
		Transform wdw = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.EditEntity);
		window.SetEntity(zombie);
		wm.Open(window, false);
		try
		{
			Assert.Equal(zombie.name, wdw.Find("lblEntityName").GetComponent<UILabel>().text);
			// A slider value of 0.25, a quarter of a full 360-degree turn, gives the asserted yaw
			// of 90.
			wdw.Find("sldYaw").GetComponent<UISlider>().value = 0.25f;
			Assert.Equal(90f, zombie.rotation.y);
			// Checked, the box lets the keys move the entity: W along where it faces.
			UICheckbox move = wdw.Find("chkMove").GetComponent<UICheckbox>();
			move.isChecked = true;
			// isChecked is set first and OnClick is then sent as a click would send it, which
			// enables moving by keys.
			move.gameObject.SendMessage("OnClick");
			Input.keysHeld.Add(KeyCode.W);
			this.frames(3);
			Input.keysHeld.Remove(KeyCode.W);
			// At yaw 90, W carries the zombie along +x, and three frames must take it past 0.04.
			Assert.True(zombie.position.x > 0.04f);
			// Delete marks the entity for unload and closes the window.
			wdw.Find("btnDeleteEntity").GetComponent<NGuiButtonOnClickHandler>().OnClick();
			Assert.True(zombie.isMarkedForUnload);
			Assert.False(wm.IsWindowOpen(window.Id));
		}
		finally
		{
			// Released again in case an assertion threw while W was held.
			Input.keysHeld.Remove(KeyCode.W);
			wm.Close(window);
			this.remove(zombie);
		}
	}
}
