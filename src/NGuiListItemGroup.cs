/*
 * Lists block groups for the creative menu and fills the item grid from the chosen entry. The
 * first three entries are fixed: all, all blocks and all items. The rest are groups loaded from
 * group*.xml files under Data/Config/Groups. While the group checkbox is checked, items added to
 * or removed from the grid are written into the selected group at the same slot index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class NGuiListItemGroup : NGuiList
{
	private NGuiInvGridCreativeMenu invGrid;

	private UICheckbox chkSetGroup;

	public List<GroupBlock> groups = new List<GroupBlock>();

	private int lastActiveGroup;

	private int idxSelected;

	protected override void Awake()
	{
		base.Awake();
		lastActiveGroup = 0;
		invGrid = base.transform.parent.Find("InvGridItems").GetComponent<NGuiInvGridCreativeMenu>();
		// Takes the first sibling that has a UICheckbox; the loop stops as soon as one is found.
		for (int i = 0; chkSetGroup == null && i < base.transform.parent.childCount; i++)
		{
			Transform child = base.transform.parent.GetChild(i);
			if (child.GetComponent<UICheckbox>() != null)
			{
				chkSetGroup = child.GetComponent<UICheckbox>();
			}
		}
		if (chkSetGroup != null)
		{
			chkSetGroup.isChecked = false;
		}
		loadGroupBlocks();
	}

	protected void OnEnable()
	{
		// Re-applies the last selected entry each time the list becomes active, so the grid
		// matches the list.
		if (lastActiveGroup >= 0)
		{
			OnSelected(lastActiveGroup, string.Empty);
		}
	}

	private void loadGroupBlocks()
	{
		groups.Clear();
		string text = string.Empty;
		// A file that fails to load or parse logs its name and stops the loop. Groups already read
		// are kept.
		try
		{
			object[] files = GameUtils.GetFilesOrNull(GameUtils.GetRelativePath("Data/Config/Groups"), "group*.xml");
			foreach (object file in files)
			{
				text = ((FileInfo)file).Name;
				GroupBlock item = GroupBlock.FromXml(text, invGrid.col, invGrid.row);
				groups.Add(item);
			}
		}
		catch (Exception ex)
		{
			Log.Error("Loading and parsing block group file '" + text + "': " + ex.Message);
		}
		List<string> list = new List<string>();
		list.Add("[All]");
		list.Add("[All Blocks]");
		list.Add("[All Items]");
		foreach (GroupBlock group in groups)
		{
			list.Add(group.name);
		}
		SetContent(NGuiListItem.ToArray(list.ToArray()));
		Select(0);
	}

	private InventoryField[] toItemStackArray(List<ItemValue> _itemList)
	{
		InventoryField[] array = new InventoryField[_itemList.Count];
		for (int i = 0; i < _itemList.Count; i++)
		{
			// Each group item becomes a stack of 99.
			array[i] = new InventoryField(_itemList[i], 99);
		}
		return array;
	}

	protected override void OnSelected(int _idx, string _text)
	{
		if (invGrid == null)
		{
			return;
		}
		lastActiveGroup = _idx;
		// Index 3 and above maps to groups[_idx - 3]; for example, index 4 selects the second
		// group. The fixed entries set idxSelected to -1, so grid edits are not written to any
		// group.
		if (_idx > 2 && _idx - 3 < groups.Count)
		{
			idxSelected = _idx - 3;
			invGrid.SetContent(toItemStackArray(groups[idxSelected].items), _bSearchMode: true);
			return;
		}
		if (_idx == 0)
		{
			idxSelected = -1;
			InventoryField[] allBlocks = invGrid.GetAllBlocks();
			InventoryField[] allItems = invGrid.GetAllItems();
			List<InventoryField> list = new List<InventoryField>(allBlocks);
			list.AddRange(allItems);
			invGrid.SetContent(list.ToArray(), _bSearchMode: true);
			return;
		}
		if (_idx == 1)
		{
			idxSelected = -1;
			invGrid.SetContent(invGrid.GetAllBlocks(), _bSearchMode: true);
			return;
		}
		if (_idx == 2)
		{
			idxSelected = -1;
			invGrid.SetContent(invGrid.GetAllItems(), _bSearchMode: true);
		}
	}

	public void OnItemRemoved(int _idx)
	{
		if (chkSetGroup.isChecked && idxSelected >= 0 && idxSelected < groups.Count)
		{
			// Removing an item writes an empty item value into the group at that slot.
			groups[idxSelected].AddBlock(InventoryField.Empty.itemValue, _idx);
		}
	}

	public void OnItemAdded(int _idx, InventoryField _itemStack)
	{
		if (chkSetGroup.isChecked && idxSelected >= 0 && idxSelected < groups.Count)
		{
			groups[idxSelected].AddBlock(_itemStack.itemValue, _idx);
		}
	}
}
