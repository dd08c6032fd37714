/*
 * Lists the selection categories that can show properties, using the SelectionListWindow layout.
 * Each category gets a 200-wide button that opens its properties.
 */
using UnityEngine;

public class PropertiesWindow : SelectionListWindow
{
	public static string PropertiesWindowId = ((System.Reflection.MemberInfo)typeof(PropertiesWindow)).Name;

	public PropertiesWindow()
		: base(PropertiesWindowId)
	{
	}

	protected override string getTitleLine()
	{
		return "Choose properties:";
	}

	protected override void showActionLine(SelectionCategory _cat)
	{
		if (this.DrawButton(_cat.name, GUILayout.Width(200f)))
		{
			_cat.callback.OnSelectionBoxShowProperties(true, this.windowManager);
		}
	}

	protected override EnumSelectionBoxAvailabilities getProp()
	{
		return EnumSelectionBoxAvailabilities.CanShowProperties;
	}

	public override void UpdateSize()
	{
		// If a selection already exists, the first category whose name equals it is checked. When
		// that category can show properties, this window closes and its properties open directly.
		if (SelectionBoxManager.Instance.GetSelected(out string selectedCategory, out string _))
		{
			foreach (SelectionCategory value in SelectionBoxManager.Instance.GetCategories().Values)
			{
				if (value.name.Equals(selectedCategory))
				{
					if (value.callback != null && value.callback.OnSelectionBoxIsAvailable(value.name, EnumSelectionBoxAvailabilities.CanShowProperties))
					{
						this.windowManager.Close(this);
						value.callback.OnSelectionBoxShowProperties(_show: true, this.windowManager);
					}
					break;
				}
			}
		}
		// The base sizing still runs afterwards, even when the window has just been closed.
		base.UpdateSize();
	}
}
