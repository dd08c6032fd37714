/*
 * Opens and closes the crafting screen together with the bag, and plays an open or close sound
 * each time. In edit mode it uses the crafting editor panel in place of the normal crafting panel.
 */
using UnityEngine;

public class CraftingWindow : GuiWindow
{
	public static string WindowName = typeof(CraftingWindow).Name;

	private GameManager gameManager;

	public CraftingWindow(GameManager _gameManager)
		: base(WindowName, 0, 0, _hasCaption: false)
	{
		gameManager = _gameManager;
	}

	public override void OnOpen()
	{
		base.OnOpen();
		gameManager.World.audioManager.PlayOneShot(gameManager.World.GetLocalPlayerId(), "Crafting/open_inventory");
		if (!gameManager.IsEditMode())
		{
			NGUIWindowManager.Instance.Open(EnumNGUIWindow.Crafting);
		}
		else
		{
			NGUIWindowManager.Instance.Open(EnumNGUIWindow.CraftingEditor);
		}
		windowManager.OpenBag(_bKeyboardOpening: true);
	}

	public override void OnClose()
	{
		gameManager.World.audioManager.PlayOneShot(gameManager.World.GetLocalPlayerId(), "Crafting/close_inventory");
		if (!gameManager.IsEditMode())
		{
			// In normal mode, the crafting grid's ClearBadItems runs before its panel is closed,
			// while the panel can still be found.
			cleanupBlockPicker();
			NGUIWindowManager.Instance.Close(EnumNGUIWindow.Crafting);
		}
		else
		{
			NGUIWindowManager.Instance.Close(EnumNGUIWindow.CraftingEditor);
		}
		windowManager.CloseBag();
	}

	private void cleanupBlockPicker()
	{
		// Each lookup step returns quietly if the window, its InvGridCrafting child or the grid
		// component is missing.
		Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Crafting);
		if (!(window == null))
		{
			Transform transform = window.Find("InvGridCrafting");
			if (!(transform == null))
			{
				NGuiInvGridCrafting component = transform.GetComponent<NGuiInvGridCrafting>();
				if (!(component == null))
				{
					component.ClearBadItems();
				}
			}
		}
	}
}
