// Stand-in for the engine's player: the program's start. It lists the scenes, builds the first one
// (SceneIntroDedi with -dedicated, else the client's main menu) and runs the frame loop until the
// game quits.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Unity player loads each scene from a file saved in the editor, with every object's inspector
/// fields stored in it. This class instead builds each scene's objects in code and sets those
/// fields itself, anew on every load. So a field that a script expects from the inspector has to be
/// assigned here, or it keeps its default value.
/// </summary>
public static class Program
{
	public const string SceneClient = "SceneMainMenu";
	public const string SceneDedicated = "SceneIntroDedi";
	public const string SceneGame = "SceneGame";

	/// <summary>
	/// The Unity player always starts with the first scene of its build list. Here the first scene
	/// is chosen by an argument that must equal -dedicated exactly.
	/// </summary>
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
	/// The network's ConnectionManager lives in the intro scenes and is kept across scene loads: a
	/// scene loaded again holds its own copy, which wakes the kept one to this scene and goes.
	/// </summary>
	private static void AddConnectionManager()
	{
		GameObject go = new GameObject("ConnectionManager");
		// Unity puts off Awake for a component added to an inactive object until the object is
		// switched on. Switching this one on only after IsPersistant is set lets ConnectionManager
		// wake with the value already in place, as a saved field would be in a loaded scene.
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
		// The game's own windows; GameManager finds the manager as it wakes.
		new GameObject("GUIWindowManager").AddComponent<GUIWindowManager>();
		// The world's map image that the minimap shows: a blank placeholder of the whole world at half resolution.
		new GameObject("GameManager").AddComponent<GameManager>().MapTexture = new Texture2D(1536, 1536);
		Program.BuildGameUI();
		Program.BuildWorldEnvironment();
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<SunShafts>();
		camera.AddComponent<AudioListener>();
		new GameObject("BackgroundMusic").AddComponent<BackgroundMusicMono>().backgroundMusicClip = new AudioClip();
	}

	/// <summary>
	/// A child object of the name under _parent, with a component of each type given.
	/// </summary>
	private static GameObject Child(GameObject _parent, string _name, params Type[] _components)
	{
		GameObject go = new GameObject(_name);
		go.transform.parent = _parent.transform;
		foreach (Type t in _components)
		{
			go.AddComponent(t);
		}
		return go;
	}

	/// <summary>
	/// The game scene's NGUI: the window manager with one object per window, named "Wdw" and the window's
	/// EnumNGUIWindow name (closed until opened), the chat panel and the drag-and-drop root. The root is built
	/// switched off and switched on at the end, so each script wakes with its inspector fields set.
	/// </summary>
	private static void BuildGameUI()
	{
		GameObject root = new GameObject("UI Root");
		root.SetActive(false);
		root.AddComponent<UIRoot>();
		Program.Child(root, "DragAndDropRoot", typeof(NGuiDragAndDropItemRoot)).GetComponent<NGuiDragAndDropItemRoot>().UIRootTransform = root.transform;
		List<Transform> windows = new List<Transform>();
		windows.Add(Program.BuildMapWindow(root, "WdwMap", typeof(NGuiMapChooser)).transform);
		windows.Add(Program.BuildRadialMenuWindow(root).transform);
		windows.Add(Program.Child(root, "WdwTerrainTools", typeof(NguiWdwTerrainEditor)).transform);
		windows.Add(Program.BuildEditEntityWindow(root).transform);
		foreach (Transform w in windows)
		{
			w.gameObject.SetActive(false);
		}
		Program.BuildHudWindows(windows, root);
		Program.BuildChat(root);
		NGUIWindowManager manager = root.AddComponent<NGUIWindowManager>();
		manager.Windows = windows.ToArray();
		manager.NGuiUpperBackpack = root.transform.FindInChilds("InvGridBag");
		manager.NGuiInvGridLootContainer = root.transform.FindInChilds("InvGridLootContainer");
		root.SetActive(true);
	}

	/// <summary>
	/// A map with the script given: on the full map NGuiMapChooser puts the tiling map as it first opens.
	/// </summary>
	private static GameObject BuildMapWindow(GameObject _root, string _name, Type _map)
	{
		GameObject w = Program.Child(_root, _name, typeof(NGuiMapData));
		NGuiMapData data = w.GetComponent<NGuiMapData>();
		Program.Child(w, "Map", typeof(UITexture));
		GameObject overlay = Program.Child(w, "PanelOverlay");
		foreach (string label in new string[] { "lblPlayerPosLat", "lblPlayerPosLong", "lblMousePosLat", "lblMousePosLong", "lblMapMarker", "lblMapMarkerInfo" })
		{
			Program.Child(overlay, label, typeof(UILabel));
		}
		foreach (string button in new string[] { "AddMapMarker", "DeleteMapMarker" })
		{
			UIButtonMessage marker = Program.Child(overlay, "btn" + button, typeof(UIButtonMessage)).GetComponent<UIButtonMessage>();
			marker.target = w;
			marker.functionName = "OnBtn" + button;
		}
		data.transformSpritesParent = Program.Child(w, "Sprites").transform;
		data.spriteSelected = Program.Child(w, "SpriteSelected", typeof(UISprite)).transform;
		data.btnZoomIn = Program.Child(w, "btnZoomIn", typeof(NGuiButtonOnClickHandler)).transform;
		data.btnZoomOut = Program.Child(w, "btnZoomOut", typeof(NGuiButtonOnClickHandler)).transform;
		data.NGUICamera = Program.Child(w, "Camera", typeof(Camera)).transform;
		data.fowMasks = new Texture2D[0];
		// The prefab of an icon: its sprite and name.
		GameObject icon = new GameObject("prefabMapSprite");
		Program.Child(icon, "Sprite", typeof(UISprite), typeof(TweenAlpha));
		Program.Child(icon, "Name", typeof(UILabel));
		data.prefabMapSprite = icon.transform;
		GameObject debugIcon = new GameObject("prefabMapSpriteDebug");
		debugIcon.AddComponent<UISprite>();
		data.prefabMapSpriteStartingPoint = debugIcon.transform;
		data.prefabMapSpritePrefab = debugIcon.transform;
		data.prefabMapSpriteEntitySpawner = debugIcon.transform;
		w.AddComponent(_map);
		return w;
	}

	/// <summary>
	/// The entity editor: yaw and health sliders with their labels, the entity's name, delete and close buttons and
	/// the box that lets the entity be moved.
	/// </summary>
	private static GameObject BuildEditEntityWindow(GameObject _root)
	{
		GameObject w = Program.Child(_root, "WdwEditEntity");
		Program.Child(w, "sldYaw", typeof(UISlider));
		Program.Child(w, "lblYawDegree", typeof(UILabel));
		Program.Child(w, "sldHealth", typeof(UISlider));
		Program.Child(w, "lblHealthValue", typeof(UILabel));
		Program.Child(w, "lblEntityName", typeof(UILabel));
		Program.Child(w, "btnDeleteEntity", typeof(NGuiButtonOnClickHandler));
		Program.Child(w, "btnClose", typeof(NGuiButtonOnClickHandler));
		Program.Child(w, "chkMove", typeof(UICheckbox), typeof(NGuiEditEntityMove));
		return w;
	}

