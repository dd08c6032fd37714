/*
 * Serves as the base for windows that list SelectionBoxManager categories. Subclasses supply the
 * title, the per-category control and which availability to test. DrawWindow and UpdateSize apply
 * the same filter, a non-null callback reporting that availability, so the rows drawn match the
 * computed size.
 */
using UnityEngine;

public abstract class SelectionListWindow : GuiWindow
{
	public SelectionListWindow(string _id)
		: base(_id, 0, 0, true)
	{
	}

	protected abstract string getTitleLine();

	protected abstract void showActionLine(SelectionCategory _cat);

	protected abstract EnumSelectionBoxAvailabilities getProp();

	public override void DrawWindow(bool _inputActive)
	{
		base.DrawWindow(_inputActive);
		GUILayout.BeginVertical();
		GUILayout.Space(10f);
		GUILayout.BeginHorizontal();
		GUILayout.Space(10f);
		GUILayout.Label(new GUIContent(this.getTitleLine()));
		GUILayout.EndHorizontal();
		GUILayout.Space(10f);
		foreach (SelectionCategory value in SelectionBoxManager.Instance.GetCategories().Values)
		{
			if (value.callback != null && value.callback.OnSelectionBoxIsAvailable(value.name, this.getProp()))
			{
				GUILayout.BeginHorizontal();
				GUILayout.Space(20f);
				this.showActionLine(value);
				GUILayout.EndHorizontal();
			}
		}
		GUILayout.EndVertical();
	}

	public override void UpdateSize()
	{
		int count = 0;
		foreach (SelectionCategory value in SelectionBoxManager.Instance.GetCategories().Values)
		{
			if (value.callback != null && value.callback.OnSelectionBoxIsAvailable(value.name, this.getProp()))
			{
				count++;
			}
		}
		// The height is 50 plus 30 per listed category; for example, 3 categories give a centered
		// 240 by 140 window.
		this.SetSizeCentered(240f, 50 + count * 30);
	}
}
