/*
 * Edits crafting recipes that have no crafting area, using a selectable list of recipe rows, an
 * ingredient grid, a crafted-item grid and a craft-time input. The row list is built once on the
 * first enable and starts with a "<new item>" placeholder row. Selecting a row first writes any
 * edits on the UI back into the previously selected recipe, then loads the chosen recipe into the
 * grids. Grid change events mark rows red and can turn the placeholder into a real recipe. The
 * save button rebuilds the crafting manager's general recipes from the list and writes them to
 * recipes.xml.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGuiListEditableRecipes : NGuiList, INGuiButtonOnClick, IInvGridChangedListener
{
	private const string NEW_ITEM_TEXT = "<new item>";

	public Transform InvGridCraftingGrid;
	public Transform InvGridCraftedItemGrid;
	public Transform BtnSave;
	public Transform edtCraftTime;
	private UIInput uiCraftTime;

	private NGuiInvGrid guiCraftingGrid;
	private NGuiInvGrid guiInvGrid;
	/// <summary>
	/// Stays -1 until a row is selected, and onChanged ignores grid events until then; index 0 is
	/// treated as the placeholder row.
	/// </summary>
	private int currentRecipeIdx = -1;
	private List<NGuiListItem> contentList;
	private Recipe currentRecipe;
	
	public NGuiListEditableRecipes()
	{
	}

	protected override void Awake()
	{
		base.Awake();

		if (InvGridCraftingGrid != null)
		{
			guiCraftingGrid = InvGridCraftingGrid.GetComponent<NGuiInvGrid>();
			guiCraftingGrid.AddChangeListener(this);
		}
		if (InvGridCraftedItemGrid != null)
		{
			guiInvGrid = InvGridCraftedItemGrid.GetComponent<NGuiInvGrid>();
			guiInvGrid.AddChangeListener(this);
		}
		if (BtnSave != null)
			if (BtnSave.GetComponent<NGuiButtonOnClickHandler>() != null)
				BtnSave.GetComponent<NGuiButtonOnClickHandler>().OnClickDelegate = this;
		if (edtCraftTime != null)
			if (edtCraftTime.GetComponent<UIInput>() != null)
				uiCraftTime = edtCraftTime.GetComponent<UIInput>();
	}

	protected void OnEnable()
	{
		// The list is built only once, so later enables keep the in-memory edits instead of
		// reloading recipes.
		if (contentList != null)
			return;

		Recipe[] allRecipes = CraftingManager.GetAllRecipes();
		contentList = new List<NGuiListItem>();
		foreach (Recipe r in allRecipes)
		{
			// Only recipes without a crafting area are listed.
			if (r.craftingArea == null || r.craftingArea.Length == 0)
			{
				NGuiListItem i = new NGuiListItem(r.GetName(), Color.white);
				i.userData = r;
				contentList.Add(i);
			}
		}

		updateContentRecipes();
	}
	
	protected void OnDisable() {
	}

	private void updateContentRecipes()
	{
		// Names are refreshed first because an edited recipe's name can change, and the sort below
		// orders rows by this text.
		foreach (NGuiListItem i in contentList)
			if (i.userData != null)
				i.text = ((Recipe)i.userData).GetName();

		// A placeholder is added only when row 0 holds a recipe, so after the placeholder turns
		// into a recipe a fresh one appears.
		if (contentList.Count == 0 || contentList[0].userData != null)
			contentList.Insert(0, new NGuiListItem(NEW_ITEM_TEXT, Color.yellow));

		contentList.Sort(delegate(NGuiListItem i1, NGuiListItem i2) { return i1.text.CompareTo(i2.text); });

		SetContent(contentList.ToArray());

		// Sorting shifts indices, so the current recipe is found again by reference and
		// reselected.
		for (int i = 0; currentRecipe != null && i < contentList.Count; i++)
		{
			if (contentList[i].userData == currentRecipe)
			{
				currentRecipeIdx = i;
				Select(currentRecipeIdx);
				break;
			}
		}
	}

	private void updateRecipeByUi()
	{
		// Does nothing when nothing is selected or index 0 is selected, since that row has no
		// recipe to write into.
		if (currentRecipeIdx <= 0)
			return;
		if (currentRecipe == null)
			return;
		
		// Ingredients are cleared first so that slots emptied on the grid also disappear from the
		// recipe.
		currentRecipe.ingredients.Clear();

		CraftingGrid craftingGrid = new CraftingGrid(guiCraftingGrid.GetItemStack(), guiCraftingGrid.col, guiCraftingGrid.row);
		int idx = 0;
		foreach (InventoryField item in guiCraftingGrid.GetItemStack())
		{
			if (!item.IsEmpty())
			{
				// Slots are counted in stack order, and CraftingGrid maps each slot index to its
				// grid position.
				Vector2i ppos = craftingGrid.IdxToGridPos(idx);
				currentRecipe.ingredients[ppos] = item;
			}
			idx++;
		}
		
		// Text that cannot be parsed stores a crafting time of 0.
		if (uiCraftTime.text.Length > 0)
		{
			float val = 0;
			float.TryParse(uiCraftTime.value, out val);
			currentRecipe.craftingTime = val;
		}
	}
	
	protected override void OnSelected(int _idx, string _text)
	{
		if (guiCraftingGrid == null)
			return;
		if (guiInvGrid == null)
			return;

		if (_idx < 0 || _idx >= content.Length)
			return;
		
		// Must run before currentRecipeIdx changes so that pending UI edits go into the previously
		// selected recipe.
		updateRecipeByUi();

		currentRecipeIdx = _idx;
		currentRecipe = (Recipe)content[currentRecipeIdx].userData;

		guiCraftingGrid.ClearItemStack();
		guiInvGrid.ClearItemStack();

		// The placeholder row has no recipe, so its grids stay empty.
		if (content[currentRecipeIdx].userData == null)
			return;

		// Items are added without a per-item refresh, and the grid is redrawn once afterwards.
		foreach (Vector2i k in ((Recipe)content[currentRecipeIdx].userData).ingredients.Keys)
			guiCraftingGrid.AddItemStackNoUpdate(k, ((Recipe)content[currentRecipeIdx].userData).ingredients[k]);
		guiCraftingGrid.UpdateContent();

		guiInvGrid.SetContent(new InventoryField[] { new InventoryField(currentRecipe.itemValue, currentRecipe.count) });

		uiCraftTime.value = currentRecipe.craftingTime.ToString();
	}
	
	#region IInvGridChangedListener

	public void OnInvGridItemRemoved(NGuiInvGrid _invGrid, int _idx, InventoryField _itemStack)
	{
		onChanged(_invGrid);
	}

	public void OnInvGridItemAdded(NGuiInvGrid _invGrid, int _idx, InventoryField _itemStack)
	{
		onChanged(_invGrid);
	}
	
	/// <summary>
	/// Any change on the ingredient grid marks the row red as unsaved. A non-empty crafted item
	/// sets the recipe's result: on row 0 it creates a new Recipe and attaches it, after which the
	/// list is rebuilt.
	/// </summary>
	private void onChanged(NGuiInvGrid _invGrid)
	{
		if (currentRecipeIdx < 0)
			return;
		if (guiCraftingGrid == null || guiInvGrid == null)
			return;
		
		if (_invGrid == guiCraftingGrid)
		{
			content[currentRecipeIdx].color = Color.red;
			content[currentRecipeIdx].uiLabel.color = content[currentRecipeIdx].color;
		}

		if (_invGrid == guiInvGrid)
		{
			InventoryField item = guiInvGrid.GetItemStack()[0];
			
			if (!item.IsEmpty())
			{
				Recipe r = null;
				if (currentRecipeIdx == 0)
				{
					r = new Recipe();
					contentList[0].userData = r;
				}
				else
					r = (Recipe)content[currentRecipeIdx].userData;

				currentRecipe = r;

				r.itemValue = item.itemValue;
				r.count = item.count;
				
				content[currentRecipeIdx].color = Color.red;

				updateContentRecipes();
			}
		}
	}
	
	#endregion
	#region INGuiButtonOnClick
	
	/// <summary>
	/// Writes pending UI edits into the selected recipe, clears the manager's general recipes, and
	/// adds back each listed recipe that has ingredients or a wildcard forge category.
	/// </summary>
	public void NGuiButtonOnClick(Transform _t)
	{
		updateRecipeByUi();

		CraftingManager.ClearAllGeneralRecipes();

		// Only save recipes that are valid
		foreach (NGuiListItem listItem in content)
		{
			if (listItem.userData == null)
				continue;
			Recipe newRecipe = (Recipe)listItem.userData;
			if (newRecipe.ingredients.Count == 0 && !newRecipe.wildcardForgeCategory)
				continue;
			// Compares against every recipe now in the manager, including those added earlier in
			// this loop.
			foreach (Recipe existingRecipe in CraftingManager.GetAllRecipes())
			{
				if (existingRecipe.Equals(newRecipe))
					continue;
				if (newRecipe.ingredients.Count != existingRecipe.ingredients.Count)
					continue;
				if (newRecipe.craftingArea != existingRecipe.craftingArea)
					continue;
				if (!newRecipe.craftingTool.type.Equals(existingRecipe.craftingTool.type))
					continue;
				if (newRecipe.craftingTime != existingRecipe.craftingTime)
					continue;
				if (newRecipe.GetName() != existingRecipe.GetName())
					continue;
				// Stays true only when every ingredient position of the existing recipe holds an
				// equal item in the new one, so true means a duplicate.
				bool notEqual = true;
				foreach (Vector2i pos in existingRecipe.ingredients.Keys)
				{
					if (newRecipe.ingredients.ContainsKey(pos))
						if (newRecipe.ingredients[pos].Equals(existingRecipe.ingredients[pos]))
							continue;
					notEqual = false;
					break;
				}
				if (notEqual)
					Log.Error("Duplicate recipe found! R1=" + newRecipe.GetName() + " R2=" + existingRecipe.GetName());
			}
			// The recipe is added even when a duplicate was logged.
			CraftingManager.AddRecipe(newRecipe);
		}

		RecipesFromXml.SaveRecipes(GameUtils.GetRelativePath("Data/Config") + "/recipes.xml");

		// After the save, every recipe row goes back to white so it is no longer marked as
		// unsaved.
		foreach (NGuiListItem l in contentList)
		{
			if (l.userData != null)
			{
				l.color = Color.white;
				l.uiLabel.color = l.color;
			}
		}
	}

	#endregion
}
