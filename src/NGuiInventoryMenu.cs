/*
 * Keeps the inventory window's tab buttons in step with the page that window shows. Awake finds
 * the GameManager, gets the inventory TabbedMenuWindow from its window manager, and makes itself
 * the click delegate of the crafting and character buttons. A click switches the window to that
 * button's page by name. Each Update reads the current page name and recolours the labels of the
 * matching button.
 */
using UnityEngine;

public class NGuiInventoryMenu : MonoBehaviour, INGuiButtonOnClick
{
	public Transform btnCrafting;
	public Transform btnCharacter;
	public Transform btnInventory;
	
	GameManager gameManager;
	TabbedMenuWindow windowDesktop;
	
	Color textColorActive;
	
	protected void Awake()
	{
		textColorActive = new Color(0.9607843f, 0.9019608f, 0.42745098f, 1f);
		
		gameManager = (GameManager)GameObject.FindObjectOfType(typeof(GameManager));
		windowDesktop = (TabbedMenuWindow)gameManager.windowManager.GetWindow(TabbedMenuWindow.InventoryWindowId);
		
		if (btnCrafting != null)
			btnCrafting.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		
		if (btnCharacter != null)
			btnCharacter.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
	}

	protected void Update()
	{
		if (windowDesktop.GetWindowTypeName().Equals(CraftingWindow.WindowName) && btnCrafting != null)
			SetActiveButton(btnCrafting);
		else if (windowDesktop.GetWindowTypeName().Equals(InventoryWindowController.ControllerName) && btnCharacter != null)
			SetActiveButton(btnCharacter);
	}
	
	public void NGuiButtonOnClick(Transform _t)
	{
		if (_t == btnCrafting)
		{
			windowDesktop.SwitchWindow(CraftingWindow.WindowName);
		}
		else if (_t == btnCharacter)
		{
			windowDesktop.SwitchWindow(InventoryWindowController.ControllerName);
		}
	}

	/// <summary>
	/// Every direct child of this object must have a Label child with a UILabel. All of them are
	/// reset to white, then the given button gets textColorActive and the inventory button is
	/// greyed.
	/// </summary>
	void SetActiveButton(Transform _t)
	{
		foreach (Transform child in transform)
			child.FindChild("Label").GetComponent<UILabel>().color = Color.white;
		
		_t.FindChild("Label").GetComponent<UILabel>().color = textColorActive;
		btnInventory.FindChild("Label").GetComponent<UILabel>().color = Color.gray;
	}
}
