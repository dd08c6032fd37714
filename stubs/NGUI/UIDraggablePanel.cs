// Stand-in for the UI plug-in: UIDraggablePanel, a scrolled panel; no scrollbar is drawn.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public UIScrollBar verticalScrollBar;

	// Nothing is drawn, so there is no content to move.
	public void Scroll(float _delta)
	{
	}

	public void UpdateScrollbars(bool _recalculateBounds)
	{
	}
}
