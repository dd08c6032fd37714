using UnityEngine;

/// <summary>
/// A menu of buttons, the title menu or the options menu: a button named "btn" + a window's name
/// closes the menu and opens that window; btnBack goes back to the title menu; btnExit quits the game.
/// </summary>
public class NGuiWdwTitleMenu : MonoBehaviour, INGuiButtonOnClick
{
	private GUIWindowManager windowManager;

	private Transform btnExit;

	protected void Awake()
	{
		this.windowManager = (GUIWindowManager)Object.FindObjectOfType(typeof(GUIWindowManager));
		foreach (Transform child in base.transform)
		{
			NGuiButtonOnClickHandler handler = child.GetComponent<NGuiButtonOnClickHandler>();
			if (handler)
			{
				handler.OnClickDelegate = this;
			}
		}
		this.btnExit = base.transform.Find("btnExit");
	}

	public void NGuiButtonOnClick(Transform _t)
	{
		if (_t == this.btnExit)
		{
			Application.Quit();
			return;
		}
		this.windowManager.Close(base.name.Substring(3));
		this.windowManager.Open(_t.name == "btnBack" ? EnumNGUIWindow.TitleMenu.ToString() : _t.name.Substring(3), true);
	}
}
