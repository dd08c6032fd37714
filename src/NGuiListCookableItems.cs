/*
 * Lists the campfire recipes that the player's current items and the selected utensil allow, green
 * when already crafted and white otherwise. It listens to the campfire, utensil, bag and
 * quick-access grids and rebuilds the list whenever any of them changes. Selecting a crafted
 * recipe moves one set of its ingredients from bag and belt into the campfire input slots. The
 * campfire grid also receives the chosen recipe.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGuiListCookableItems : NGuiList, IInvGridChangedListener
{
	public Transform InvGridCraftingGrid;

	public Transform InvGridBag;

	public Transform InvGridQuickAccess;

	public Transform InvGridUtensil;

	public AudioClip ClickItemSound;

	private NGuiListCraftableItems ListCraftables;

	private NGuiInvGridCampfire InvGridCampfireCtrl;

	private NGuiInvGridCampfire InvGridCampfireUtensilCtrl;

	private NGuiInvGrid InvGridBagCtrl;

	private NGuiInvGrid InvGridQuickAccessCtrl;

	private GameManager gameManager;

	private Color colorCraftable = Color.green;

	private Color colorCraftableAvail = Color.white;

	private Color colorCraftableBlocked = new Color(0.88235295f, 1f, 0.4862745f);

	private List<string> sortedRecipeList = new List<string>();

	private Dictionary<string, Recipe> recipeDict = new Dictionary<string, Recipe>();

	public HashSet<string> AlreadyCraftedList = new HashSet<string>();

	protected override void Awake()
	{
		base.Awake();
		// Looks up the crafting window's "ListCrafted" list, when that window exists, and stores
		// it in ListCraftables.
		this.gameManager = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));
		if (NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Crafting) != null)
		{
			Transform transform;
			if ((transform = NGUIWindowManager.Instance.GetWindow(EnumNGUIWindow.Crafting).Find("ListCrafted")) != null)
			{
				this.ListCraftables = transform.GetComponent<NGuiListCraftableItems>();
			}
		}
		if (this.InvGridCraftingGrid != null)
		{
			this.InvGridCampfireCtrl = this.InvGridCraftingGrid.GetComponent<NGuiInvGridCampfire>();
			this.InvGridCampfireCtrl.AddChangeListener(this);
		}
		if (this.InvGridBag != null)
		{
			this.InvGridBagCtrl = this.InvGridBag.GetComponent<NGuiInvGrid>();
			this.InvGridBagCtrl.AddChangeListener(this);
		}
		if (this.InvGridQuickAccess != null)
		{
			this.InvGridQuickAccessCtrl = this.InvGridQuickAccess.GetComponent<NGuiInvGrid>();
			this.InvGridQuickAccessCtrl.AddChangeListener(this);
		}
		if (this.InvGridUtensil != null)
		{
			this.InvGridCampfireUtensilCtrl = this.InvGridUtensil.GetComponent<NGuiInvGridCampfire>();
			this.InvGridCampfireUtensilCtrl.AddChangeListener(this);
		}
		// Makes NGuiList add UILocalize to each row label, so recipe names display localized.
		this.IsLocalized = true;
	}

	protected void OnEnable()
	{
		this.updateCookableItems();
	}

	public void UpdateCookableItems()
	{
		this.updateCookableItems();
	}

	protected void updateCookableItems()
	{
		// The list is rebuilt only when a utensil grid is wired. Its first slot's item is the
		// crafting tool, or ItemValue.None when the slot array is empty.
		if (this.InvGridCampfireUtensilCtrl != null)
		{
			InventoryField[] itemStack = this.InvGridCampfireUtensilCtrl.GetItemStack();
			if (itemStack.Length > 0)
			{
				this.updateCookableItems(itemStack[0].itemValue);
			}
			else
			{
				this.updateCookableItems(ItemValue.None);
			}
		}
	}

	protected void updateCookableItems(ItemValue craftingTool)
	{
		// Sums counts per item value across campfire, bag, quick access and the item being
		// dragged. For example, 3 wood in the bag plus 2 in the campfire give wood → 5.
		Dictionary<ItemValue, int> dictionary = new Dictionary<ItemValue, int>();
		InventoryField[] itemStack = this.InvGridCampfireCtrl.GetItemStack();
		foreach (InventoryField inventoryField in itemStack)
		{
			if (dictionary.ContainsKey(inventoryField.itemValue))
			{
				Dictionary<ItemValue, int> dictionary2;
				Dictionary<ItemValue, int> dictionary3 = dictionary2 = dictionary;
				ItemValue itemValue;
				ItemValue index = itemValue = inventoryField.itemValue;
				int num = dictionary2[itemValue];
				dictionary3[index] = num + inventoryField.count;
			}
			else
			{
				dictionary[inventoryField.itemValue] = inventoryField.count;
			}
		}
		itemStack = this.InvGridBagCtrl.GetItemStack();
		foreach (InventoryField inventoryField2 in itemStack)
		{
			if (dictionary.ContainsKey(inventoryField2.itemValue))
			{
				Dictionary<ItemValue, int> dictionary2;
				Dictionary<ItemValue, int> dictionary4 = dictionary2 = dictionary;
				ItemValue itemValue;
				ItemValue index2 = itemValue = inventoryField2.itemValue;
				int num = dictionary2[itemValue];
				dictionary4[index2] = num + inventoryField2.count;
			}
			else
			{
				dictionary[inventoryField2.itemValue] = inventoryField2.count;
			}
		}
		itemStack = this.InvGridQuickAccessCtrl.GetItemStack();
		foreach (InventoryField inventoryField3 in itemStack)
		{
			if (dictionary.ContainsKey(inventoryField3.itemValue))
			{
				Dictionary<ItemValue, int> dictionary2;
				Dictionary<ItemValue, int> dictionary5 = dictionary2 = dictionary;
				ItemValue itemValue;
				ItemValue index3 = itemValue = inventoryField3.itemValue;
				int num = dictionary2[itemValue];
				dictionary5[index3] = num + inventoryField3.count;
			}
			else
			{
				dictionary[inventoryField3.itemValue] = inventoryField3.count;
			}
		}
		if (NGuiDragAndDropItemRoot.item != null)
		{
			InventoryField itemStack2 = NGuiDragAndDropItemRoot.item.itemStack;
			if (dictionary.ContainsKey(itemStack2.itemValue))
			{
				Dictionary<ItemValue, int> dictionary2;
				Dictionary<ItemValue, int> dictionary6 = dictionary2 = dictionary;
				ItemValue itemValue;
				ItemValue index4 = itemValue = itemStack2.itemValue;
				int num = dictionary2[itemValue];
				dictionary6[index4] = num + itemStack2.count;
			}
			else
			{
				dictionary[itemStack2.itemValue] = itemStack2.count;
			}
		}
		this.sortedRecipeList.Clear();
		this.recipeDict.Clear();
		foreach (Recipe recipe in CraftingManager.GetRecipes())
		{
			// An empty total means no recipe can match, so the scan stops at once.
			if (dictionary.Count == 0)
			{
				break;
			}
			// Recipes sharing a name are listed once; the first that passes the area, tool-type
			// and ingredient checks wins.
			if (!this.recipeDict.ContainsKey(recipe.GetName()))
			{
				if (recipe.craftingArea.Equals("campfire"))
				{
					int type = recipe.craftingTool.type;
					if (type.Equals(craftingTool.type) && recipe.CanBeCraftedWith(dictionary))
					{
						this.sortedRecipeList.Add(recipe.GetName());
						this.recipeDict.Add(recipe.GetName(), recipe);
					}
				}
			}
		}
		// Names are sorted ordinally by string, not by localized text.
		this.sortedRecipeList.Sort();
		List<NGuiListItem> list = new List<NGuiListItem>();
		for (int j = 0; j < this.sortedRecipeList.Count; j++)
		{
			string name = this.sortedRecipeList[j];
			bool flag = CraftingManager.AlreadyCraftedList.Contains(name);
			Recipe recipe2 = this.recipeDict[name];
			if (recipe2.craftingArea.Equals("campfire"))
			{
				// userData records whether the recipe was already crafted, matching the chosen
				// colour.
				NGuiListItem nGuiListItem = new NGuiListItem(name, (!flag) ? this.colorCraftableAvail : this.colorCraftable);
				nGuiListItem.userData = flag;
				list.Add(nGuiListItem);
			}
		}
		base.SetContent(list.ToArray());
	}

	public void AddRecipe(Recipe _r)
	{
		string name = _r.GetName();
		// The name is recorded in CraftingManager's shared list; the AlreadyCraftedList field of
		// this class is not touched.
		CraftingManager.AlreadyCraftedList.Add(name);
		for (int i = 0; i < this.content.Length; i++)
		{
			// Rows may show the localized or the raw name, so both are compared. Only the first
			// match is recoloured, in place and without rebuilding the list.
			if (this.content[i].text.Equals(Localization.Get(name)) || this.content[i].text.Equals(name))
			{
				this.content[i].color = this.colorCraftable;
				if (this.content[i].uiLabel)
				{
					this.content[i].uiLabel.color = this.colorCraftable;
				}
				this.content[i].userData = true;
				break;
			}
		}
	}

	protected void putItemsBackInBagAndQuickAccess()
	{
		InventoryField[] itemStack = this.InvGridCampfireCtrl.GetItemStack();
		foreach (InventoryField field in itemStack)
		{
			InventoryField _itemStack = field;
			if (!_itemStack.IsEmpty())
			{
				// Stacks are moved without refreshing per item; the grids are cleared and
				// refreshed once afterwards.
				NGuiInvGrid.TransferItemStackToBagAndBeltNoUpdate(this.InvGridBagCtrl, this.InvGridQuickAccessCtrl, ref _itemStack, null, null);
			}
		}
		this.InvGridCampfireCtrl.ClearItemStack();
		this.InvGridBagCtrl.UpdateContent();
		this.InvGridQuickAccessCtrl.UpdateContent();
	}

	protected override void OnSelected(int _idx, string _text)
	{
		if (this.InvGridCampfireCtrl == null)
		{
			return;
		}
		if (this.InvGridBagCtrl == null)
		{
			return;
		}
		if (this.ClickItemSound != null)
		{
			NGUITools.PlaySound(this.ClickItemSound);
		}
		Recipe[] recipes = CraftingManager.GetRecipes(_text);
		if (recipes.Length == 0)
		{
			return;
		}
		InventoryField[] itemStack = this.InvGridBagCtrl.GetItemStack();
		InventoryField[] itemStack2 = this.InvGridQuickAccessCtrl.GetItemStack();
		// Bag slots come first, then quick-access slots. For example, 24 bag and 8 belt slots give
		// indices 0–23 and 24–31. The later split relies on this layout.
		InventoryField[] array = new InventoryField[itemStack.Length + itemStack2.Length];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = ((i >= itemStack.Length) ? itemStack2[i - itemStack.Length] : itemStack[i]);
		}
		Recipe recipe = null;
		// Picks the first same-named recipe that the combined bag and belt can make at least once.
		for (int j = 0; j < recipes.Length; j++)
		{
			if (recipes[j].CanCraft(array) > 0)
			{
				recipe = recipes[j];
				break;
			}
		}
		// Nothing craftable: the campfire is emptied back to the player, its input is set to 4
		// empty fields, and its recipe is cleared.
		if (recipe == null)
		{
			this.putItemsBackInBagAndQuickAccess();
			this.InvGridCampfireCtrl.SetInput(new InventoryField[4]);
			this.InvGridCampfireCtrl.SetSelectedRecipe(null);
		}
		else
		{
			if (recipe.tooltip != null)
			{
				this.gameManager.ShowTooltip(recipe.tooltip);
			}
			bool flag = CraftingManager.AlreadyCraftedList.Contains(recipe.GetName());
			// Recipes not yet crafted only show their tooltip and move no items.
			if (!flag)
			{
				return;
			}
			// For a different recipe, the campfire's current items are first returned. The
			// combined array is then refilled from the bag and belt arrays read above.
			if (!recipe.Equals(this.InvGridCampfireCtrl.GetCraftableRecipe()))
			{
				this.putItemsBackInBagAndQuickAccess();
				for (int k = 0; k < array.Length; k++)
				{
					array[k] = ((k >= itemStack.Length) ? itemStack2[k - itemStack.Length] : itemStack[k]);
				}
			}
			// Takes one craft's worth of ingredients out of the combined array. The two halves are
			// then written back to bag and belt using the same split.
			recipe.RemoveRecipeFromItemStack(array, 1);
			this.InvGridBagCtrl.SetContent(InventoryField.ExtractTypedArrayPart(array, 0, itemStack.Length));
			this.InvGridQuickAccessCtrl.SetContent(InventoryField.ExtractTypedArrayPart(array, itemStack.Length, itemStack2.Length));
			InventoryField[] itemStack3 = this.InvGridCampfireCtrl.GetItemStack();
			InventoryField[] array2 = InventoryField.CombineTypedArrayIntoNonTypedArray(itemStack3);
			Vector2i[] array3 = new Vector2i[recipe.ingredients.Count];
			recipe.ingredients.Keys.CopyTo(array3, 0);
			Vector2i[] array4 = array3;
			// Each ingredient is merged into the first slot that is empty or already holds its
			// type. An empty slot takes the ingredient's field; a matching slot adds its count.
			foreach (Vector2i key in array4)
			{
				for (int l = 0; l < this.InvGridCampfireCtrl.GetItemStack().Length; l++)
				{
					if (array2[l].itemValue.type.Equals(ItemValue.None.type))
					{
						array2[l] = recipe.ingredients[key];
						break;
					}
					if (this.InvGridCampfireCtrl.GetItemStack()[l].itemValue.type.Equals(recipe.ingredients[key].itemValue.type))
					{
						array2[l].count += recipe.ingredients[key].count;
						break;
					}
				}
			}
			this.InvGridCampfireCtrl.SetInput(InventoryField.CombineTypedArrayIntoNonTypedArray(array2));
			this.InvGridCampfireCtrl.SetSelectedRecipe(recipe);
			if (CraftingManager.AlreadyCraftedList.Contains(ItemBase.list[recipe.itemValue.type].GetItemName(recipe.itemValue)))
			{
				this.InvGridCampfireCtrl.SetSelectedRecipe(recipe);
			}
			// The list is rebuilt because the moved items change which recipes remain possible.
			this.updateCookableItems();
		}
	}

	public void OnInvGridItemRemoved(NGuiInvGrid _invGrid, int _idx, InventoryField _itemStack)
	{
		this.onBagOrQuickAccessChanged();
	}

	public void OnInvGridItemAdded(NGuiInvGrid _invGrid, int _idx, InventoryField _itemStack)
	{
		this.onBagOrQuickAccessChanged();
	}

	/// <summary>
	/// Runs for changes in any registered grid, including campfire and utensil, and rebuilds only
	/// when bag, quick-access and utensil grids are all present.
	/// </summary>
	protected void onBagOrQuickAccessChanged()
	{
		if (this.InvGridBagCtrl == null)
		{
			return;
		}
		if (this.InvGridQuickAccessCtrl == null)
		{
			return;
		}
		if (this.InvGridCampfireUtensilCtrl == null)
		{
			return;
		}
		this.updateCookableItems();
	}
}
