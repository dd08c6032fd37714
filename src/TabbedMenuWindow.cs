/*
 * Hosts the inventory screen as one tabbed container that keeps a single active child window.
 * OnOpen plays a sound, opens the NGUI inventory menu and opens the active child, which is the
 * crafting window on first use. SwitchWindow swaps the child, and the choice persists across close
 * and reopen.
 */
using UnityEngine;

public class TabbedMenuWindow : GuiWindow
{
    public static string InventoryWindowId = typeof(TabbedMenuWindow).Name;

    private GameManager gameManager;

    private GuiWindow activeWindow;

    public TabbedMenuWindow(GameManager _gameManager)
        : base(InventoryWindowId, 0, 0, false)
    {
        gameManager = _gameManager;
    }

    public override void OnOpen()
    {
        gameManager.World.audioManager.PlayOneShot(gameManager.World.GetLocalPlayerId(), "Crafting/open_inventory");
        NGUIWindowManager.Instance.Open(EnumNGUIWindow.InventoryMenu);
        if (activeWindow == null)
        {
            // Only a null active window falls back to crafting, so reopening returns to the last
            // tab.
            activeWindow = gameManager.windowManager.GetWindow(CraftingWindow.WindowName);
        }
        gameManager.windowManager.Open(activeWindow, false);
    }

    public override void OnClose()
    {
        NGUIWindowManager.Instance.Close(EnumNGUIWindow.InventoryMenu);
        gameManager.World.audioManager.PlayOneShot(gameManager.World.GetLocalPlayerId(), "Crafting/close_inventory");
        gameManager.windowManager.Close(activeWindow);
    }

    public string GetWindowTypeName()
    {
        if (activeWindow != null)
        {
            return activeWindow.GetType().Name;
        }
        // With no active window, the name is empty.
        return string.Empty;
    }

    public void SwitchWindow(string windowID)
    {
        if (activeWindow != null)
        {
            gameManager.windowManager.Close(activeWindow);
        }
        // An unknown ID leaves activeWindow null, and the next OnOpen falls back to crafting.
        activeWindow = gameManager.windowManager.GetWindow(windowID);
        if (activeWindow != null)
        {
            gameManager.windowManager.Open(activeWindow, false);
        }
    }
}
