/*
 * Drives the creative block menu. Opening shows the panel, clears and focuses its search box, and
 * plays a sound. Closing writes every block group flagged dirty to file, plays a close sound and
 * closes the panel.
 */
using UnityEngine;

public class CreativeMenuWindow : GuiWindow
{
	public static string WindowName = typeof(CreativeMenuWindow).Name;

	private GUICompList m_lootBox;

	private GameManager gameManager;

	public CreativeMenuWindow(GameManager _gm)
		: base(WindowName, 0, 0, _hasCaption: false)
	{
		// Keeps the default x, width and height, but pins the window 10 units from the top.
		m_WinPosition = new Rect(m_WinPosition.x, 10f, m_WinPosition.width, m_WinPosition.height);
		gameManager = _gm;
	}

	public override void DrawContent(bool _inputActive)
	{
	}

	public override void OnOpen()
	{
		Transform transform = NGUIWindowManager.Instance.Open(EnumNGUIWindow.CreativeMenu);
		NGuiEdtItemFulltextSearch componentInChildren = transform.gameObject.GetComponentInChildren<NGuiEdtItemFulltextSearch>();
		// The search box is cleared and focused only if both the search component and its UIInput
		// exist.
		if ((bool)componentInChildren && (bool)componentInChildren.transform.GetComponent<UIInput>())
		{
			componentInChildren.transform.GetComponent<UIInput>().isSelected = true;
			componentInChildren.transform.GetComponent<UIInput>().value = string.Empty;
		}
		gameManager.World.audioManager.PlayOneShot(gameManager.World.GetLocalPlayerId(), "Crafting/open_block_menu");
	}

	public override void OnClose()
	{
		base.OnClose();
		Transform transform = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.CreativeMenu).Find("ListGroups");
		if (transform != null)
		{
			NGuiListItemGroup component = transform.GetComponent<NGuiListItemGroup>();
			if (component != null)
			{
				// Only groups with bDirty set are written; the other groups are left as they are.
				foreach (GroupBlock group in component.groups)
				{
					if (group.bDirty)
					{
						group.SaveToFile();
					}
				}
			}
		}
		gameManager.World.audioManager.PlayOneShot(gameManager.World.GetLocalPlayerId(), "Crafting/close_block_menu");
		NGUIWindowManager.Instance.Close(EnumNGUIWindow.CreativeMenu);
	}
}