	private static GameObject BuildRadialMenuWindow(GameObject _root)
	{
		GameObject w = Program.Child(_root, "WdwRadialMenu");
		Transform[] items = new Transform[4];
		for (int i = 0; i < items.Length; i++)
		{
			items[i] = Program.Child(w, "Item" + i, typeof(NGuiRadialButton)).transform;
			Program.Child(items[i].gameObject, "Icon", typeof(UISprite));
		}
		NGuiRadialContextMenu menu = w.AddComponent<NGuiRadialContextMenu>();
		menu.menuItem = items;
		menu.backgroundHighlight = Program.Child(w, "Highlight", typeof(UISprite)).transform;
		return w;
	}

	/// <summary>
	/// The chat: its history and input, which ChatWindow shows while it is open.
	/// </summary>
	private static void BuildChat(GameObject _root)
	{
		GameObject chat = Program.Child(_root, "Chat");
		NGuiWindowChat c = chat.AddComponent<NGuiWindowChat>();
		c.chatOutputLabel = Program.Child(chat, "Output", typeof(UILabel), typeof(UITextList)).GetComponent<UILabel>();
		c.chatOutput = c.chatOutputLabel.GetComponent<UITextList>();
		c.chatInput = Program.Child(chat, "Input", typeof(UIInput)).GetComponent<UIInput>();
		c.chatInput.label = Program.Child(c.chatInput.gameObject, "Label", typeof(UILabel)).GetComponent<UILabel>();
		EventDelegate.Add(c.chatInput.onSubmit, c.OnChatInput);
		c.chatChannel = Program.Child(chat, "Channel").transform;
		c.chatOutputBG = Program.Child(chat, "Background").transform;
		c.chatOutputScrollbar = Program.Child(chat, "Scrollbar", typeof(UIScrollBar)).transform;
	}

	/// <summary>
	/// The sky round the player: the sun and moon and their lights, clouds and horizon.
	/// </summary>
	private static void BuildWorldEnvironment()
	{
		GameObject env = new GameObject("WorldEnvironment");
		GameObject orbit = Program.Child(env, "LocalPlayerOrbit");
		GameObject sunAndMoon = Program.Child(orbit, "SunAndMoon");
		Program.Child(sunAndMoon, "Sun", typeof(Renderer));
		Program.Child(sunAndMoon, "Moon", typeof(Renderer));
		Program.Child(orbit, "Clouds", typeof(Renderer));
		Program.Child(orbit, "Horizon", typeof(Renderer));
		GameObject lights = Program.Child(env, "Lights");
		Program.Child(lights, "Sun", typeof(Light));
		Program.Child(lights, "Moon", typeof(Light));
		env.AddComponent<WorldEnvironment>();
	}

	/// <summary>
	/// The client's main menu: the window managers, the sign-in services, the UI root with the
	/// labels MainMenuMono fills and one window object per menu window (named "wdw" + its
	/// EnumNGUIWindow, with its window script and the children the script finds by name), then
	/// MainMenuMono, which registers the windows and signs in.
	/// </summary>
	private static void BuildMainMenu()
	{
		new GameObject("GUIWindowManager").AddComponent<GUIWindowManager>();
		Program.AddConnectionManager();
		new GameObject("Authenticator").AddComponent<Authenticator>();
		new GameObject("SteamInterface").AddComponent<SteamInterface>();
		Transform root = new GameObject("UI Root (3D)").transform;
		root.gameObject.AddComponent<UIRoot>();
		Program.Child(Program.Child(root, "BackgroundImage").transform, "MainLogo");
		Program.Child(root, "lblCopyright", typeof(UILabel));
		Program.Child(root, "lblVersion", typeof(UILabel));
		// Prefabs are kept below an inactive object, so they never run themselves.
		Transform prefabs = new GameObject("Prefabs").transform;
		// In the Unity player, prefabs are assets outside every scene. Here they are scene
		// objects, built again on each load, and their holder being switched off is what stands in
		// for their being assets.
		prefabs.gameObject.SetActive(false);
		GameObject manager = Program.Child(root, "NGUIWindowManager");
		// The manager stays off until its Windows array is filled near the end of BuildMainMenu.
		// That way NGUIWindowManager wakes with the windows that a saved scene would already have
		// given it.
		manager.SetActive(false);
		NGUIWindowManager wm = manager.AddComponent<NGUIWindowManager>();
		List<Transform> windows = new List<Transform>();
		Transform w = Program.Window(windows, manager, EnumNGUIWindow.TitleMenu, typeof(NGuiWdwTitleMenu));
		foreach (string name in new string[] { "btnNewGame", "btnContinueGame", "btnConnectToServer", "btnCreateWorld", "btnOptionsSelect", "btnCredits", "btnExit" })
		{
			Program.Button(w, name);
		}
		w = Program.Window(windows, manager, EnumNGUIWindow.AccountSteam, typeof(NGuiWdwAccountSteam));
		Program.Button(w, "btnStart");
		Program.Button(w, "btnExit");
		Program.Button(w, "btnWebsite").gameObject.AddComponent<NGuiButtonWWW>();
		Program.Child(w, "lblFeedback", typeof(UILabel));
		w = Program.Window(windows, manager, EnumNGUIWindow.CheckingVersion, typeof(NGuiWdwCheckingVersion));
		Program.Button(w, "btnStart");
		Program.Button(w, "btnWebsite").gameObject.AddComponent<NGuiButtonWWW>();
		Program.Child(w, "lblText", typeof(UILabel));
		w = Program.Window(windows, manager, EnumNGUIWindow.OptionsSelect, typeof(NGuiWdwTitleMenu));
		Program.Child(w, "popLanguage", typeof(UIPopupList), typeof(NGuiLanguageSelection));
		foreach (string name in new string[] { "btnOptionsGraphics", "btnOptionsAudio", "btnOptionsControls", "btnOptionsPlayer", "btnBack" })
		{
			Program.Button(w, name);
		}
		// The credits: pages of which the first shows; each page's Next fades it out and the next one in.
		w = Program.Window(windows, manager, EnumNGUIWindow.Credits, typeof(NGuiPanelDeactivateChilds));
		Transform page = null;
		for (int i = 1; i <= 2; i++)
		{
			Transform next = Program.Child(w, "Page" + i, typeof(NGuiPanelFade)).transform;
			Program.Child(next, "lblText", typeof(UILabel));
			if (page != null)
			{
				NGuiSwitchToNextPanel button = Program.Child(page, "btnNext", typeof(NGuiSwitchToNextPanel)).GetComponent<NGuiSwitchToNextPanel>();
				button.CurrentPanel = page;
				button.NextPanel = next;
			}
			page = next;
		}
		Program.BuildOptionWindows(windows, manager);
		Program.BuildGameWindow(windows, manager, prefabs, EnumNGUIWindow.NewGame, typeof(NGuiWdwNewGame));
		Program.BuildGameWindow(windows, manager, prefabs, EnumNGUIWindow.ContinueGame, typeof(NGuiWdwContinueGame));
		Program.BuildCreateWorld(windows, manager, prefabs);
		Program.BuildConnectToServer(windows, manager);
		wm.Windows = windows.ToArray();
		manager.SetActive(true);
		// A component added to an active object wakes at once. So MainMenuMono wakes after every
		// object above exists, and after the window manager woke on the line before. Among a
		// loaded scene's objects, the Unity player sets no such order unless script execution
		// order does.
		new GameObject("MainMenuMono").AddComponent<MainMenuMono>();
	}

