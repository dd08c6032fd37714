/*
 * Controller for the new-game window. Awake finds the window's buttons and option panel by child
 * name and registers this object as each button's click delegate, so every click comes back
 * through NGuiButtonOnClick. That handler compares the clicked transform with the cached buttons
 * and then does one of four things: starts a server with the saved options, returns to the title
 * menu, resets the options, or pages through them via MonoGameOptionPanel. OnOpen and OnClose add
 * and remove this window as a GamePrefs change listener, so they need to be called in pairs.
 */
using System;
using UnityEngine;

public class NGuiWdwNewGame : MonoBehaviour, IGamePrefsChangedListener, INGuiButtonOnClick
{
    private GUIWindowManager windowManager;
    private Transform btnStart;
    private Transform btnBack;
    private Transform btnContinue;
    private Transform btnResetGameOptions;
    private Transform btnPrevPage;
    private Transform btnNextPage;
    private Transform GameOptionsPanel;
    private NGuiListWorlds thisList;
    private UIInput joinServerIP;
    private UICheckbox cbxDedicatedServer;
    private UICheckbox cbxEnableRemote;
    private UICheckbox cbxUseNAT;
    private UILabel lblWorldSize;
    private UILabel lblWorldSizeInfo;
    private MonoGameOptionPanel mainOptionPanel;
    /// <summary>
    /// While this is true, OnEnable returns before calling UpdateButtonState; it starts as true.
    /// </summary>
    private bool startEnabled = true;

    protected void Awake()
    {
        // Takes the first GUIWindowManager found in the scene; every later Close and Open call
        // goes through it.
        this.windowManager = (GUIWindowManager) UnityEngine.Object.FindObjectOfType(typeof(GUIWindowManager));
        Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.NewGame);
        this.btnStart = window.Find("btnStart");
        // The cast runs Unity's object truth test, so a missing child leaves the field null and
        // that button simply gets no click delegate. NGuiButtonOnClick reads btnStart.gameObject
        // without a check, so btnStart must exist.
        if ((UnityEngine.Object) this.btnStart)
            this.btnStart.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        this.btnBack = window.Find("btnBack");
        if ((UnityEngine.Object) this.btnBack)
            this.btnBack.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        this.btnResetGameOptions = window.Find("btnResetGameOptions");
        if ((UnityEngine.Object) this.btnResetGameOptions)
            this.btnResetGameOptions.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        this.GameOptionsPanel = window.Find("GameOptionsPanel");
        if ((UnityEngine.Object) this.GameOptionsPanel)
            this.mainOptionPanel = this.GameOptionsPanel.GetComponent<MonoGameOptionPanel>();
        // The two paging buttons are looked up with FindInChilds instead of Find, unlike the other
        // buttons.
        this.btnPrevPage = window.FindInChilds("btnPreviousPage");
        if ((UnityEngine.Object) this.btnPrevPage)
            this.btnPrevPage.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        this.btnNextPage = window.FindInChilds("btnNextPage");
        // The early return only skips wiring the next-page button when it is missing.
        if (!(UnityEngine.Object) this.btnNextPage)
            return;
        this.btnNextPage.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
    }

    protected void OnEnable()
    {
        if (this.startEnabled)
            return;
        this.UpdateButtonState();
    }

    protected void OnOpen()
    {
        GamePrefs.AddChangeListener((IGamePrefsChangedListener) this);
    }

    protected void OnClose()
    {
        GamePrefs.RemoveChangeListener((IGamePrefsChangedListener) this);
    }

    public void NGuiButtonOnClick(Transform _t)
    {
        // Start counts only while its own GameObject is active (activeSelf, which ignores
        // parents). An inactive Start button falls through the other comparisons and the click is
        // ignored.
        if (this.btnStart.gameObject.activeSelf && (UnityEngine.Object) _t == (UnityEngine.Object) this.btnStart)
        {
            this.windowManager.Close(EnumNGUIWindow.NewGame.ToString());
            GamePrefs.SetPersistent(EnumGamePrefs.GameMode, true);
            // The options are saved before the next line reads ServerPort, DisableNAT and
            // ServerIsPublic from GamePrefs.
            this.mainOptionPanel.SaveGameOptions();
            // Allows 32 connections on the stored port. NAT is requested only when there is no
            // public address, NAT is not disabled and the server is public. For example, with no
            // public address, DisableNAT false and ServerIsPublic true, NAT is on; with any public
            // address it is off.
            NetworkConnectionError networkConnectionError = Network.InitializeServer(32, GamePrefs.GetInt(EnumGamePrefs.ServerPort), !Network.HavePublicAddress() && !GamePrefs.GetBool(EnumGamePrefs.DisableNAT) && GamePrefs.GetBool(EnumGamePrefs.ServerIsPublic));
            // On success nothing else happens here, and the window is already closed.
            if (networkConnectionError == NetworkConnectionError.NoError)
                return;
            // On failure the new-game window stays closed, and an error dialog shows the
            // NetworkConnectionError value as its text.
            ErrorDialogWindow window = (ErrorDialogWindow) this.windowManager.GetWindow(ErrorDialogWindow.ID);
            window.Title = "Error initialising server: ";
            window.Text = string.Empty + (object) networkConnectionError;
            this.windowManager.Open((GuiWindow) window, true);
        }
        else if ((UnityEngine.Object) _t == (UnityEngine.Object) this.btnBack)
        {
            this.windowManager.Close(EnumNGUIWindow.NewGame.ToString());
            this.windowManager.Open(EnumNGUIWindow.TitleMenu.ToString(), true);
        }
        else if ((UnityEngine.Object) _t == (UnityEngine.Object) this.btnResetGameOptions)
        {
            this.mainOptionPanel.ResetToDefaults();
        }
        else if ((UnityEngine.Object) _t == (UnityEngine.Object) this.btnPrevPage)
        {
            this.mainOptionPanel.PreviousPage();
        }
        else
        {
            // A transform that matches none of the cached buttons is ignored.
            if (!((UnityEngine.Object) _t == (UnityEngine.Object) this.btnNextPage))
                return;
            this.mainOptionPanel.NextPage();
        }
    }

    public void OnListSelected()
    {
    }

    public void OnGamePrefChanged(EnumGamePrefs _gamePrefEnum)
    {
    }

    private void UpdateButtonState()
    {
    }
}
