/*
 * Shows the license text resource; once Ok closes it, the title menu opens as a modal window.
 */
using UnityEngine;

public class LicenseWindow : TextFileWindow
{
	public static string WindowName = typeof(LicenseWindow).Name;

	protected override void loadTextFile()
	{
		textAsset = Resources.Load("Texts/license") as TextAsset;
	}

	protected override void onOkClicked()
	{
		windowManager.Open(EnumNGUIWindow.TitleMenu.ToString(), _bModal: true);
	}
}