	private static void BuildOptionWindows(List<Transform> _windows, GameObject _manager)
	{
		Transform w = Program.Window(_windows, _manager, EnumNGUIWindow.OptionsGraphics, typeof(NGuiWdwOptionsGraphics));
		NGuiWdwOptionsGraphics graphics = w.GetComponent<NGuiWdwOptionsGraphics>();
		Program.Button(w, "btnOk");
		foreach (string name in new string[] { "lblViewDistance", "lblFOVValue", "lblLODValue" })
		{
			Program.Child(w, name, typeof(UILabel));
		}
		EventDelegate.Add(Program.Child(w, "sldChunkViewDistance", typeof(UISlider)).GetComponent<UISlider>().onChange, graphics.OnViewDistValueChanged);
		EventDelegate.Add(Program.Child(w, "sldFOV", typeof(UISlider)).GetComponent<UISlider>().onChange, graphics.OnFOVValueChanged);
		EventDelegate.Add(Program.Child(w, "sldLODDistance", typeof(UISlider)).GetComponent<UISlider>().onChange, graphics.OnLODDistValueChanged);
		foreach (string name in new string[] { "popResolution", "popAA", "popShadows" })
		{
			Program.Child(w, name, typeof(UIPopupList));
		}
		foreach (string name in new string[] { "cbxFullscreen", "cbxEnableImageEffects", "cbxReflectiveWater", "cbxDeferredLighting" })
		{
			Program.Child(w, name, typeof(UICheckbox));
		}
		w = Program.Window(_windows, _manager, EnumNGUIWindow.OptionsAudio, typeof(NGuiWdwOptionsAudio));
		Program.Button(w, "btnOk");
		foreach (string name in new string[] { "lblOveralValue", "lblAmbienceValue", "lblMusicValue", "lblMicValue", "lblVoiceValue" })
		{
			Program.Child(w, name, typeof(UILabel));
		}
		foreach (string name in new string[] { "sldOverallVol", "sldAmbienceVol", "sldMusicVol", "sldMicVol", "sldVoiceVol" })
		{
			Program.Child(w, name, typeof(UISlider));
		}
		Program.Child(w, "cbxEnableVoiceChat", typeof(UICheckbox));
		w = Program.Window(_windows, _manager, EnumNGUIWindow.OptionsPlayer, typeof(NGuiWdwOptionsPlayer));
		Program.Button(w, "btnOk");
		Transform skins = Program.Child(w, "PlayerSelectionRoot").transform;
		foreach (string name in new string[] { "cbxMaleSkin1", "cbxMaleSkin2", "cbxFemaleSkin1", "cbxFemaleSkin2" })
		{
			Program.Child(skins, name, typeof(UICheckbox)).GetComponent<UICheckbox>().radioButtonRoot = skins;
		}
		Program.Child(w, "edtPlayerName", typeof(UIInput), typeof(NGuiEdtGamePref)).GetComponent<NGuiEdtGamePref>().gamePrefEnumStr = EnumGamePrefs.PlayerName.ToString();
		w = Program.Window(_windows, _manager, EnumNGUIWindow.OptionsControls, typeof(NGuiWdwOptionsControls));
		foreach (string name in new string[] { "btnOk", "btnApply", "btnCancel", "btnReset" })
		{
			Program.Button(w, name);
		}
		Program.Child(w, "lblMouseSensitivityValue", typeof(UILabel));
		EventDelegate.Add(Program.Child(w, "sldMouseSensitivity", typeof(UISlider)).GetComponent<UISlider>().onChange, w.GetComponent<NGuiWdwOptionsControls>().OnSliderMouseSensitivityChange);
		Program.Child(w, "cbxInvertMouse", typeof(UICheckbox));
		Program.Child(w, "3 ControlSettingsGrid", typeof(UIGrid));
		GameObject control = Program.Child(w, "Control");
		control.SetActive(false);
		Program.Child(control.transform, "lblName", typeof(UILabel));
		Program.Child(control.transform, "lblValue", typeof(UILabel));
		Program.Button(control.transform, "Sprite");
		Program.Child(control.transform, "Highlight").SetActive(false);
	}

