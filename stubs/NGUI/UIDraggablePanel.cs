// Stand-in for the UI plug-in: UIDraggablePanel, a scrolled panel; no scrollbar is drawn.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public void UpdateScrollbars(bool _recalculateBounds)
	{
	}
}
