/*
 * Drives the title scene. Awake builds startup state from the command line and registers the
 * connect-error, loading and version-check windows. Unless the game runs as a dedicated server,
 * Awake also applies the saved resolution and volume. Start runs only when the startup helper
 * allows the menu: it registers the remaining menu windows and starts the startup login. The login
 * callback then opens the Steam account window, joins a lobby, connects to an address or opens the
 * title menu. Update keeps the loading window open and fed with level-load progress while a load
 * runs.
 */
using System;
using UnityEngine;
public class MainMenuMono : MonoBehaviour, IGUIWindowMessageBoxCallback
{
	private GUIWindowManager windowManager;
	private GuiWindow wdwTitleMenu;
	private GuiWindow wdwOptionsGraphics;
	private GuiWindow wdwOptionsAudio;
	private GuiWindow wdwOptionsPlayer;
    private ErrorDialogWindow wdwConnectToServer;
    private ConnectingWindow wdwLoadingScreen;
    private GuiWindow wdwCheckVersion;
    public GUISkin gameGUISkin;
    private GameStartupHelper gameStartupHelper;

    protected void Awake()
    {
        this.gameStartupHelper = new GameStartupHelper();
        this.gameStartupHelper.Init();
        // Started before the dedicated-server check below, so it also runs on dedicated servers.
        StartCoroutine(SteamMasterServer.SetUpNAT());

        // Assumes a GUIWindowManager exists in the scene; if none is found, the cast gives null
        // and the Add calls below throw.
        this.windowManager = (GUIWindowManager)UnityEngine.Object.FindObjectOfType(typeof(GUIWindowManager));


        // Receives this object, which implements the message box callback, so pressing OK lands in
        // GUIWindowMessageBox_OnOkPressed.
        this.wdwConnectToServer = new ErrorDialogWindow(this);

        this.windowManager.Add(ErrorDialogWindow.ID, this.wdwConnectToServer);
        
        


        this.wdwLoadingScreen = new ConnectingWindow();
		
        this.windowManager.Add(ConnectingWindow.ID, this.wdwLoadingScreen);
		
		
        this.wdwCheckVersion = new NGuiWindowBase(EnumNGUIWindow.CheckingVersion);
		
        this.windowManager.Add(EnumNGUIWindow.CheckingVersion.ToString(), (GuiWindow)this.wdwCheckVersion);
        string[] args = System.Environment.GetCommandLineArgs();
        // Parsed in Awake so the helper's flags are already set when Start and Update read them.
        gameStartupHelper.ParseCommandLine(args);

        // Dedicated servers stop here and skip all display and audio setup.
        if (GamePrefs.GetBool(EnumGamePrefs.DedicatedServer))
            return;

        //Set Default Resolution
        int iWidth =  PlayerPrefs.HasKey("Screenmanager Resolution Width") ? PlayerPrefs.GetInt("Screenmanager Resolution Width") : BlockConstants.DefaultResolution.x;
        int iHeight = PlayerPrefs.HasKey("Screenmanager Resolution Height") ? PlayerPrefs.GetInt("Screenmanager Resolution Height") : BlockConstants.DefaultResolution.y;
        //Ensure Resolution is at least the minimum resolution
        iWidth = Math.Max(iWidth, BlockConstants.DefaultResolution.x);
        iHeight = Math.Max(iHeight, BlockConstants.DefaultResolution.y);
        // The mode is changed only when the size differs. Fullscreen comes from the saved pref and
        // is windowed when no pref exists.
        if ( Screen.width != iWidth || Screen.height != iHeight)
            Screen.SetResolution(iWidth, iHeight, PlayerPrefs.HasKey("Screenmanager Is Fullscreen mode") ? PlayerPrefs.GetInt("Screenmanager Is Fullscreen mode") != 0 : false);
        
        //Set Default Audio Volume
        AudioListener.volume = Math.Min(GamePrefs.GetFloat(EnumGamePrefs.OptionsOverallAudioVolumeLevel), 1.0f);
    }