	/// <summary>
	/// The new game and continue game windows: the buttons, the paging and the game options panel
	/// with its lists, rows and the prefabs it makes its categories, rows and list items from.
	/// </summary>
	private static void BuildGameWindow(List<Transform> _windows, GameObject _manager, Transform _prefabs, EnumNGUIWindow _wdw, Type _script)
	{
		Transform w = Program.Window(_windows, _manager, _wdw, _script);
		foreach (string name in new string[] { "btnStart", "btnBack", "btnResetGameOptions", "btnDelete" })
		{
			Program.Button(w, name);
		}
		Transform confirm = Program.Child(w, "pnlConfirm").transform;
		confirm.gameObject.SetActive(false);
		Program.Button(confirm, "btnConfirm");
		Program.Button(confirm, "btnCancel");
		Transform paging = Program.Child(w, "Paging").transform;
		Program.Button(paging, "btnPreviousPage");
		Program.Button(paging, "btnNextPage");
		Program.Child(paging, "lblPage", typeof(UILabel));
		GameObject go = Program.Child(w, "GameOptionsPanel");
		MonoGameOptionPanel panel = go.AddComponent<MonoGameOptionPanel>();
		Transform p = go.transform;
		panel.IsNewGameScreen = _wdw == EnumNGUIWindow.NewGame;
		Program.Child(p, "GameOptionsCategoryList", typeof(UITable));
		panel.LevelTitle = Program.Child(p, "lblLevelTitle", typeof(UILabel)).GetComponent<UILabel>();
		panel.GameModeList = Program.Child(p, "popGameMode", typeof(UIPopupList)).GetComponent<UIPopupList>();
		panel.GameModeList.eventReceiver = go;
		panel.GameModeList.functionName = "GameModeChanged";
		panel.levelPreview = Program.Child(p, "texLevelPreview", typeof(UITexture)).GetComponent<UITexture>();
		Transform level = Program.Child(p, "Level").transform;
		UIButtonMessage popup = Program.Child(level, "Popup Button", typeof(UIButtonMessage)).GetComponent<UIButtonMessage>();
		popup.target = go;
		popup.functionName = "ToggleLevelList";
		Program.Child(popup.transform, "Label", typeof(UILabel));
		Transform dropDown = Program.Child(level, "LevelDropDown").transform;
		Program.Child(dropDown, "Background", typeof(UISprite));
		panel.LevelList = Program.Child(Program.Child(dropDown, "LevelPanel", typeof(UIPanel)).transform, "LevelList", typeof(UIGrid)).transform;
		panel.DuplicateGameName = Program.Child(p, "lblDuplicateGameName", typeof(UILabel)).transform;
		panel.SaveGameList = Program.Child(Program.Child(p, "SavePanel", typeof(UIPanel)).transform, "SaveGameList", typeof(UIGrid)).transform;
		panel.DescriptionTitle = Program.Child(p, "lblDescriptionTitle", typeof(UILabel)).GetComponent<UILabel>();
		panel.DescriptionContent = Program.Child(p, "lblDescriptionContent", typeof(UILabel)).GetComponent<UILabel>();
		panel.LevelName = Program.Child(p, "lblLevelName", typeof(UILabel)).GetComponent<UILabel>();
		panel.LevelDescription = Program.Child(p, "lblLevelDescription", typeof(UILabel)).GetComponent<UILabel>();
		panel.GameModeOption = Program.OptionRow(p, "rowGameMode", EnumGamePrefs.GameMode, GOValueType.String, GOInputType.Dropdown);
		panel.GameNameOption = Program.OptionRow(p, "rowGameName", EnumGamePrefs.GameName, GOValueType.String, GOInputType.Textbox);
		panel.GameWorldOption = Program.OptionRow(p, "rowGameWorld", EnumGamePrefs.GameWorld, GOValueType.String, GOInputType.Dropdown);
		panel.NewSection = Program.Child(p, "NewSection").transform;
		panel.ContinueSection = Program.Child(p, "ContinueSection").transform;
		panel.draggablePanel = Program.Child(p, "ScrollPanel", typeof(UIPanel), typeof(UIDraggablePanel)).GetComponent<UIDraggablePanel>();
		panel.draggablePanel.verticalScrollBar = Program.Child(p, "ScrollBar", typeof(UIScrollBar)).GetComponent<UIScrollBar>();
		panel.noPreviewImage = new Texture2D();
		// The prefabs: a category with its toggle, title and grid of rows; a row; a world of the
		// world list; a saved game.
		Transform prefab = Program.Child(_prefabs, _wdw + "OptionCategory", typeof(MonoGameOptionCategory)).transform;
		MonoGameOptionCategory category = prefab.GetComponent<MonoGameOptionCategory>();
		category.btnToggleCategory = Program.Button(prefab, "btnToggle").GetComponent<NGuiButtonOnClickHandler>();
		category.lblCategoryName = Program.Child(prefab, "lblCategoryName", typeof(UILabel)).GetComponent<UILabel>();
		category.uiGrid = Program.Child(prefab, "Grid", typeof(UIGrid)).GetComponent<UIGrid>();
		category.GameOptionItemPrefab = Program.OptionRow(_prefabs, _wdw + "OptionRow", EnumGamePrefs.GameName, GOValueType.String, GOInputType.Textbox).gameObject;
		panel.GameOption = prefab.gameObject;
		prefab = Program.Child(_prefabs, _wdw + "LevelListItem").transform;
		UIButtonMessage select = Program.Child(prefab, "Label", typeof(UILabel), typeof(UIButtonMessage)).GetComponent<UIButtonMessage>();
		select.target = go;
		select.functionName = "LevelChanged";
		Program.Child(prefab, "Highlight", typeof(UISprite));
		panel.LevelListItem = prefab.gameObject;
		prefab = Program.Child(_prefabs, _wdw + "SaveGameRow").transform;
		Program.Child(prefab, "Sprite", typeof(UISprite), typeof(UIButtonMessage));
		SaveGameRowMono row = prefab.gameObject.AddComponent<SaveGameRowMono>();
		row.GameName = Program.Child(prefab, "GameName", typeof(UILabel)).GetComponent<UILabel>();
		row.GameDate = Program.Child(prefab, "GameDate", typeof(UILabel)).GetComponent<UILabel>();
		row.GameLevel = Program.Child(prefab, "GameLevel", typeof(UILabel)).GetComponent<UILabel>();
		row.GameTime = Program.Child(prefab, "GameTime", typeof(UILabel)).GetComponent<UILabel>();
		panel.SaveGameListItem = prefab.gameObject;
	}

	/// <summary>
	/// A game option row: its title, a text box and a drop-down list, each in a holder the row
	/// shows or hides; the drop-down tells the row of a click and of the item chosen.
	/// </summary>
	private static MonoGameOptionRow OptionRow(Transform _parent, string _name, EnumGamePrefs _pref, GOValueType _type, GOInputType _input)
	{
		GameObject go = Program.Child(_parent, _name);
		MonoGameOptionRow row = go.AddComponent<MonoGameOptionRow>();
		row.GameOption = _pref;
		row.ValueType = _type;
		row.InputType = _input;
		row.ValueLocalizationKeys = new string[0];
		row.title = Program.Child(go.transform, "title", typeof(UILabel)).GetComponent<UILabel>();
		row.textBox = Program.Child(Program.Child(go.transform, "Input").transform, "edt", typeof(UIInput), typeof(GameOptionRecursiveInputMono)).GetComponent<UIInput>();
		Program.Child(row.textBox.transform, "Label", typeof(UILabel));
		row.dropdownList = Program.Child(Program.Child(go.transform, "Popup").transform, "pop", typeof(UIPopupList), typeof(OnHoverSendMessageMono)).GetComponent<UIPopupList>();
		row.dropdownList.eventReceiver = go;
		row.dropdownList.functionName = "OnSelectionChanged";
		row.dropdownList.GetComponent<OnHoverSendMessageMono>().MessageTarget = go;
		Program.Child(row.dropdownList.transform, "Label", typeof(UILabel));
		return row;
	}

	private static void BuildCreateWorld(List<Transform> _windows, GameObject _manager, Transform _prefabs)
	{
		Transform w = Program.Window(_windows, _manager, EnumNGUIWindow.CreateWorld, typeof(NGuiWdwCreateWorld));
		Program.Button(w, "btnStart");
		Program.Button(w, "btnBack");
		Transform radio = Program.Child(w, "RadioButtonRoot").transform;
		Program.Child(radio, "cbxSelectWorld", typeof(UICheckbox)).GetComponent<UICheckbox>().radioButtonRoot = radio;
		Program.Child(radio, "cbxCreateEmpty", typeof(UICheckbox)).GetComponent<UICheckbox>().radioButtonRoot = radio;
		GameObject list = Program.Child(w, "lstWorlds");
		Program.Child(Program.Child(list.transform, "GridPanel").transform, "UIGrid", typeof(UIGrid));
		NGuiListWorlds worlds = list.AddComponent<NGuiListWorlds>();
		worlds.OnSelectedEventReceiver = w.gameObject;
		Transform item = Program.Child(_prefabs, "WorldListItem", typeof(UICheckbox), typeof(BoxCollider)).transform;
		Program.Child(item, "Checkmark", typeof(UISprite));
		Program.Child(item, "Background", typeof(UISprite));
		Program.Child(item, "Label", typeof(UILabel));
		worlds.prefabListItem = item;
		Program.Child(w, "edtLevelName", typeof(UIInput), typeof(NGuiEdtGamePref)).GetComponent<NGuiEdtGamePref>().gamePrefEnumStr = EnumGamePrefs.CreateLevelName.ToString();
		Program.Child(w, "edtLevelDim", typeof(UIInput), typeof(NGuiEdtGamePref)).GetComponent<NGuiEdtGamePref>().gamePrefEnumStr = EnumGamePrefs.CreateLevelDim.ToString();
		foreach (string name in new string[] { "lblNoCreateWorld", "lblName", "lblSize" })
		{
			Program.Child(w, name, typeof(UILabel));
		}
	}

