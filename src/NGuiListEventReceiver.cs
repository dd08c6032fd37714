/*
 * Sits on one list row. It passes clicks to parentList with the row's index and text, and turns
 * scrolling into scrollbar movement of delta times 12 divided by the item count.
 */
using UnityEngine;

public class NGuiListEventReceiver : MonoBehaviour
{
	public NGuiList parentList;
	public int itemIdx;
	public string text;
	
	protected void Awake()
	{
	
	}

	protected void OnClick()
	{
		if (parentList == null)
			return;
		
		parentList.InternalOnClicked(itemIdx, text);
	}

	protected void OnScroll(float delta)
	{
		if (parentList == null)
			return;
		
		if (parentList.ScrollBar)
			parentList.ScrollBar.GetComponent<UIScrollBar>().value -= delta * (12f / parentList.GetContent().Length);
	}
}
