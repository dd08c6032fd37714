/*
 * Runs the create-world screen, which either picks an existing world from a list or names a new
 * empty world with a size. OnOpen registers for GamePrefs changes, and OnClose unregisters and
 * writes the chosen world name into GamePrefs. ToggleStartButton shows the start button only when
 * the current choice is valid. Start, when visible, creates the flat world if requested, switches
 * to edit-world mode and starts a server. OnEnable hides the inputs and shows the not-supported
 * message because its support flag is set to false.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

public class NGuiWdwCreateWorld : MonoBehaviour, IGamePrefsChangedListener, INGuiButtonOnClick
{
    private GUIWindowManager windowManager;

    // main menu
    private Transform startButton;
    private Transform backButton;

    // server settings panel
    private NGuiListWorlds listWorlds;
    private UIInput levelName;
    private UIInput levelDim;
    private UICheckbox cbxSelectWorld;
    private UICheckbox cbxCreateEmpty;

    // error messages + screen overlay
    private Transform wndError_NoCreateWorld;
    private Transform wndError_Name;
    private Transform wndError_Size;

    /// <summary>
    /// While this is true, the pref and checkbox callbacks return without acting.
    /// </summary>
    private bool bInner;
    /// <summary>
    /// DoRecalculations runs from OnOpen on the first open and from OnEnable on later enables.
    /// </summary>
    private bool bJustOpened = true;

    protected void Awake()
    {
        windowManager = (GUIWindowManager)FindObjectOfType(typeof(GUIWindowManager));

        Transform wnd = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.CreateWorld);

        startButton = wnd.Find("btnStart");
        if (startButton)
            startButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;

        backButton = wnd.Find("btnBack");
        if (backButton)
            backButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;

        cbxSelectWorld = wnd.Find("RadioButtonRoot/cbxSelectWorld").GetComponent<UICheckbox>();
        cbxSelectWorld.isChecked = true;
        cbxCreateEmpty = wnd.Find("RadioButtonRoot/cbxCreateEmpty").GetComponent<UICheckbox>();

        listWorlds = wnd.Find("lstWorlds").GetComponent<NGuiListWorlds>();
        levelName = wnd.Find("edtLevelName").GetComponent<UIInput>();
        levelDim = wnd.Find("edtLevelDim").GetComponent<UIInput>();

        wndError_NoCreateWorld = wnd.Find("lblNoCreateWorld");
        wndError_Name = wnd.Find("lblName");
        wndError_Size = wnd.Find("lblSize");
    }

    protected void OnEnable()
    {
        // With the flag false, only the not-supported message is shown, and the start button,
        // checkboxes, list and inputs are hidden.
        bool bCreateWorldSupported = false;
        wndError_NoCreateWorld.gameObject.SetActive(!bCreateWorldSupported);
        wndError_Name.gameObject.SetActive(bCreateWorldSupported);
        wndError_Size.gameObject.SetActive(bCreateWorldSupported);
        startButton.gameObject.SetActive(bCreateWorldSupported);

        cbxSelectWorld.gameObject.SetActive(bCreateWorldSupported);
        cbxCreateEmpty.gameObject.SetActive(bCreateWorldSupported);

        listWorlds.gameObject.SetActive(bCreateWorldSupported);
        levelName.gameObject.SetActive(bCreateWorldSupported);
        levelDim.gameObject.SetActive(bCreateWorldSupported);

        if (!bJustOpened)
            DoRecalculations();
    }

    protected void DoRecalculations()
    {
    }

    protected void OnOpen()
    {
        cbxCreateEmpty.isChecked = false;
        GamePrefs.AddChangeListener(this);
        if (bJustOpened)
        {
            bJustOpened = false;
            DoRecalculations();
        }
        ToggleStartButton();
    }

    protected void OnClose()
    {
        // The listener is removed before GameWorld is written, so that write does not come back
        // through OnGamePrefChanged.
        GamePrefs.RemoveChangeListener(this);
        if (cbxCreateEmpty.isChecked)
        {
            // The empty-world choice stores the typed name; otherwise the selected list entry is
            // stored. Both are trimmed.
            if (levelName != null && levelName.value != null)
                GamePrefs.Set(EnumGamePrefs.GameWorld, levelName.value.Trim());
        }
        else
        {
            if (listWorlds != null && listWorlds.SelectedListEntry != null)
                GamePrefs.Set(EnumGamePrefs.GameWorld, listWorlds.SelectedListEntry.Trim());
        }
    }

    public void NGuiButtonOnClick(Transform _t)
    {
        // The activeSelf check ignores clicks while ToggleStartButton or OnEnable has hidden the
        // button.
        if (startButton.gameObject.activeSelf && _t == startButton)
        {
            // create world
            windowManager.Close(EnumNGUIWindow.CreateWorld.ToString());
            // The name and size come from the CreateLevelName and CreateLevelDim prefs, not from
            // the input fields; int.Parse throws if the size is not a number.
            if (cbxCreateEmpty.isChecked)
                StaticDirectories.CreateFlatWorld(
                    GamePrefs.GetString(EnumGamePrefs.CreateLevelName),
                    int.Parse(GamePrefs.GetString(EnumGamePrefs.CreateLevelDim)));

            GamePrefs.Set(EnumGamePrefs.GameMode, typeof(GameModeEditWorld).Name);

            // Same server start as the continue-game screen: 32 connections on the configured
            // port, with NAT only when there is no public address, NAT is not disabled and the
            // server is public.
            NetworkConnectionError initializeServerRes = Network.InitializeServer(32, GamePrefs.GetInt(EnumGamePrefs.ServerPort), (!Network.HavePublicAddress() && !GamePrefs.GetBool(EnumGamePrefs.DisableNAT)) && GamePrefs.GetBool(EnumGamePrefs.ServerIsPublic));
            if (initializeServerRes != NetworkConnectionError.NoError)
            {
                ErrorDialogWindow resetCallback = (ErrorDialogWindow)windowManager.GetWindow(ErrorDialogWindow.ID);
                resetCallback.Title = "Error initialising server: ";
                resetCallback.Text = string.Empty + initializeServerRes;
                windowManager.Open(resetCallback, false);
            }
        }
        else if (_t == backButton)
        {
            windowManager.Close(EnumNGUIWindow.CreateWorld.ToString());
            windowManager.Open(EnumNGUIWindow.TitleMenu.ToString(), true);
        }
    }

    public void OnListSelected()
    {
        cbxSelectWorld.isChecked = true;
        ToggleStartButton();
    }

    public void OnGamePrefChanged(EnumGamePrefs _gamePrefEnum)
    {
        if (bInner)
            return;
        // A change to the world name or size means a new world is being entered, so the
        // empty-world box is checked.
        if (_gamePrefEnum == EnumGamePrefs.GameWorld || _gamePrefEnum == EnumGamePrefs.CreateLevelDim)
        {
            // set checkbox if levelname or size changed
            if (!cbxCreateEmpty.isChecked)
                cbxCreateEmpty.isChecked = true;
            ToggleStartButton();
        }
    }

    protected void OnCbxChanged(bool _value)
    {
        if (bInner)
            return;
        ToggleStartButton();
    }

    private void ToggleStartButton()
    {
        bool bStartingPossible = true;
        if (cbxSelectWorld.isChecked)
        {
            // Choosing an existing world needs a selected row, meaning an index of 0 or more.
            bStartingPossible = listWorlds.SelectedListIndex >= 0;
        }
        else
        {
            int num = 0;
            // A new world needs a non-empty name, no existing folder under Data/Worlds with that
            // name, and a size that parses to more than 5. Example: the name "test" with no such
            // folder and the size "6" enable start, while the size "5" or "abc" does not.
            bStartingPossible = (levelName.text.Length > 0 && !Directory.Exists(GameUtils.GetRelativePath("Data/Worlds") + "/" + levelName.value) && int.TryParse(levelDim.value, out num)) && num > 5;
        }
        startButton.gameObject.SetActive(bStartingPossible);
    }
}
