/*
 * Connects the NGUI in-game menu to game actions. The constructor finds the quit, suicide, save
 * and terrain tools buttons by name and sets this object as the click delegate of each button that
 * has a handler. NGuiButtonOnClick then compares the clicked transform against the stored buttons
 * and picks the action. Opening and closing this window also opens and closes the NGUI menu, and
 * the debug menu when that preference is on.
 */
using UnityEngine;

public class InGameMenuWindow : GuiWindow, INGuiButtonOnClick
{
    public static string InGameMenuWindowId = typeof(InGameMenuWindow).Name;

    protected GameManager gameManager;

    protected GameObject wdwTerrainTools;

    private Transform quitButton;

    private Transform suicideButton;

    private Transform saveButton;

    private Transform terrainToolsButton;

    public InGameMenuWindow(GameManager _gm, GUIInGame _guiInGame)
        : base(InGameMenuWindowId, new Rect(25f, 10f, 480f, 220f), false)
    {
        gameManager = _gm;
        quitButton = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.InGameMenu).Find("btnQuitGame");
        // Buttons that are missing or have no click handler stay unregistered, so clicks on them
        // never reach this class.
        if ((bool)quitButton && quitButton.GetComponent<NGuiButtonOnClickHandler>() != null)
        {
            quitButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }
        suicideButton = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.InGameMenu).Find("btnSuicide");
        if ((bool)suicideButton && suicideButton.GetComponent<NGuiButtonOnClickHandler>() != null)
        {
            suicideButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }
        saveButton = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.InGameMenu).Find("btnSave");
        if ((bool)saveButton && saveButton.GetComponent<NGuiButtonOnClickHandler>() != null)
        {
            saveButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
        }
        terrainToolsButton = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.InGameMenu).Find("btnTerrainTools");
        if (terrainToolsButton != null)
        {
            // The terrain tools button is visible only in edit mode.
            terrainToolsButton.gameObject.SetActive(gameManager.IsEditMode());
            if (terrainToolsButton.GetComponent<NGuiButtonOnClickHandler>() != null)
            {
                terrainToolsButton.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
            }
            // The terrain tools window is found two parents above the menu window.
            wdwTerrainTools = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.InGameMenu).parent.parent.FindInChilds("wdwTerrainTools").gameObject;
        }
    }

    public void NGuiButtonOnClick(Transform _t)
    {
        // Dispatch compares transform references, so only the buttons stored in the constructor
        // trigger an action.
        if (_t == quitButton)
        {
            gameManager.Disconnect();
        }
        else if (_t == suicideButton)
        {
            windowManager.Close(this);
            // Resetting the spawn position to Undef before dealing damage equal to current health
            // kills the player with that position cleared.
            gameManager.World.GetLocalPlayer().lastSpawnPosition = SpawnPosition.Undef;
            gameManager.World.GetLocalPlayer().DamageEntity(new DamageSource(EnumDamageSourceType.Suicide), gameManager.World.GetLocalPlayer().Health);
        }
        else if (_t == saveButton)
        {
            gameManager.ChunkProvider.SaveAll();
        }
        else if (_t == terrainToolsButton)
        {
            if (NGUIWindowManager.Instance.IsShowing(EnumNGUIWindow.TerrainTools))
            {
                NGUIWindowManager.Instance.Close(EnumNGUIWindow.TerrainTools);
                // Closing terrain tools also clears the active block tool; opening it leaves the
                // tool unchanged.
                gameManager.SetActiveBlockTool(null);
            }
            else
            {
                NGUIWindowManager.Instance.Open(EnumNGUIWindow.TerrainTools);
            }
        }
    }

    public override void OnOpen()
    {
        // The save button is shown only in edit mode, checked each time the menu opens.
        saveButton.gameObject.SetActive(gameManager.IsEditMode());
        NGUIWindowManager.Instance.Open(EnumNGUIWindow.InGameMenu);
        if (GamePrefs.GetBool(EnumGamePrefs.DebugMenuEnabled) && gameManager.windowManager.IsWindowOpen(InGameMenuWindowId))
        {
            // The debug menu is placed 150 pixels from the right edge, 20 down, before it opens.
            gameManager.windowManager.GetWindow(DebugMenuWindow.DebugMenuWindowId).SetPosition(Screen.width - 150, 20f);
            gameManager.windowManager.Open(DebugMenuWindow.DebugMenuWindowId, false);
        }
    }

    public override void OnClose()
    {
        NGUIWindowManager.Instance.Close(EnumNGUIWindow.InGameMenu);
        gameManager.windowManager.Close(DebugMenuWindow.DebugMenuWindowId);
    }
}