    protected void Start()
    {
        
        // When the helper says not to open the menu, no menu windows are registered and no login
        // starts.
        if ( !gameStartupHelper.bOpenMainMenuAfterAwake )
            return;

        // These windows must be registered before CheckVersion, because the login callback opens
        // TitleMenu and AccountSteam by these names.
        this.windowManager.Add(EnumNGUIWindow.TitleMenu.ToString(), new NGuiWindowBase(EnumNGUIWindow.TitleMenu));
		
        this.windowManager.Add(EnumNGUIWindow.OptionsSelect.ToString(), new NGuiWindowBase(EnumNGUIWindow.OptionsSelect, true));
        this.windowManager.Add(EnumNGUIWindow.OptionsGraphics.ToString(), new NGuiWindowBase(EnumNGUIWindow.OptionsGraphics));
        this.windowManager.Add(EnumNGUIWindow.OptionsAudio.ToString(), new NGuiWindowBase(EnumNGUIWindow.OptionsAudio));
        this.windowManager.Add(EnumNGUIWindow.OptionsPlayer.ToString(), new NGuiWindowBase(EnumNGUIWindow.OptionsPlayer));
        this.windowManager.Add(EnumNGUIWindow.OptionsControls.ToString(), new NGuiWindowBase(EnumNGUIWindow.OptionsControls));
		
        this.windowManager.Add(EnumNGUIWindow.NewGame.ToString(), new NGuiWindowBase(EnumNGUIWindow.NewGame));
        this.windowManager.Add(EnumNGUIWindow.ContinueGame.ToString(), new NGuiWindowBase(EnumNGUIWindow.ContinueGame));
		
        this.windowManager.Add(EnumNGUIWindow.CreateWorld.ToString(), new NGuiWindowBase(EnumNGUIWindow.CreateWorld));
        this.windowManager.Add(EnumNGUIWindow.ConnectToServer.ToString(), new NGuiWindowBase(EnumNGUIWindow.ConnectToServer));
        this.windowManager.Add(EnumNGUIWindow.AccountSteam.ToString(), new NGuiWindowBase(EnumNGUIWindow.AccountSteam));
        this.windowManager.Add(EnumNGUIWindow.Credits.ToString(), new NGuiWindowBase(EnumNGUIWindow.Credits));
		
        this.windowManager.Add(DoneDialogWindow.WindowName, new DoneDialogWindow());
		
        this.CheckVersion();
		
        // GameObject.Find returns null when no such object exists, which makes the next line
        // throw.
        GameObject go = GameObject.Find("lblCopyright");
        go.GetComponent<UILabel>().text = "Copyright (c) in 2014 by Bluecrest Studios Inc.";

        GameObject go2 = GameObject.Find("lblVersion");
        go2.GetComponent<UILabel>().text = "Version Alpha 9.0 (b33)";
        // Frees the cursor for menu use.
        Screen.lockCursor = false;
    }
	
	private void CheckVersion()
	{
        StartAutoLogin();
        // Set right after the login is requested, without regard to its outcome.
        GameStats.Set(EnumGameStats.IsVersionCheckDone, true);
	}

    public void StartAutoLogin()
    {
        // Dedicated servers go straight to the title menu with no login.
        if ( GamePrefs.GetBool( EnumGamePrefs.DedicatedServer ) )
            windowManager.Open( EnumNGUIWindow.TitleMenu.ToString(), true );
        else
            Authenticator.Instance.LoginUserOnStartup( delegate( string _playername, bool _bLoginSuccessfull, string _msg )
            {
                // NGuiWdwAccountSteam.Update copies this message into its feedback label, so the
                // account window shows why login failed.
                NGuiWdwAccountSteam.sLoginResult = _msg;
                if ( !_bLoginSuccessfull )
	{
                    // A failed login always leads to the account window, whatever the command line
                    // asked for.
                    windowManager.Open( EnumNGUIWindow.AccountSteam.ToString(), true );
	}
                else if ( gameStartupHelper.bJoinLobby )
                {
                    // The lobby to join takes precedence over connecting to an address when the
                    // command line set both.
                    ManagedSteam.Steam.Instance.Matchmaking.JoinLobby( new ManagedSteam.SteamTypes.SteamID( gameStartupHelper.iLobbyToJoin ) );
                }
                else if ( gameStartupHelper.bConnectToIP )
                {
                    ConnectionManager.Instance.Connect( gameStartupHelper.sIPToConnect, gameStartupHelper.iPortToConnect, null );
                }
            else
                {
                    // With no lobby or address to join, a successful login ends at the title menu.
                    windowManager.Open( EnumNGUIWindow.TitleMenu.ToString(), true );
                }
            } );
    }

    protected void Update()
    {

        if ( !gameStartupHelper.bOpenMainMenuAfterAwake )
            return;
        // Opens the loading window once a level load starts, unless it is already open.
        if (ConnectionManager.LevelLoadOperation != null && !this.windowManager.IsWindowOpen(ConnectingWindow.ID))
            this.windowManager.Open(ConnectingWindow.ID, true);
		if (ConnectionManager.LevelLoadOperation != null)
		{
            this.wdwLoadingScreen.SetText(string.Format("Loading please wait...", new object[0]));
            // Progress is scaled by 1.18 and capped at 1. For example, a raw 0.9 gives 1.062 and
            // shows as 1, so the bar reads full before the operation reports done.
            this.wdwLoadingScreen.SetProgress(Mathf.Min(1f, ConnectionManager.LevelLoadOperation.progress * 1.18f));
        }
        
	}

    protected void OnApplicationQuit()
    {
        // Saves the game prefs on quit, so option changes persist to the next run.
        GamePrefs.Instance.Save();
    }

    public void GUIWindowMessageBox_OnOkPressed()
    {
        // Pressing OK on the error dialog returns to the title menu.
        this.windowManager.Open(EnumNGUIWindow.TitleMenu.ToString(), true);
    }
}
