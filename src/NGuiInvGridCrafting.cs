/// <summary>
/// The crafting grid. Whenever what lies in it changes it looks for the recipe it holds and shows
/// that recipe's item in uiInvGridCraftedItem; taking the item from there uses up one craft's
/// ingredients. uiBag and uiQuickAccess are the player's bag and belt grids.
/// </summary>
public class NGuiInvGridCrafting : NGuiInvGrid, IInvGridChangedListener
{
	public static NGuiInvGridCrafting Instance;

	public NGuiInvGrid uiBag;

	public NGuiInvGrid uiQuickAccess;

	public NGuiInvGridCrafted uiInvGridCraftedItem;

	public NGuiListCraftableItems uiListCraftableItems;

	private Recipe craftableRecipe;

	// The recipe picked in the crafting list, whose ingredients the grid outlines.
	private Recipe selectedRecipe;

	/// <summary>
	/// Called by the window manager when it wakes, before the crafting window is ever shown.
	/// </summary>
	public void Initialize()
	{
		NGuiInvGridCrafting.Instance = this;
		this.uiInvGridCraftedItem.AddChangeListener(this);
	}

	public override void OnItemAdded(int _idx, InventoryField _itemStack)
	{
		base.OnItemAdded(_idx, _itemStack);
		this.UpdateCraftedItem();
	}

	public override void OnItemRemoved(int _idx)
	{
		base.OnItemRemoved(_idx);
		this.UpdateCraftedItem();
	}

	/// <summary>
	/// The first recipe of the crafting grid whose ingredients lie in their cells with nothing else
	/// in the grid; its item goes into the crafted item grid, or nothing when none matches.
	/// </summary>
	public void UpdateCraftedItem()
	{
		InventoryField[] items = this.GetItemStack();
		int used = 0;
		for (int i = 0; i < items.Length; i++)
		{
			if (!items[i].IsEmpty())
			{
				used++;
			}
		}
		CraftingGrid craftingGrid = new CraftingGrid(items, this.col, this.row);
		this.craftableRecipe = null;
		Recipe[] recipes = CraftingManager.GetAllRecipes();
		for (int j = 0; j < recipes.Length; j++)
		{
			if (recipes[j].craftingArea.Equals(string.Empty) && recipes[j].ingredients.Count == used && craftingGrid.CanCraft(recipes[j]))
			{
				this.craftableRecipe = recipes[j];
				break;
			}
		}
		this.uiInvGridCraftedItem.SetContent(new InventoryField[]
		{
			(this.craftableRecipe == null) ? InventoryField.Empty : new InventoryField(this.craftableRecipe.itemValue, this.craftableRecipe.count)
		});
	}

	/// <summary>
	/// The crafted item was taken: one craft's ingredients leave the grid, and a recipe crafted for the first time
	/// becomes known in the crafting list.
	/// </summary>
	public void OnInvGridItemRemoved(NGuiInvGrid _invGrid, int _idx, InventoryField _itemStack)
	{
		if (this.craftableRecipe == null)
		{
			return;
		}
		if (!CraftingManager.AlreadyCraftedList.Contains(this.craftableRecipe.GetName()))
		{
			this.uiListCraftableItems.AddRecipe(this.craftableRecipe);
		}
		new CraftingGrid(this.GetItemStack(), this.col, this.row).Remove(this.craftableRecipe, 1);
		this.UpdateContent();
		this.UpdateCraftedItem();
	}

	public void OnInvGridItemAdded(NGuiInvGrid _invGrid, int _idx, InventoryField _itemStack)
	{
	}

	public Recipe GetCraftableRecipe()
	{
		return this.craftableRecipe;
	}

	/// <summary>
	/// Picking no recipe takes the outline of the last one away.
	/// </summary>
	public void SetSelectedRecipe(Recipe _recipe)
	{
		this.selectedRecipe = _recipe;
		if (_recipe == null)
		{
			for (int i = 0; i < this.col * this.row; i++)
			{
				this.EnableBackgroundPreview(i, false, ItemValue.None);
			}
		}
	}

	/// <summary>
	/// Shows each ingredient of the recipe, faint, in its cell.
	/// </summary>
	public void OutlineRecipe(Recipe _recipe)
	{
		this.SetSelectedRecipe(null);
		foreach (Vector2i pos in _recipe.ingredients.Keys)
		{
			this.EnableBackgroundPreview(CraftingGrid.GridPosToIdx(pos.x, pos.y, this.col, this.row), true, _recipe.ingredients[pos].itemValue);
		}
	}

	// Where the player puts a weapon to break it down: the crafted item's grid.
	public void HightlightCraftedGrid()
	{
		this.EnableBackground(false);
		this.uiInvGridCraftedItem.EnableBackground(true);
	}

	// Where the player puts a weapon to repair: the crafting grid.
	public void HightlightCraftingGrid()
	{
		this.uiInvGridCraftedItem.EnableBackground(false);
		this.EnableBackground(true);
	}

	/// <summary>
	/// Empties the cells whose stack holds no item any more: an unknown one, or none of it.
	/// </summary>
	public void ClearBadItems()
	{
		InventoryField[] items = this.GetItemStack();
		for (int i = 0; i < items.Length; i++)
		{
			if (items[i].count < 1 || ItemBase.list[items[i].itemValue.type] is ItemUnknown)
			{
				items[i].Clear();
			}
		}
		this.UpdateContent();
	}
}
