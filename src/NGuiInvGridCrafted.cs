/// <summary>
/// Tracks whether the current item came from the user rather than from pushed content.
/// </summary>
public class NGuiInvGridCrafted : NGuiInvGrid
{
	private bool bItemPlacedByUser;
	
	public static NGuiInvGridCrafted Instance;

    public UnityEngine.Transform CraftingGrid;
    private NGuiInvGrid craftingGridInvGrid;

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
        if (CraftingGrid) craftingGridInvGrid = CraftingGrid.GetComponent<NGuiInvGrid>();

    }

    /// <summary>
    /// Drop is allowed only while dragging onto an empty linked crafting grid with an item that has
    /// a scrap recipe.
    /// </summary>
    public override bool IsDropEnabled()
    {
        //source checked: allow drop start
        if (!base.IsDropEnabled()) return false;
        //nothing dragged: no drop
        if (NGuiDragAndDropItemRoot.item == null) return false;

        //check if crafting grid is empty
        if (this.craftingGridInvGrid == null) return false;
        if (!this.craftingGridInvGrid.IsItemStackEmpty()) return false;

        Recipe r = CraftingManager.GetFirstScrapableRecipe(NGuiDragAndDropItemRoot.item.itemStack.itemValue);
        //disable scrap grid for non compatible items
        return r != null ? true : false;
    }

	public override void OnItemRemoved(int _idx)
	{
		base.OnItemRemoved(_idx);
		bItemPlacedByUser = false;
	}

	public override void OnItemAdded(int _idx, InventoryField _itemStack)
	{
		base.OnItemAdded(_idx, _itemStack);
		bItemPlacedByUser = true;
	}

    public override void SetContent(InventoryField[] _items, bool _bResetPage)
	{
		//set reset flag since completely new list was pushed via rpc
        if (_items.Length > 0 && _items[0].IsNew())
            bItemPlacedByUser = false;
		base.SetContent(_items, _bResetPage);
	}

	public bool IsItemPlacedByUser()
	{
		return bItemPlacedByUser;
	}
}
