/*
 * Drives the continue-game screen. Start saves the chosen game options and starts a server, back
 * returns to the title menu, and delete shows a confirm panel before removing a save folder. Every
 * button routes its clicks to NGuiButtonOnClick, which tells the buttons apart by Transform
 * identity. The save list and paging live in the game option panel, which this window calls to
 * page, save options and rebuild the list after a delete.
 */
using UnityEngine;
using System.IO;

public class NGuiWdwContinueGame : MonoBehaviour, INGuiButtonOnClick
{
    private GUIWindowManager windowManager;

    // main menu
    private Transform startButton;
    private Transform backButton;
    private Transform deleteSaveButton;

    // delete confirm panel
    private Transform confirmPanel;
    private Transform confirmButton;
    private Transform cancelButton;

    private MonoGameOptionPanel gameOptionPanel;

    // paging controls
    private Transform previousPageButton;
    private Transform nextPageButton;

    protected void Awake()
    {
        windowManager = (GUIWindowManager)FindObjectOfType(typeof(GUIWindowManager));

        Transform wnd = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.ContinueGame);

        // A missing button is skipped and its field stays null, so that field never matches a
        // clicked Transform.
        startButton = wnd.Find("btnStart");
        if (startButton)
            startButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;

        backButton = wnd.Find("btnBack");
        if (backButton)
            backButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;

        deleteSaveButton = wnd.Find("btnDelete");
        if (deleteSaveButton)
            deleteSaveButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;

        confirmPanel = wnd.Find("pnlConfirm");
        // Unlike the buttons, the confirm panel and the option panel are required: if one is
        // missing, Awake fails here.
        gameOptionPanel = wnd.Find("GameOptionsPanel").GetComponent<MonoGameOptionPanel>();

        confirmButton = confirmPanel.FindChild("btnConfirm");
        if (confirmButton)
            confirmButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        cancelButton = confirmPanel.FindChild("btnCancel");
        if (cancelButton)
            cancelButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;

        previousPageButton = wnd.FindInChilds("btnPreviousPage");
        if (previousPageButton)
        {
            previousPageButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }
        nextPageButton = wnd.FindInChilds("btnNextPage");
        if (nextPageButton)
        {
            nextPageButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }
    }

    public void NGuiButtonOnClick(Transform _t)
    {
        if (_t == startButton)
        {
            // continue game
            windowManager.Close(EnumNGUIWindow.ContinueGame.ToString());
            // Options are saved first, before the port and NAT prefs below are read.
            gameOptionPanel.SaveGameOptions();

            // Allows 32 connections on the configured port. NAT is requested only when the machine
            // has no public address, NAT is not disabled and the server is public. On failure, the
            // error dialog shows the error code.
            NetworkConnectionError initializeServerRes = Network.InitializeServer(32, GamePrefs.GetInt(EnumGamePrefs.ServerPort), (!Network.HavePublicAddress() && !GamePrefs.GetBool(EnumGamePrefs.DisableNAT)) && GamePrefs.GetBool(EnumGamePrefs.ServerIsPublic));
            if (initializeServerRes != NetworkConnectionError.NoError)
            {
                ErrorDialogWindow resetCallback = (ErrorDialogWindow)windowManager.GetWindow(ErrorDialogWindow.ID);
                resetCallback.Title = "Error initialising server: ";
                resetCallback.Text = string.Empty + initializeServerRes;
                windowManager.Open(resetCallback, true);
            }
        }
        else if (_t == backButton)
        {
            windowManager.Close(EnumNGUIWindow.ContinueGame.ToString());
            windowManager.Open(EnumNGUIWindow.TitleMenu.ToString(), true);
        }
        else if (_t == deleteSaveButton)
        {
            // show the confirm panel here
            gameOptionPanel.SaveGameList.parent.gameObject.GetComponent<UIPanel>().alpha = 0.23f;
            confirmPanel.gameObject.SetActive(true);
        }
        else if (_t == confirmButton)
        {
            gameOptionPanel.SaveGameList.parent.gameObject.GetComponent<UIPanel>().alpha = 1f;
            confirmPanel.gameObject.SetActive(false);
            // The save folder is Data/Worlds/<world>/Saves/<game name>, built from the current
            // prefs. If it is absent, the whole directory from GetSaveGameDir is deleted
            // recursively instead, if that directory exists.
            string path = GameUtils.GetRelativePath("Data/Worlds") + "/" + GamePrefs.GetString(EnumGamePrefs.GameWorld) + "/Saves/" + GamePrefs.GetString(EnumGamePrefs.GameName);
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
            else if (Directory.Exists(StaticDirectories.GetSaveGameDir()))
            {
                Directory.Delete(StaticDirectories.GetSaveGameDir(), true);
            }
            // The list is rebuilt so the deleted save no longer appears.
            gameOptionPanel.SetUpSaveGameList();
        }
        else if (_t == cancelButton)
        {
            gameOptionPanel.SaveGameList.parent.gameObject.GetComponent<UIPanel>().alpha = 1f;
            confirmPanel.gameObject.SetActive(false);
        }
        else if (_t == previousPageButton)
        {
            gameOptionPanel.PreviousPage();
        }
        else if (_t == nextPageButton)
        {
            gameOptionPanel.NextPage();
        }
    }
}
