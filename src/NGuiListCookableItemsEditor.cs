/*
 * Edits campfire cooking recipes for the utensil placed in the utensil grid. GetRecipeList keeps
 * only those CraftingManager recipes whose area is campfire and whose tool type matches the
 * utensil. PopulateRecipeList shows them sorted, together with a yellow new-item entry for
 * creating a recipe. Selecting an entry first writes the grids back into the outgoing recipe, then
 * loads the chosen recipe's ingredients, output and tool. Grid changes mark the entry red, and
 * Save merges the listed recipes into CraftingManager and writes recipes.xml. The utensil's item
 * name decides how many ingredient slots are shown.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NGuiListCookableItemsEditor : NGuiList, INGuiButtonOnClick, IInvGridChangedListener
{
	public Transform InvGridCraftingGrid;
	public Transform InvGridCraftedItemGrid;
	public Transform InvGridUtensilGrid;
	
	public Transform OutputLabel;
	
	public Transform edtCraftTime;
	public Transform BtnSave;
	
	const string nameNewEntry = "<new item>";
	
	NGuiInvGrid craftingGrid;
	NGuiInvGrid craftedItemGrid;
	NGuiInvGrid utensilGrid;
	UIInput edtCraftTimeInput;
	UILabel outputLabel;
	UIGrid gridPanelUI;
	
	/// <summary>
	/// Index into content of the selected entry, where -1 means none. Index 0 is handled as the
	/// new-item row: UpdateSelectedRecipe skips it, and dropping an output on it creates a recipe.
	/// </summary>
	int selectedListIndex = -1;
	
	List<NGuiListItem> items;
	Recipe selectedRecipe = null;
	/// <summary>
	/// Filters the list and becomes each edited recipe's craftingTool. It starts as ItemValue.None,
	/// so at first only recipes whose tool type equals None's type are listed.
	/// </summary>
	ItemValue utensil = ItemValue.None;
	
	protected override void Awake()
	{
		base.Awake();
		
		if (InvGridCraftingGrid != null)
		{
			craftingGrid = InvGridCraftingGrid.GetComponent<NGuiInvGrid>();
			craftingGrid.AddChangeListener(this);
			
			// UpdateInvGridSize waits until this UIGrid has children and then addresses its first
			// four slots.
			gridPanelUI = InvGridCraftingGrid.transform.FindChild("GridPanel/UIGrid").GetComponent<UIGrid>();
		}
		
		if (InvGridCraftedItemGrid != null)
		{
			craftedItemGrid = InvGridCraftedItemGrid.GetComponent<NGuiInvGrid>();
			craftedItemGrid.AddChangeListener(this);
		}
		
		if (InvGridUtensilGrid != null)
		{
			utensilGrid = InvGridUtensilGrid.GetComponent<NGuiInvGrid>();
			utensilGrid.AddChangeListener(this);
		}
		
		
		if (BtnSave != null && BtnSave.GetComponent<NGuiButtonOnClickHandler>() != null)
		{
			BtnSave.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		}
		
		if (edtCraftTime != null && edtCraftTime.GetComponent<UIInput>() != null)
		{
			edtCraftTimeInput = edtCraftTime.GetComponent<UIInput>();	
		}
		
		if (OutputLabel != null && OutputLabel.GetComponent<UILabel>() != null)
		{
			outputLabel = OutputLabel.GetComponent<UILabel>();
		}
	}
	
	protected void OnEnable()
	{
		// The list is rebuilt from CraftingManager each time the window opens. The grid is resized
		// in a coroutine because its slots may not exist yet.
		GetRecipeList();
		
		StartCoroutine(UpdateInvGridSize());
	}
	
	protected void GetRecipeList()
	{
		Recipe[] recipes = CraftingManager.GetAllRecipes();
		
		items = new List<NGuiListItem>();
		foreach (Recipe r in recipes)
		{
			if (r.craftingArea != "campfire")
				continue;
			
			if (!r.craftingTool.type.Equals(utensil.type))
				continue;
			
			// The Recipe object itself is kept in userData, so edits change the registered recipe
			// in place.
			NGuiListItem listEntry = new NGuiListItem(r.GetName(), Color.white);
			listEntry.userData = r;
			items.Add(listEntry);
		}
		PopulateRecipeList();
	}
	
	protected void OnDisable()
	{
	
	}

	void PopulateRecipeList()
	{
		// An empty list gets only the new-item entry. The loop below then refreshes every recipe
		// label from GetName, so labels follow any output that was changed.
		if (items.Count == 0)
			items.Add(new NGuiListItem(nameNewEntry, Color.yellow));
		
		foreach (NGuiListItem l in items)
		{
			if (l.userData != null)
				l.text = ((Recipe)l.userData).GetName();
		}
		
		// For example, after an item is dropped on the new entry, that entry gets a Recipe and its
		// name above. A fresh new-item entry is then inserted here.
		if (items[0].userData != null && !items[0].text.Equals(nameNewEntry))
		{
			items.Insert(0, new NGuiListItem(nameNewEntry, Color.yellow));
		}
		
		items.Sort((i1, i2) => i1.text.CompareTo(i2.text));
		
		SetContent(items.ToArray());
		
		// The previous selection is found again by reference, because sorting may have moved it,
		// and selectedListIndex is set to its new position.
		for (int i = 0; selectedRecipe != null && i < items.Count; i++)
		{
			if (items[i].userData == selectedRecipe)
			{
				selectedListIndex = i;
				Select(selectedListIndex);
				break;
			}
		}
	}
	
	/// <summary>
	/// Writes the editor state into selectedRecipe and does nothing for index 0 or no selection.
	/// Ingredients are rebuilt only from non-empty slots, each keyed by the grid position of its
	/// slot index.
	/// </summary>
	void UpdateSelectedRecipe()
	{
		if (selectedListIndex <= 0)
			return;
		
		if (selectedRecipe == null)
			return;
		
		selectedRecipe.ingredients.Clear();
		CraftingGrid grid = new CraftingGrid(craftingGrid.GetItemStack(), craftingGrid.col, craftingGrid.row);
		var c = 0;
		foreach (InventoryField i in craftingGrid.GetItemStack())
		{
			if (!i.IsEmpty())
			{
				Vector2i pos = grid.IdxToGridPos(c);
				selectedRecipe.ingredients[pos] = i;
			}
			c++;
		}

		if (!utensil.Equals(null) && !utensil.Equals(ItemValue.None))
		{
			selectedRecipe.craftingTool = utensil;
		}
		
		// An empty field leaves the crafting time unchanged. Text that fails to parse sets it to
		// 0, because TryParse outputs 0 on failure.
		if (edtCraftTimeInput.text.Length > 0)
		{
			float result = 0;
			float.TryParse(edtCraftTimeInput.value, out result);
			selectedRecipe.craftingTime = result;
		}
	}
	
	/// <summary>
	/// The outgoing selection is written back first, so edits survive moving between entries. Both
	/// grids are then cleared. They stay empty for the new entry, whose userData is null; otherwise
	/// the recipe's ingredients, output, tool and time are loaded and the localized output name is
	/// shown.
	/// </summary>
	protected override void OnSelected(int _idx, string _text)
	{
		if (craftingGrid == null)
			return;
		
		if (craftedItemGrid == null)
			return;
		
		if (utensilGrid == null)
			return;
		
		if (_idx < 0 || _idx >= content.Length)
			return;
		
		UpdateSelectedRecipe();
		
		selectedListIndex = _idx;
		selectedRecipe = (Recipe)content[selectedListIndex].userData;
		
		craftingGrid.ClearItemStack();
		craftedItemGrid.ClearItemStack();
		
		if (content[selectedListIndex].userData == null)
			return;

		craftingGrid.ClearItemStack();
		foreach(Vector2i pos in ((Recipe)content[selectedListIndex].userData).ingredients.Keys)
		{
			craftingGrid.AddItemStackAllOrNone(((Recipe)content[selectedListIndex].userData).ingredients[pos]);
		}

		craftingGrid.UpdateContent();
		craftedItemGrid.SetContent(new InventoryField[]{new InventoryField(selectedRecipe.itemValue, selectedRecipe.count)});
		utensilGrid.SetContent(new InventoryField[]{new InventoryField(selectedRecipe.craftingTool, 1)});
		edtCraftTimeInput.value = selectedRecipe.craftingTime.ToString();
		outputLabel.text = Localization.Get(ItemBase.list[selectedRecipe.itemValue.type].name);
	}
	
	public void OnInvGridItemRemoved(NGuiInvGrid _invGrid, int _idx, InventoryField _itemStack)
	{
		OnInvGridItemAddedOrRemoved(_invGrid);
	}
	
	public void OnInvGridItemAdded(NGuiInvGrid _invGrid, int _idx, InventoryField _itemStack)
	{
		OnInvGridItemAddedOrRemoved(_invGrid);
	}
	
	void OnInvGridItemAddedOrRemoved(NGuiInvGrid _invGrid)
	{
		if (craftingGrid == null || craftedItemGrid == null)
			return;
		
		// Changing the utensil resets the selection, resizes the grid and relists recipes for that
		// utensil. The utensil takes the first slot's item whenever the grid returns slots, and
		// because the selection is reset, the method returns at the check below.
		if (_invGrid == utensilGrid)
		{
			craftingGrid.ClearItemStack();
			craftedItemGrid.ClearItemStack();
			
			InventoryField[] invItems = utensilGrid.GetItemStack();
			if (invItems != null && invItems.Length > 0)
			{
				utensil = invItems[0].itemValue;
			}
			selectedListIndex = -1;
			selectedRecipe = null;
			StartCoroutine(UpdateInvGridSize());
			GetRecipeList();
		}
		
		if (selectedListIndex < 0)
			return;
		
		// Any ingredient change marks the selected entry red as unsaved. Save turns saved entries
		// white again.
		if (_invGrid == craftingGrid)
		{
			content[selectedListIndex].color = Color.red;
			content[selectedListIndex].uiLabel.color = content[selectedListIndex].color;
		}
		
		// A non-empty item in the output grid becomes the recipe's output. On index 0 a new Recipe
		// is created and attached to items[0]; otherwise the selected recipe is changed in place.
		// The list is then rebuilt so the entry shows its new name.
		if (_invGrid == craftedItemGrid)
		{
			InventoryField invItem = craftedItemGrid.GetItemStack()[0];
			if (!invItem.IsEmpty())
			{
				Recipe addedRecipe = null;
				if (selectedListIndex == 0)
				{
					addedRecipe = new Recipe();
					items[0].userData = addedRecipe;
				}
				else
				{
					addedRecipe = (Recipe)content[selectedListIndex].userData;
				}
				selectedRecipe = addedRecipe;
				outputLabel.text = Localization.Get(content[selectedListIndex].text);
				addedRecipe.itemValue = invItem.itemValue;
				addedRecipe.count = invItem.count;
				addedRecipe.craftingArea = "campfire";
				content[selectedListIndex].color = Color.red;
				PopulateRecipeList();
			}
		}
	}
	
	/// <summary>
	/// Waits a frame at a time until the slots exist. It then sets the grid by the utensil's name:
	/// cookingPot, cookingGrill and beaker get 2x2 with four slots shown, stick gets 1x1 with one
	/// slot shown and an offset panel, and any other name gets 1x1 with all four slots hidden.
	/// </summary>
	IEnumerator UpdateInvGridSize()
	{
		while (gridPanelUI.transform.childCount == 0)
			yield return new WaitForEndOfFrame();
		
		string itemName = ItemBase.list[utensil.type].GetItemName(utensil);
		// A null name falls through to the default 1x1 branch.
		if (itemName == null) itemName = string.Empty;
		if (itemName.Equals("cookingPot"))
		{
			craftingGrid.row = 2;
			craftingGrid.col = 2;
			gridPanelUI.maxPerLine = 2;
			gridPanelUI.transform.GetChild(0).gameObject.SetActive(true);
			gridPanelUI.transform.GetChild(1).gameObject.SetActive(true);
			gridPanelUI.transform.GetChild(2).gameObject.SetActive(true);
			gridPanelUI.transform.GetChild(3).gameObject.SetActive(true);
			
			gridPanelUI.transform.localPosition = Vector3.zero;
		}
		else if (itemName.Equals("stick"))
		{
			craftingGrid.row = 1;
			craftingGrid.col = 1;
			gridPanelUI.maxPerLine = 2;
			gridPanelUI.transform.GetChild(0).gameObject.SetActive(true);
			gridPanelUI.transform.GetChild(1).gameObject.SetActive(false);
			gridPanelUI.transform.GetChild(2).gameObject.SetActive(false);
			gridPanelUI.transform.GetChild(3).gameObject.SetActive(false);
			
			gridPanelUI.transform.localPosition = new Vector3(71, -45, 0);
		}
		else if (itemName.Equals("cookingGrill"))
		{
			craftingGrid.row = 2;
			craftingGrid.col = 2;
			gridPanelUI.maxPerLine = 2;
			gridPanelUI.transform.GetChild(0).gameObject.SetActive(true);
			gridPanelUI.transform.GetChild(1).gameObject.SetActive(true);
			gridPanelUI.transform.GetChild(2).gameObject.SetActive(true);
			gridPanelUI.transform.GetChild(3).gameObject.SetActive(true);
			
			gridPanelUI.transform.localPosition = Vector3.zero;
		}
		else if (itemName.Equals("beaker"))
		{
			craftingGrid.row = 2;
			craftingGrid.col = 2;
			gridPanelUI.maxPerLine = 2;
			gridPanelUI.transform.GetChild(0).gameObject.SetActive(true);
			gridPanelUI.transform.GetChild(1).gameObject.SetActive(true);
			gridPanelUI.transform.GetChild(2).gameObject.SetActive(true);
			gridPanelUI.transform.GetChild(3).gameObject.SetActive(true);
			
			gridPanelUI.transform.localPosition = new Vector3(0, 0, 0);
		}
		else
		{
			craftingGrid.row = 1;
			craftingGrid.col = 1;
			gridPanelUI.maxPerLine = 2;
			gridPanelUI.transform.GetChild(0).gameObject.SetActive(false);
			gridPanelUI.transform.GetChild(1).gameObject.SetActive(false);
			gridPanelUI.transform.GetChild(2).gameObject.SetActive(false);
			gridPanelUI.transform.GetChild(3).gameObject.SetActive(false);
			gridPanelUI.transform.localPosition = Vector3.zero;
		}
		
		gridPanelUI.Reposition();
	}


	/// <summary>
	/// Save writes the current edits back and clears this utensil's campfire recipes from
	/// CraftingManager. Listed recipes that have ingredients, or have wildcardForgeCategory set,
	/// are added again unless an equal one is still registered. The recipes are then saved to
	/// recipes.xml under Data/Config.
	/// </summary>
	public void NGuiButtonOnClick(Transform _t)
	{
		UpdateSelectedRecipe();
		
		CraftingManager.ClearCraftAreaRecipes("campfire", utensil);
		
		foreach (NGuiListItem l in content)
		{
			if (l.userData == null)
				continue;
			Recipe recipeEntry = (Recipe)l.userData;
			
			if (recipeEntry.ingredients.Count == 0 && !recipeEntry.wildcardForgeCategory)
				continue;
			
			// A registered recipe counts as equal when ingredient count, area, tool type, time and
			// name all match and every ingredient position holds an equal item. For example, the
			// same two positions with one different item means the recipe is added.
			bool alreadyAdded = false;
			foreach (Recipe r in CraftingManager.GetAllRecipes())
			{
				if (recipeEntry.ingredients.Count != r.ingredients.Count)
					continue;
				if (recipeEntry.craftingArea != r.craftingArea)
					continue;
				if (!recipeEntry.craftingTool.type.Equals(r.craftingTool.type))
					continue;
				if (recipeEntry.craftingTime != r.craftingTime)
					continue;
				if (recipeEntry.GetName() != r.GetName())
					continue;
				bool ingredientsEqual = true;
				foreach (Vector2i pos in r.ingredients.Keys)
				{
					if (recipeEntry.ingredients.ContainsKey(pos))
					{
						if (recipeEntry.ingredients[pos].Equals(r.ingredients[pos]))
						{
							continue;
						}
					}
					ingredientsEqual = false;
					break;
				}
				if (ingredientsEqual)
				{
					alreadyAdded = true;
					break;
				}
			}
			
			if (alreadyAdded)
				continue;
			
			CraftingManager.AddRecipe(recipeEntry);
		}
		
		RecipesFromXml.SaveRecipes(GameUtils.GetRelativePath("Data/Config") + "/recipes.xml");
		
		// Saved entries lose their red unsaved mark.
		foreach (NGuiListItem l in items)
		{
			if (l.userData != null)
			{
				l.color = Color.white;
				l.uiLabel.color = l.color;
			}
		}
	}
	
}