	/// <summary>
	/// The server window: the address fields, the password window, the buttons, the server's info
	/// and the two server lists (all and favourites), each with its sortable headers and rows.
	/// </summary>
	private static void BuildConnectToServer(List<Transform> _windows, GameObject _manager)
	{
		Transform w = Program.Window(_windows, _manager, EnumNGUIWindow.ConnectToServer, typeof(NGuiWdwConnectToServer));
		Transform password = Program.Child(w, "pupPasswordWindow").transform;
		password.gameObject.SetActive(false);
		Program.Child(password, "HeaderNormal");
		Program.Child(password, "HeaderInvPass");
		Program.Child(password, "edtServerPassword", typeof(UIInput));
		Program.Button(password, "btnPassSubmit");
		Program.Button(password, "btnPassCancel");
		foreach (string name in new string[] { "btnStart", "btnBack", "btnPreviousPage", "btnNextPage", "btnFirstPage", "btnLastPage", "btnAddFavorite", "btnSearch" })
		{
			Program.Button(w, name);
		}
		Program.Child(Program.Button(w, "btnListSwap"), "Label", typeof(UILabel)).GetComponent<UILabel>().text = "Favorites";
		Transform refresh = Program.Button(w, "btnRefresh");
		refresh.gameObject.AddComponent<BoxCollider>();
		Program.Child(refresh, "Background", typeof(UISprite));
		Program.Child(w, "lblListName", typeof(UILabel));
		Program.Child(w, "edtServerIP", typeof(UIInput), typeof(NGuiEdtGamePref)).GetComponent<NGuiEdtGamePref>().gamePrefEnumStr = EnumGamePrefs.ConnectToServerIP.ToString();
		Program.Child(w, "edtServerPort", typeof(UIInput), typeof(NGuiEdtGamePref)).GetComponent<NGuiEdtGamePref>().gamePrefEnumStr = EnumGamePrefs.ConnectToServerPort.ToString();
		Program.Child(w, "edtFindGame", typeof(UIInput));
		Transform info = Program.Child(w, "GameInfoHeader").transform;
		Program.Child(info, "GameHost", typeof(UILabel));
		Program.Child(info, "GameName", typeof(UILabel));
		Transform infoPanel = Program.Child(info, "Panel").transform;
		Program.Child(infoPanel, "Options", typeof(UIGrid));
		GameObject infoRow = Program.Child(infoPanel, "GameOptionRow");
		infoRow.SetActive(false);
		Program.Child(infoRow.transform, "Title", typeof(UILabel));
		Program.Child(infoRow.transform, "Value", typeof(UILabel));
		Program.ServerList(w, "pnlMasterServerList", MonoGameBrowserServerList.ServerListType.All);
		Program.ServerList(w, "pnlFavoriteServerList", MonoGameBrowserServerList.ServerListType.Favorites).gameObject.SetActive(false);
	}

	private static MonoGameBrowserServerList ServerList(Transform _window, string _name, MonoGameBrowserServerList.ServerListType _type)
	{
		GameObject go = Program.Child(_window, _name);
		MonoGameBrowserServerList list = go.AddComponent<MonoGameBrowserServerList>();
		list.listType = _type;
		list.maxRowsPerPage = 14;
		list.PageUiLabel = Program.Child(go.transform, "lblPage", typeof(UILabel)).GetComponent<UILabel>();
		list.TotalServers = Program.Child(go.transform, "lblTotalServers", typeof(UILabel)).GetComponent<UILabel>();
		Transform headers = Program.Child(go.transform, "Headers").transform;
		foreach (MonoGameBrowserServerList.ServerRowColumns column in Enum.GetValues(typeof(MonoGameBrowserServerList.ServerRowColumns)))
		{
			MonoGameBrowserHeaderSort header = Program.Child(headers, "hdr" + column, typeof(MonoGameBrowserHeaderSort)).GetComponent<MonoGameBrowserHeaderSort>();
			header.serverListController = list;
			header.columnName = column;
		}
		list.ServerListTransform = Program.Child(go.transform, "Rows", typeof(NGUIServerGrid)).transform;
		for (int i = 0; i < list.maxRowsPerPage; i++)
		{
			GameObject rowGo = Program.Child(list.ServerListTransform, "row" + i, typeof(BoxCollider));
			MonoGameBrowserServerRow row = rowGo.AddComponent<MonoGameBrowserServerRow>();
			row.lblCurrentPlayers = Program.Child(rowGo.transform, "lblCurrentPlayers", typeof(UILabel)).GetComponent<UILabel>();
			row.lblGameMode = Program.Child(rowGo.transform, "lblGameMode", typeof(UILabel)).GetComponent<UILabel>();
			row.lblGameName = Program.Child(rowGo.transform, "lblGameName", typeof(UILabel)).GetComponent<UILabel>();
			row.lblLevelName = Program.Child(rowGo.transform, "lblLevelName", typeof(UILabel)).GetComponent<UILabel>();
			row.lblMaxPlayers = Program.Child(rowGo.transform, "lblMaxPlayers", typeof(UILabel)).GetComponent<UILabel>();
			row.lblCountryCode = Program.Child(rowGo.transform, "lblCountryCode", typeof(UILabel)).GetComponent<UILabel>();
			row.lblPlayerName = Program.Child(rowGo.transform, "lblPlayerName", typeof(UILabel)).GetComponent<UILabel>();
			row.lblVersion = Program.Child(rowGo.transform, "lblVersion", typeof(UILabel)).GetComponent<UILabel>();
			row.texLock = Program.Child(rowGo.transform, "texLock", typeof(UITexture)).GetComponent<UITexture>();
			// The favourite star finds its row two levels up.
			row.texStar = Program.Child(Program.Child(rowGo.transform, "Favorite").transform, "texStar", typeof(UITexture), typeof(BoxCollider), typeof(MonoGameBrowserFavoritesIcon)).GetComponent<UITexture>();
			Program.Child(rowGo.transform, "Background", typeof(UISprite));
		}
		return list;
	}

	/// <summary>
	/// A closed window of the window manager, named as NGUIWindowManager expects.
	/// </summary>
	private static Transform Window(List<Transform> _windows, GameObject _manager, EnumNGUIWindow _wdw, Type _script)
	{
		GameObject go = Program.Child(_manager.transform, "wdw" + _wdw);
		go.SetActive(false);
		if (_script != null)
		{
			go.AddComponent(_script);
		}
		_windows.Add(go.transform);
		return go.transform;
	}

	private static GameObject Child(Transform _parent, string _name, params Type[] _components)
	{
		return Program.Child(_parent.gameObject, _name, _components);
	}

	private static Transform Button(Transform _parent, string _name)
	{
		return Program.Child(_parent, _name, typeof(NGuiButtonOnClickHandler)).transform;
	}

