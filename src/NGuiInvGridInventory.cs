/// <summary>
/// Keeps a grid and an Inventory in step in both directions: grid edits are written into the
/// attached inventory, and inventory change notifications reload the grid. A flag is raised around
/// each write the grid makes, so the notification that write triggers does not reload the grid
/// while it is updating. Until SetInventory is called, the grid acts as a plain grid.
/// </summary>
public class NGuiInvGridInventory : NGuiInvGrid, IInventoryChangedListener
{
    protected Inventory attachedInventory;

    // prevents an endless loop between OnInventoryChanged and the grid writing its items back to the inventory
    private bool ignoreUpdate = false;  

    public void SetInventory(Inventory _inventory)
    {
        attachedInventory = _inventory;
        // From here on, OnInventoryChanged reloads this grid whenever the inventory reports a
        // change.
        attachedInventory.AddChangeListener(this);
    }

    public override void OnItemAdded(int _idx, InventoryField _itemStack)
    {
        base.OnItemAdded(_idx, _itemStack);
        if (attachedInventory != null)
        {
            attachedInventory.SetItem(_idx, _itemStack);
        }
    }

    public override void OnItemRemoved(int _idx)
    {
        base.OnItemRemoved(_idx);
        if (attachedInventory != null)
        {
            attachedInventory.SetItem(_idx, ItemValue.None, 0);
        }
    }

    public override void UpdateContent()
    {
        if (attachedInventory != null)
        {
            for (int i = 0; i < items.Length; i++)
            {
                // The flag is raised only around the single write, so changes from other sources
                // still reach OnInventoryChanged.
                ignoreUpdate = true;
                attachedInventory.SetItem(i, items[i]);
                ignoreUpdate = false;
            }
        }

        base.UpdateContent();
    }

    public override void SetContent(InventoryField[] _items, bool _bResetPage)
    {
        if (attachedInventory != null)
        {
            for (int i = 0; i < items.Length; i++)
            {
                // Only slots that differ are written, compared with the grid's current items
                // before the base call replaces them; _items needs at least items.Length entries.
                if (!items[i].Equals(_items[i]))
                {
                    ignoreUpdate = true;
                    attachedInventory.SetItem(i, _items[i]);
                    ignoreUpdate = false;
                }
            }
        }

        base.SetContent(_items, _bResetPage);
    }

    public void OnInventoryChanged(Inventory _inventory)
    {
        if (ignoreUpdate)
        {
            return;
        }
        // Calls the base SetContent directly and skips this class's override, so nothing is
        // written back into the inventory that just changed.
        base.SetContent(InventoryField.cloneItemStackAsArray(_inventory.CloneItemStack()), false);
    }
}
