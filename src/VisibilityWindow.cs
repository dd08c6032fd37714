/*
 * Lists the selection categories that can be set invisible, each with a 140-wide button reflecting
 * its current visibility. Clicking a button flips that category's visibility in
 * SelectionBoxManager.
 */
using UnityEngine;

public class VisibilityWindow : SelectionListWindow
{
	public static string VisibilityWindowId = ((System.Reflection.MemberInfo)typeof(VisibilityWindow)).Name;

	public VisibilityWindow()
		: base(VisibilityWindowId)
	{
	}

	protected override string getTitleLine()
	{
		return "Choose to display:";
	}

	protected override void showActionLine(SelectionCategory cat)
	{
		bool isVisible = SelectionBoxManager.Instance.IsVisible(cat.name);
		// SetVisible runs only when the value DrawButton returns differs from the current visibility.
		if (this.DrawButton(isVisible, " " + cat.name, GUILayout.Width(140f)) != isVisible)
		{
			SelectionBoxManager.Instance.SetVisible(cat.name, !isVisible);
		}
	}

	protected override EnumSelectionBoxAvailabilities getProp()
	{
		return EnumSelectionBoxAvailabilities.CanSetInvisible;
	}
}