	/// <summary>
	/// The windows of the HUD, inventory, crafting, campfire and forge, loot, creative menu,
	/// character sheet, in-game menu and score list, each with the children its scripts find by name.
	/// The belt, life stats, buff alerts and ammo panel show from the start; the compass once the game runs.
	/// </summary>
	private static void BuildHudWindows(List<Transform> _windows, GameObject _root)
	{
		Transform prefabs = Program.Child(_root, "Prefabs").transform;
		// As in the main menu, these prefabs are scene objects under a holder that is switched
		// off, not assets.
		prefabs.gameObject.SetActive(false);
		GameObject slot = Program.Child(prefabs, "Slot", typeof(BoxCollider), typeof(NGuiDragAndDropContainer));
		Program.Child(slot.transform, "Background", typeof(UISprite));
		Program.Child(slot.transform, "Highlight", typeof(UISprite));
		Program.Child(slot.transform, "ItemPreview", typeof(UISprite));
		GameObject item = Program.Child(prefabs, "Item", typeof(BoxCollider), typeof(NGuiDragAndDropItem));
		Program.Child(item.transform, "Name", typeof(UILabel));
		Program.Child(item.transform, "Count", typeof(UILabel));
		Program.Child(item.transform, "Icon", typeof(UISprite));
		GameObject listItem = Program.Child(prefabs, "ListItem", typeof(BoxCollider), typeof(UICheckbox));
		Program.Child(listItem.transform, "Background", typeof(UISprite));
		Program.Child(listItem.transform, "Checkmark", typeof(UISprite));
		Program.Child(listItem.transform, "Label", typeof(UILabel));

		Transform w = Program.Window(_windows, _root, EnumNGUIWindow.Bag, null);
		NGuiInvGrid bag = Program.Grid<NGuiInvGrid>(w, "InvGridBag", 8, 4, slot, item);
		w = Program.Window(_windows, _root, EnumNGUIWindow.QuickAccess, null);
		NGuiInvGridQuickAccess belt = Program.Grid<NGuiInvGridQuickAccess>(w, "InvGridQuickAccess", 8, 1, slot, item);
		belt.TransformHighlightSlot = Program.Child(w, "HighlightSlot", typeof(UISprite)).transform;
		bag.UiGridQuickTake = belt;
		belt.UiGridQuickTake = bag;
		w.gameObject.SetActive(true);

		w = Program.Window(_windows, _root, EnumNGUIWindow.Crafting, null);
		NGuiInvGridCrafting crafting = Program.Grid<NGuiInvGridCrafting>(w, "InvGridCrafting", 3, 3, slot, item);
		NGuiInvGridCrafted crafted = Program.Grid<NGuiInvGridCrafted>(w, "InvGridCrafted", 1, 1, slot, item);
		crafted.CraftingGrid = crafting.transform;
		crafting.uiBag = bag;
		crafting.uiQuickAccess = belt;
		crafting.uiInvGridCraftedItem = crafted;
		NGuiListCraftableItems craftable = Program.List<NGuiListCraftableItems>(w, "ListCrafted", listItem);
		craftable.InvGridCraftingGrid = crafting.transform;
		crafting.uiListCraftableItems = craftable;
		craftable.InvGridBag = bag.transform;
		craftable.InvGridQuickAccess = belt.transform;
		craftable.ColorCrafted = Color.green;
		craftable.ColorNotCrafted = Color.white;
		craftable.ColorHeader = Color.yellow;
		craftable.inputSearch = Program.Child(w, "inputSearch", typeof(UIInput)).transform;
		Transform buttons = Program.Child(craftable.transform, "Buttons").transform;
		Transform[] categories = new Transform[11];
		for (int i = 0; i < categories.Length; i++)
		{
			categories[i] = Program.Button(buttons, "btnCategory" + i);
			categories[i].gameObject.AddComponent<UIButton>();
			Program.Child(categories[i], "Selection");
			Program.Child(categories[i], "Highlight");
		}
		craftable.btnScrap = categories[0];
		craftable.btnBuild = categories[1];
		craftable.btnResources = categories[2];
		craftable.btnGuns = categories[3];
		craftable.btnTools = categories[4];
		craftable.btnCooking = categories[5];
		craftable.btnMedicine = categories[6];
		craftable.btnClothing = categories[7];
		craftable.btnForging = categories[8];
		craftable.btnFurniture = categories[9];
		craftable.btnMisc = categories[10];

		w = Program.Window(_windows, _root, EnumNGUIWindow.CraftingEditor, null);
		NGuiListEditableRecipes recipes = Program.List<NGuiListEditableRecipes>(w, "ListRecipes", listItem);
		recipes.InvGridCraftingGrid = Program.Grid<NGuiInvGrid>(w, "InvGridCrafting", 3, 3, slot, item).transform;
		recipes.InvGridCraftedItemGrid = Program.Grid<NGuiInvGrid>(w, "InvGridCrafted", 1, 1, slot, item).transform;
		recipes.BtnSave = Program.Button(w, "btnSave");
		recipes.edtCraftTime = Program.Child(w, "edtCraftTime", typeof(UIInput)).transform;

		w = Program.Window(_windows, _root, EnumNGUIWindow.Campfire, null);
		NGuiInvGridCampfire[] campfire = new NGuiInvGridCampfire[4];
		string[] names = new string[] { "InvFuel", "InvInput", "InvUtensil", "InvOutput" };
		int[] cols = new int[] { 3, 2, 1, 1 };
		int[] rows = new int[] { 1, 2, 1, 1 };
		for (int i = 0; i < campfire.Length; i++)
		{
			campfire[i] = Program.Grid<NGuiInvGridCampfire>(w, names[i], cols[i], rows[i], slot, item);
			campfire[i].GridType = (EnumCampfireGridType)i;
		}
		campfire[3].lblCountValue = Program.Child(w, "lblCountValue", typeof(UILabel)).transform;
		campfire[3].lblTimeValue = Program.Child(w, "lblTimeValue", typeof(UILabel)).transform;
		NGuiListCookableItems cookable = Program.List<NGuiListCookableItems>(w, "ListCookable", listItem);
		cookable.InvGridCraftingGrid = campfire[1].transform;
		cookable.InvGridBag = bag.transform;
		cookable.InvGridQuickAccess = belt.transform;
		cookable.InvGridUtensil = campfire[2].transform;
		Program.Button(w, "btnCook");
		Program.Child(Program.Child(w, "fuelGlobalTimer").transform, "lblFuel", typeof(UILabel));
		Program.Labels(w, "lblInput", "lblUtensil", "lblOutput");
		Program.FireParts(w);

		w = Program.Window(_windows, _root, EnumNGUIWindow.CampfireEditor, null);
		NGuiListCookableItemsEditor cookEditor = Program.List<NGuiListCookableItemsEditor>(w, "ListCookable", listItem);
		cookEditor.InvGridCraftingGrid = Program.Grid<NGuiInvGrid>(w, "InvInput", 2, 2, slot, item).transform;
		cookEditor.InvGridCraftedItemGrid = Program.Grid<NGuiInvGrid>(w, "InvOutput", 1, 1, slot, item).transform;
		cookEditor.InvGridUtensilGrid = Program.Grid<NGuiInvGrid>(w, "InvUtensil", 1, 1, slot, item).transform;
		cookEditor.OutputLabel = Program.Child(w, "lblOutput", typeof(UILabel)).transform;
		cookEditor.edtCraftTime = Program.Child(w, "edtCraftTime", typeof(UIInput)).transform;
		cookEditor.BtnSave = Program.Button(w, "btnSave");

		w = Program.Window(_windows, _root, EnumNGUIWindow.Forge, null);
		names = new string[] { "InvFuel", "InvInput", "InvMold", "InvOutput" };
		cols = new int[] { 3, 3, 1, 1 };
		for (int i = 0; i < names.Length; i++)
		{
			Program.Grid<NGuiInvGridForge>(w, names[i], cols[i], 1, slot, item).GridType = (EnumForgeGridType)i;
		}
		Program.Labels(w, "lblFuel", "lblInput", "lblMetalType", "lblMold", "lblMoldCapacity");
		Program.FireParts(w);

		w = Program.Window(_windows, _root, EnumNGUIWindow.LootContainer, null);
		NGuiInvGridLootContainer loot = Program.Grid<NGuiInvGridLootContainer>(w, "InvGridLootContainer", 4, 3, slot, item);
		loot.UiGridQuickTake = bag;
		loot.UiGridQuickTake2 = belt;
		GameObject takeAll = Program.Child(w, "ButtonTakeAll", typeof(NGuiButtonTakeAllLoot));
		takeAll.GetComponent<NGuiButtonTakeAllLoot>().InvGridLootContainer = loot.transform;
		Program.Child(takeAll.transform, "Label", typeof(UILabel)).GetComponent<UILabel>().text = "lootTakeAll";
		Program.Child(Program.Child(w, "Title").transform, "UILabel", typeof(UILabel));
		Program.Child(Program.Child(w, "Background").transform, "Sprite", typeof(UISprite));
		w = Program.Window(_windows, _root, EnumNGUIWindow.Timer, null);
		Program.Child(w, "Sprite", typeof(UISprite));
		Program.Child(Program.Child(w, "Title").transform, "UILabel", typeof(UILabel));
		Program.Child(w, "UILabelTimeLeft", typeof(UILabel));
		w = Program.Window(_windows, _root, EnumNGUIWindow.Keypad, null);
		Program.Child(w, "edtPassword", typeof(UIInput));
		Program.Button(w, "btnOk");
		w.gameObject.AddComponent<NGuiKeypad>();

		w = Program.Window(_windows, _root, EnumNGUIWindow.CreativeMenu, null);
		NGuiInvGridCreativeMenu creative = Program.Grid<NGuiInvGridCreativeMenu>(w, "InvGridItems", 5, 4, slot, item);
		creative.PageButtons = new Transform[] { Program.Button(w, "btnPage0"), Program.Button(w, "btnPage1"), Program.Button(w, "btnPage2") };
		creative.UiGridQuickTake = belt;
		NGuiListItemGroup groups = Program.List<NGuiListItemGroup>(w, "ListGroups", listItem);
		NGuiEdtItemFulltextSearch search = Program.Child(w, "edtSearch", typeof(UIInput), typeof(NGuiEdtItemFulltextSearch)).GetComponent<NGuiEdtItemFulltextSearch>();
		search.invGridCreativeMenu = creative.transform;
		search.lstGroups = groups.transform;
		Program.Child(w, "chkSetGroup", typeof(UICheckbox));

		w = Program.Window(_windows, _root, EnumNGUIWindow.Character, typeof(NGuiWdwCharacter));
		NGuiWdwCharacter character = w.GetComponent<NGuiWdwCharacter>();
		character.lblPlayerName = Program.Child(w, "lblPlayerName", typeof(UILabel)).transform;
		character.lblLivesLostValue = Program.Child(w, "lblLivesLostValue", typeof(UILabel)).transform;
		character.lblPlayerKillsValue = Program.Child(w, "lblPlayerKillsValue", typeof(UILabel)).transform;
		character.lblZombieKillsValue = Program.Child(w, "lblZombieKillsValue", typeof(UILabel)).transform;
		character.lblTotalScoreValue = Program.Child(w, "lblTotalScoreValue", typeof(UILabel)).transform;
		character.lblLevelValue = Program.Child(w, "lblLevelValue", typeof(UILabel)).transform;
		character.sprLevelPercentage = Program.Child(w, "sprLevelPercentage", typeof(UISprite)).transform;
		character.lblKnownRecipes = Program.Child(w, "lblKnownRecipes", typeof(UILabel)).transform;
		Transform equipment = Program.Child(w, "Equipment").transform;
		NGuiInvGridEquipment[] slots = new NGuiInvGridEquipment[(int)EnumEquipmentSlot.Count];
		UILabel[][] values = new UILabel[slots.Length + 1][];
		for (int i = 0; i < values.Length; i++)
		{
			values[i] = new UILabel[5];
			for (int j = 0; j < 5; j++)
			{
				values[i][j] = Program.Child(w, "lblProtection" + i + "_" + j, typeof(UILabel)).GetComponent<UILabel>();
			}
			if (i < slots.Length)
			{
				slots[i] = Program.Grid<NGuiInvGridEquipment>(equipment, "InvGrid" + (EnumEquipmentSlot)i, 1, 1, slot, item);
				slots[i].Slot = (EnumEquipmentSlot)i;
				slots[i].InvGridBag = bag.transform;
				slots[i].InvGridQuickAccess = belt.transform;
			}
		}
		character.headSlot = slots[0];
		character.eyeSlot = slots[1];
		character.faceSlot = slots[2];
		character.chestSlot = slots[3];
		character.handSlot = slots[4];
		character.legSlot = slots[5];
		character.footSlot = slots[6];
		character.uiLblHeadValues = values[0];
		character.uiLblEyesValues = values[1];
		character.uiLblFaceValues = values[2];
		character.uiLblChestValues = values[3];
		character.uiLblHandsValues = values[4];
		character.uiLblLegsValues = values[5];
		character.uiLblFeetValues = values[6];
		character.uiLblOverallValues = values[7];
		character.buffGrid = Program.Child(w, "BuffGrid", typeof(UIGrid)).GetComponent<UIGrid>();
		GameObject buffIcon = Program.Child(character.buffGrid.transform, "BuffIcon", typeof(UISprite), typeof(BoxCollider), typeof(NguiBuffIcon));
		buffIcon.SetActive(false);

		w = Program.Window(_windows, _root, EnumNGUIWindow.InventoryMenu, typeof(NGuiInventoryMenu));
		NGuiInventoryMenu menu = w.GetComponent<NGuiInventoryMenu>();
		menu.btnCrafting = Program.Button(w, "btnCrafting");
		menu.btnCharacter = Program.Button(w, "btnCharacter");
		menu.btnInventory = Program.Button(w, "btnInventory");
		foreach (Transform b in new Transform[] { menu.btnCrafting, menu.btnCharacter, menu.btnInventory })
		{
			Program.Child(b, "Label", typeof(UILabel));
		}
		w = Program.Window(_windows, _root, EnumNGUIWindow.InGameMenu, null);
		Program.Button(w, "btnQuitGame");
		Program.Button(w, "btnSuicide");
		Program.Button(w, "btnSave");

		w = Program.Window(_windows, _root, EnumNGUIWindow.LifeStatsNew, null);
		NGuiLifeStats stats = w.gameObject.AddComponent<NGuiLifeStats>();
		stats.TransformStamina = Program.Child(w, "Stamina", typeof(UISprite)).transform;
		stats.TransformHealth = Program.Child(w, "Health", typeof(UISprite)).transform;
		stats.TransformFood = Program.Child(w, "Food", typeof(UISprite)).transform;
		stats.TransformWater = Program.Child(w, "Water", typeof(UISprite)).transform;
		w.gameObject.SetActive(true);
		// The compass ring, which NGuiLifeStats turns with the player, holds the markers that NGuiCompass places.
		w = Program.Window(_windows, _root, EnumNGUIWindow.PanelCompass, typeof(NGuiCompass));
		NGuiCompass compass = w.GetComponent<NGuiCompass>();
		stats.TransformCompass = Program.Child(w, "Compass").transform;
		compass.CompassSubgroup = Program.Child(stats.TransformCompass, "Markers").transform;
		compass.CompassMarkerPrefab = Program.Child(prefabs, "CompassMarker").transform;
		Program.Child(compass.CompassMarkerPrefab, "Sprite", typeof(UISprite));
		compass.CompassSize = 100f;
		// The minimap on the compass panel, which GUIInGame shows once the game runs (the map wakes with the world).
		NGuiMapData minimap = Program.BuildMapWindow(w.gameObject, "Minimap", typeof(NGuiMinimap)).GetComponent<NGuiMapData>();
		// A scene would hold this texture in the minimap's inspector field. Here it is read back
		// from the GameManager that BuildGame adds before it calls BuildGameUI. Building the UI
		// before that GameManager exists would leave FindObjectOfType with nothing to find, and
		// this line would throw.
		minimap.FixedSizeTexture = ((GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager))).MapTexture;
		minimap.ZoomDefault = 0.1f;
		stats.TransformMinimap = minimap.transform;
		w = Program.Window(_windows, _root, EnumNGUIWindow.BuffAlert, typeof(NGuiBuffAlert));
		UIGrid alerts = Program.Child(w, "BuffGrid", typeof(UIGrid)).GetComponent<UIGrid>();
		w.GetComponent<NGuiBuffAlert>().buffGrid = alerts;
		GameObject row = Program.Child(alerts.transform, "Row");
		row.SetActive(false);
		Program.Child(row.transform, "BuffIcon", typeof(UISprite), typeof(NguiBuffIcon));
		w.gameObject.SetActive(true);
		w = Program.Window(_windows, _root, EnumNGUIWindow.ActiveItemInfo, null);
		w.gameObject.AddComponent<UIPanel>();
		Program.Labels(w, "lblAmmoCurrent", "lblAmmoFull");
		Program.Child(w, "sprAmmoIcon", typeof(UISprite));
		w.gameObject.AddComponent<NGuiWdwActiveItemInfo>();
		w.gameObject.SetActive(true);

