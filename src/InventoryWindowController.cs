/*
 * Shows the character inventory together with the bag. Open plays a sound, opens the Character
 * window and opens the bag; Close plays the matching sound and closes both.
 */
using UnityEngine;

public class InventoryWindowController : GuiWindow
{
	public static string ControllerName = typeof(InventoryWindowController).Name;

	private GameManager m_GameManager;

	public InventoryWindowController(GameManager _gameManager) : base(InventoryWindowController.ControllerName, 0, 0, false)
	{
		this.m_GameManager = _gameManager;
	}

	public override void Open()
	{
		base.Open();
		this.m_GameManager.World.audioManager.PlayOneShot(this.m_GameManager.World.GetLocalPlayerId(), "Crafting/open_inventory");
		NGUIWindowManager.Instance.Open(EnumNGUIWindow.Character);
		// The bag is opened with true here, whereas the campfire window passes false.
		this.m_GameManager.windowManager.OpenBag(true);
	}

	public override void Close()
	{
		this.m_GameManager.World.audioManager.PlayOneShot(this.m_GameManager.World.GetLocalPlayerId(), "Crafting/close_inventory");
		NGUIWindowManager.Instance.Close(EnumNGUIWindow.Character);
		this.m_GameManager.windowManager.CloseBag();
	}
}
