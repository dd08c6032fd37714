/*
 * Shows a captioned 900 by 400 dialog whose only control is a Done button that closes it.
 */
using UnityEngine;

public class DoneDialogWindow : GuiWindow
{
	public static string WindowName = typeof(DoneDialogWindow).Name;

	public DoneDialogWindow()
		: base(WindowName, 900, 400, _hasCaption: true)
	{
	}

	public override void DrawContent(bool _inputActive)
	{
		base.DrawContent(_inputActive);
		if (GUI.Button(new Rect(250f, 350f, 200f, 30f), "Done"))
		{
			windowManager.Close(this);
		}
	}

	public override void OnOpen()
	{
	}
}
