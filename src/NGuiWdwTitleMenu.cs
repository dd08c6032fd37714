using UnityEngine;

/// <summary>
/// The title menu: a button named "btn" + a window's name closes the menu and opens that window;
/// btnExit quits the game.
/// </summary>
public class NGuiWdwTitleMenu : MonoBehaviour, INGuiButtonOnClick
{
	private GUIWindowManager windowManager;

	private Transform btnExit;

	protected void Awake()
	{
		this.windowManager = (GUIWindowManager)Object.FindObjectOfType(typeof(GUIWindowManager));
		Transform window = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.TitleMenu);
		foreach (Transform child in window)
		{
			NGuiButtonOnClickHandler handler = child.GetComponent<NGuiButtonOnClickHandler>();
			if (handler)
			{
				handler.OnClickDelegate = this;
			}
		}
		this.btnExit = window.Find("btnExit");
	}

	public void NGuiButtonOnClick(Transform _t)
	{
		if (_t == this.btnExit)
		{
			Application.Quit();
			return;
		}
		this.windowManager.Close(EnumNGUIWindow.TitleMenu.ToString());
		this.windowManager.Open(_t.name.Substring(3), true);
	}
}
