/*
 * Handles clicks and hover on one inventory slot while an item is being dragged. OnClick drops
 * all, one or half of the dragged stack into an empty slot, merges it into the slot's stack, or
 * swaps the two stacks. It then reports to the owning grid through OnItemRemoved and OnItemAdded
 * and plays a sound. Index tells the grid which slot changed.
 */
using System;
using UnityEngine;

public class NGuiDragAndDropContainer : MonoBehaviour
{
	public NGuiInvGrid grid;

	public int Index;

	private Transform background;

	private Transform highlight;

	protected void Awake()
	{
		// Both overlays start hidden; each is optional and is only toggled when found.
		this.background = this.transform.Find("Background");
		if (this.background)
		{
			this.background.gameObject.SetActive(false);
		}
		this.highlight = this.transform.Find("Highlight");
		if (this.highlight)
		{
			this.highlight.gameObject.SetActive(false);
		}
	}

	protected void OnDisable()
	{
		// Turns the highlight off so it is not still lit when the slot is shown again.
		if (this.highlight)
		{
			this.highlight.gameObject.SetActive(false);
		}
	}

	protected void OnClick()
	{
		if (NGuiDragAndDropItemRoot.item == null)
		{
			return;
		}
		if (!this.grid.IsDropEnabled())
		{
			// A slot that refuses the stack sends all of it back to the slot it came from.
			NGuiDragAndDropContainer source = NGuiDragAndDropItemRoot.item.myLastParent.GetComponent<NGuiDragAndDropContainer>();
			if (source != null && source != this)
			{
				// Forcing the left-click touch id makes the source's OnClick take the whole stack,
				// and the source != this test keeps a slot from calling itself.
				UICamera.currentTouchID = -1;
				source.OnClick();
			}
			return;
		}
		int num = 0;
		// NGUI touch id -1 is the left mouse button and moves the whole stack. -2 is the right
		// button and moves one, or half with LeftShift held, never less than one: 7 with shift
		// gives 3, and 1 with shift gives 1.
		if (UICamera.currentTouchID == -1)
		{
			num = NGuiDragAndDropItemRoot.item.GetItemStack().count;
		}
		else if (UICamera.currentTouchID == -2)
		{
			num = Mathf.Max(1, Input.GetKey(KeyCode.LeftShift) ? (NGuiDragAndDropItemRoot.item.GetItemStack().count / 2) : 1);
		}
		InventoryField itemStack = InventoryField.Empty;
		bool flag = false;
		NGuiDragAndDropItem dragAndDropItem = NGuiDragAndDropContainer.GetDragAndDropItem(base.transform);
		if (dragAndDropItem != null)
		{
			if (dragAndDropItem.AddToItemStack(NGuiDragAndDropItemRoot.item.GetItemStack().itemValue, num))
			{
				flag = true;
				itemStack = dragAndDropItem.GetItemStack();
			}
		}
		else
		{
			itemStack = new InventoryField(NGuiDragAndDropItemRoot.item.GetItemStack().itemValue, num);
			dragAndDropItem = NGuiInvGrid.SetItemInSlot(this.grid, base.gameObject, itemStack);
			NGuiInvGrid.EnableSlotColliders(true);
			flag = true;
		}
		// On success the dragged stack loses what was placed. Otherwise the merge was refused, and
		// the slot's stack and the dragged stack trade places.
		if (flag)
		{
			NGuiDragAndDropItemRoot.item.DecItemStack(num);
			this.grid.OnItemAdded(this.Index, itemStack);
		}
		else
		{
			InventoryField itemStack2 = dragAndDropItem.itemStack;
			this.grid.OnItemRemoved(this.Index);
			this.grid.OnItemAdded(this.Index, NGuiDragAndDropItemRoot.item.itemStack);
			dragAndDropItem.SetItemStack(NGuiDragAndDropItemRoot.item.itemStack);
			NGuiDragAndDropItemRoot.item.SetItemStack(itemStack2);
		}
		if (this.grid.PlaceSound != null)
		{
			NGUITools.PlaySound(this.grid.PlaceSound);
		}
		else
		{
			UIButtonSound component;
			if (dragAndDropItem != null && (component = dragAndDropItem.GetComponent<UIButtonSound>()) != null)
			{
				NGUITools.PlaySound(component.audioClip, component.volume, component.pitch);
			}
		}
	}

	public static NGuiDragAndDropItem GetDragAndDropItem(Transform _slot)
	{
		for (int i = 0; i < _slot.childCount; i++)
		{
			Transform child = _slot.GetChild(i);
			if (child.GetComponent<NGuiDragAndDropItem>() != null)
			{
				return child.GetComponent<NGuiDragAndDropItem>();
			}
		}
		return null;
	}

	protected void OnHover(bool isOver)
	{
		if (this.highlight)
		{
			this.highlight.gameObject.SetActive(isOver);
		}
	}

	public void EnableBackground(bool _bEnable)
	{
		if (this.background)
		{
			this.background.gameObject.SetActive(_bEnable);
		}
	}
}
