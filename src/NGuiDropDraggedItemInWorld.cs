/*
 * Drops the dragged item into the world when a press on this object ends.
 */
using UnityEngine;

public class NGuiDropDraggedItemInWorld : MonoBehaviour
{
	protected void OnPress(bool _bReleased)
	{
		if (!_bReleased && NGuiDragAndDropItemRoot.item != null)
		{
			NGuiDragAndDropItemRoot.item.DropInWorld();
		}
	}
}