		w = Program.Window(_windows, _root, EnumNGUIWindow.ScoreBoard, null);
		w.gameObject.AddComponent<UIGrid>();
		ScoreListMono score = w.gameObject.AddComponent<ScoreListMono>();
		score.PlayerScoreRow = Program.Child(prefabs, "PlayerScoreRow", typeof(ScoreRowMono));
		Program.Labels(score.PlayerScoreRow.transform, "Number", "Name", "PlayersKilled", "ZombiesKilled", "Deaths", "Score", "Ping");
		foreach (EnumNGUIWindow label in new EnumNGUIWindow[] { EnumNGUIWindow.ZombieCounter, EnumNGUIWindow.ZombieCounterLabel, EnumNGUIWindow.InfoText, EnumNGUIWindow.TooltipLine, EnumNGUIWindow.DayAndTime })
		{
			Program.Window(_windows, _root, label, typeof(UILabel));
		}
		Program.Window(_windows, _root, EnumNGUIWindow.TooltipTexture, typeof(UITexture));
		Program.Window(_windows, _root, EnumNGUIWindow.VoiceTalkEnabled, null);

		Program.Child(_root, "HUDRoot", typeof(NGuiHUDRoot));
		// The HUD text prefab that names an entity over its head: its label (the prefab is kept over scene loads).
		GameObject hudText = (GameObject)Resources.Load("Prefabs/prefabPlayerHUDText", typeof(GameObject));
		if (hudText.GetComponent<NGuiHUDText>() == null)
		{
			Program.Child(hudText, "Label", typeof(UILabel));
			hudText.AddComponent<NGuiHUDText>();
		}
		// The in-game GUI: it registers the game's windows as it wakes, after the window manager.
		Program.Child(_root, "GUIInGame", typeof(GUIFPS), typeof(GUIInGame));
		Program.Child(_root, "DropInWorld", typeof(BoxCollider), typeof(NGuiDropDraggedItemInWorld));
		GameObject popup = Program.Child(_root, "InfoPopup");
		popup.SetActive(false);
		NGuiWdwInfoPopup info = popup.AddComponent<NGuiWdwInfoPopup>();
		info.uiHeader = Program.Child(popup.transform, "Header", typeof(UILabel)).GetComponent<UILabel>();
		info.uiContent = Program.Child(popup.transform, "Content", typeof(UILabel)).GetComponent<UILabel>();
		info.uiBackground = Program.Child(popup.transform, "Background", typeof(UISprite)).GetComponent<UISprite>();
		info.uiDivider = Program.Child(popup.transform, "Divider", typeof(UISprite)).GetComponent<UISprite>();
		info.uiRoot = _root.GetComponent<UIRoot>();
		popup.SetActive(true);
	}

	/// <summary>
	/// An inventory grid of the size given: its cells laid out in GridPanel/UIGrid, made from the slot
	/// and item prefabs.
	/// </summary>
	private static T Grid<T>(Transform _parent, string _name, int _cols, int _rows, GameObject _slot, GameObject _item) where T : NGuiInvGrid
	{
		GameObject go = Program.Child(_parent, _name);
		Program.Child(Program.Child(go.transform, "GridPanel").transform, "UIGrid", typeof(UIGrid));
		T grid = go.AddComponent<T>();
		grid.col = _cols;
		grid.row = _rows;
		grid.prefabSlot = _slot.transform;
		grid.prefabItem = _item.transform;
		return grid;
	}

	// A list whose rows are made from the list item prefab in GridPanel/UIGrid.
	private static T List<T>(Transform _parent, string _name, GameObject _listItem) where T : NGuiList
	{
		GameObject go = Program.Child(_parent, _name);
		Program.Child(Program.Child(go.transform, "GridPanel").transform, "UIGrid", typeof(UIGrid));
		T list = go.AddComponent<T>();
		list.prefabListItem = _listItem.transform;
		return list;
	}

	private static void Labels(Transform _parent, params string[] _names)
	{
		foreach (string name in _names)
		{
			Program.Child(_parent, name, typeof(UILabel));
		}
	}

	// The fire and the preview of what is made, as the campfire and forge windows show them.
	private static void FireParts(Transform _window)
	{
		Transform background = Program.Child(_window, "Background").transform;
		Program.Child(background, "TextureLit", typeof(UITexture));
		Program.Child(background, "TextureNotLit", typeof(UITexture));
		foreach (string name in new string[] { "sprItemBurning", "sprPreview", "sprPreviewFilled", "sprPreviewPercentage" })
		{
			Program.Child(_window, name, typeof(UISprite));
		}
	}
}
