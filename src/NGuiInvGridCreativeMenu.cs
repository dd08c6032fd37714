/*
 * Shows a creative-mode inventory grid that lists every holdable block variant, spread over pages.
 * Each page is reached through a button in PageButtons. This component registers itself as the
 * click delegate of those buttons. Item additions and removals are forwarded to a sibling
 * "ListGroups" list when one exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGuiInvGridCreativeMenu : NGuiInvGrid, INGuiButtonOnClick
{
	public Transform[] PageButtons;

	private NGuiListItemGroup listItemGroupCtrl;

	protected override void Awake()
	{
		base.Awake();
		// The grid is filled with blocks only; GetAllItems is not used here.
		base.SetContent(this.GetAllBlocks());
		Transform transform = base.transform.parent.Find("ListGroups");
		if (transform != null)
		{
			this.listItemGroupCtrl = transform.GetComponent<NGuiListItemGroup>();
		}
		Transform[] pageButtons = this.PageButtons;
		// Each PageButtons entry must be non-null, because GetComponent is called on it; only
		// buttons that carry the handler get this grid as delegate.
		for (int i = 0; i < pageButtons.Length; i++)
		{
			Transform transform2 = pageButtons[i];
			NGuiButtonOnClickHandler component = transform2.GetComponent<NGuiButtonOnClickHandler>();
			if (component)
			{
				component.OnClickDelegate = this;
			}
		}
	}

	public InventoryField[] GetAllBlocks()
	{
		List<InventoryField> list = new List<InventoryField>();
		// Block ids run from 1 to BlockBufferSize−1; id 0 is skipped. Unknown and non-holdable ids
		// are skipped.
		for (int i = 1; i < Block.BlockBufferSize; i++)
		{
			if (!(ItemBase.list[i] is ItemUnknown))
			{
				if (ItemBase.list[i].CanHold())
				{
					// Each active metadata index becomes its own entry. For example, a block with
					// indices {0,2} yields two fields of the same type, each with a full stack.
					byte[] array = Block.BlocksById[i].GetActiveMetadataIndices();
					byte[] array2 = array;
					for (int j = 0; j < array2.Length; j++)
					{
						byte blockinst = array2[j];
						ItemValue itemValue = new ItemValue();
						itemValue.type = i;
						itemValue.blockinst = blockinst;
						list.Add(new InventoryField(itemValue, ItemBase.list[i].StackNumber));
					}
				}
			}
		}
		return list.ToArray();
	}

	public InventoryField[] GetAllItems()
	{
		List<InventoryField> list = new List<InventoryField>();
		// Item ids occupy the range above the blocks, from BlockBufferSize up to MaxBlockIds−1.
		// Each gets one entry whose metadata comes from GetInitialMetadata.
		for (int i = Block.BlockBufferSize; i < Block.MaxBlockIds; i++)
		{
			if (!(ItemBase.list[i] is ItemUnknown))
			{
				if (ItemBase.list[i].CanHold())
				{
					ItemValue itemValue = new ItemValue();
					itemValue.type = i;
					itemValue.blockinst = 0;
					itemValue.meta = ItemBase.list[itemValue.type].GetInitialMetadata(itemValue);
					list.Add(new InventoryField(itemValue, ItemBase.list[i].StackNumber));
				}
			}
		}
		return list.ToArray();
	}

	public override void OnItemRemoved(int _idx)
	{
		base.OnItemRemoved(_idx);
		if (this.listItemGroupCtrl != null)
		{
			this.listItemGroupCtrl.OnItemRemoved(_idx);
		}
	}

	public override void OnItemAdded(int _idx, InventoryField _itemStack)
	{
		base.OnItemAdded(_idx, _itemStack);
		if (this.listItemGroupCtrl != null)
		{
			this.listItemGroupCtrl.OnItemAdded(_idx, _itemStack);
		}
	}

	public override void SetContent(InventoryField[] _items, bool _bSearchMode)
	{
		base.SetContent(_items, _bSearchMode);
		for (int i = 0; i < this.PageButtons.Length; i++)
		{
			// Only the first numPages buttons stay visible. For example, with 3 pages and 5
			// buttons, buttons 3 and 4 are hidden.
			this.PageButtons[i].gameObject.SetActive(i < this.numPages);
		}
	}

	public void NGuiButtonOnClick(Transform _t)
	{
		for (int i = 0; i < this.PageButtons.Length; i++)
		{
			// A button's index in PageButtons is the page it opens; a transform not in the array
			// does nothing.
			if (this.PageButtons[i] == _t)
			{
				base.SetPage(i);
				break;
			}
		}
	}
}
