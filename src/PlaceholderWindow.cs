/*
 * Declares a GUI window fixed at 480 by 70. Its DrawWindow only nests empty spacing inside
 * vertical and horizontal groups, and UpdateSize defers entirely to the base window.
 */
using UnityEngine;

public class PlaceholderWindow : GuiWindow
{
	public static string PlaceholderWindowId = ((System.Reflection.MemberInfo)typeof(PlaceholderWindow)).Name;

	public PlaceholderWindow(GameManager _gameManager)
		: base(PlaceholderWindowId, 480, 70, true)
	{
	}

	public override void DrawWindow(bool _inputActive)
	{
		base.DrawWindow(_inputActive);
		GUILayout.BeginVertical();
		GUILayout.Space(10f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(10f);
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
	}

	public override void UpdateSize()
	{
		base.UpdateSize();
	}
}
