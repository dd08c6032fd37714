/*
 * Treats a flat array of inventory slots as a grid of m_cols by m_rows addressed by coordinates
 * centred on the middle slot. Callers use it to check a recipe against the grid, to total the
 * weight of items in a forge category, and to place or consume a recipe's ingredients. Ingredient
 * keys are grid positions converted through GridPosToIdx, and all operations change the shared
 * slot array in place.
 */
using System;

public class CraftingGrid
{

    /// <summary>
    /// The grid reads and writes this array directly, so changes are made in the caller's slots.
    /// </summary>
    private InventoryField[] m_itemStack;
    private int m_cols;
    private int m_rows;

    public CraftingGrid(InventoryField[] _itemStack, int _cols, int _rows)
    {
        this.m_itemStack = _itemStack;
        this.m_cols = _cols;
        this.m_rows = _rows;
    }

    /// <summary>
    /// Forge and wildcard recipes always fail here. Campfire recipes need each ingredient to equal
    /// some slot, wherever it is. Other recipes need, at each ingredient position, the same item
    /// with at least the required count.
    /// </summary>
    public bool CanCraft(Recipe _recipe)
    {
        if (_recipe.craftingArea.Equals("forge") || _recipe.wildcardForgeCategory)
        {
            return false;
        }

        if (_recipe.craftingArea.Equals("campfire"))
        {
            foreach (InventoryField outerField in _recipe.ingredients.Values)
            {
                bool found = false;
                for (int i = 0; i < this.m_itemStack.Length; i++)
                {
                    if (outerField.Equals(this.m_itemStack[i]))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    return false;
                }
            }
            return true;
        }
        else
        {
            foreach (Vector2i wpos in _recipe.ingredients.Keys)
            {
                // Off-grid positions read as InventoryField.Empty instead of throwing.
                InventoryField field = this.GetField(wpos);

                if (field.itemValue.Equals(_recipe.ingredients[wpos].itemValue))
                {
                    if (field.count >= _recipe.ingredients[wpos].count)
                        continue;
                }
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// The total is the weight times the count of every non-empty slot, but a single slot of
    /// another category, or with no material, makes the result 0. For example, 2 items of weight 5
    /// and 3 of weight 2 give 16.
    /// </summary>
    public int GetWeightForForgeCategory(string _forgeCategory)
    {
        int currentWeight = 0;
        for (int i = 0; i < this.m_itemStack.Length; i++)
        {
            if (m_itemStack[i].IsEmpty())
                continue;

            BlockMaterial material = ItemBase.list[m_itemStack[i].itemValue.type].MadeOfMaterial;
            if (material != null && _forgeCategory.Equals(material.ForgeCategory))
            {
                currentWeight += ItemBase.GetWeight(m_itemStack[i].itemValue) * m_itemStack[i].count;
            }
            else { return 0; }
        }
        return currentWeight;
    }

    /// <summary>
    /// Overwrites each ingredient position with the ingredient multiplied by _craftCount. SetField
    /// does no bounds check, so positions must lie on the grid.
    /// </summary>
    public void Add(Recipe _recipe, int _craftCount)
    {
        foreach (Vector2i wpos in _recipe.ingredients.Keys)
        {
            InventoryField field = _recipe.ingredients[wpos];
            field.count = _recipe.ingredients[wpos].count * _craftCount;
            this.SetField(wpos, field);
        }
    }

    /// <summary>
    /// A normal recipe subtracts counts position by position and empties a slot at zero or below. A
    /// wildcard recipe needs the recipe item's weight times _craftCount, taken from slots of the
    /// same forge category.
    /// </summary>
    public void Remove(Recipe _recipe, int _craftCount)
    {
        if (!_recipe.wildcardForgeCategory)
        {
            foreach (Vector2i wpos in _recipe.ingredients.Keys)
            {
                InventoryField field = this.GetField(wpos);
                field.count = (this.GetField(wpos).count - (_recipe.ingredients[wpos].count * _craftCount));
                SetField(wpos, field.count <= 0 ? InventoryField.Empty : field);
            }
        }
        else
        {
            int weight = (ItemBase.GetWeight(_recipe.itemValue) * _craftCount);
            for (int i = 0; i < this.m_itemStack.Length; i++)
            {
                if (m_itemStack[i].IsEmpty())
                    continue;

                BlockMaterial material = ItemBase.list[m_itemStack[i].itemValue.type].MadeOfMaterial;

                if (material != null && material.ForgeCategory != null && material.ForgeCategory.Equals(ItemBase.list[_recipe.itemValue.type].MadeOfMaterial.ForgeCategory))
                {
                    int materialWeight = ItemBase.GetWeight(m_itemStack[i].itemValue);

                    // Items are taken one at a time, so the total can overshoot. Needing weight 10
                    // from items of weight 4 removes 3 items. The materialWeight check stops the
                    // loop for weightless items.
                    while (materialWeight > 0 && weight > 0 && !m_itemStack[i].IsEmpty())
                    {
                        weight -= ItemBase.GetWeight(m_itemStack[i].itemValue);
                        m_itemStack[i].count--;
                        if (m_itemStack[i].count == 0)
                        {
                            m_itemStack[i].Clear();
                        }
                    }

                    // Scanning stops once the weight is covered; otherwise the next matching slot
                    // is tried.
                    if (weight <= 0)
                    {
                        weight = 0;
                        break;
                    }
                }
            }
        }
    }

    private void SetField(Vector2i _pos, InventoryField _field)
    {
        int idx = this.GridPosToIdx(_pos.x, _pos.y);
        this.m_itemStack[idx] = _field;
    }

    private InventoryField GetField(Vector2i _pos)
    {
        if (!this.IsOnGrid(_pos.x, _pos.y))
            return InventoryField.Empty;
        int idx = this.GridPosToIdx(_pos.x, _pos.y);
        return this.m_itemStack[idx];
    }

    public bool IsOnGrid(int _x, int _y)
    {
        // Uses integer halves. For a 3 by 3 grid, valid x and y run from -1 to 1.
        return _x >= -this.m_cols / 2 && _x <= this.m_cols / 2 && _y >= -this.m_rows / 2 && _y <= this.m_rows / 2;
    }

    public int GridPosToIdx(int _x, int _y)
    {
        return GridPosToIdx(_x, _y, this.m_cols, this.m_rows);
    }

    public static int GridPosToIdx(int _x, int _y, int _cols, int _rows)
    {
        // On a 3 by 3 grid, (-1,-1) maps to 0, (0,0) to 4 and (1,0) to 5.
        return _x + _cols / 2 + (_y + _rows / 2) * _cols;
    }

    public Vector2i IdxToGridPos(int _idx)
    {
        // Inverse of GridPosToIdx. On a 3 by 3 grid, index 5 gives (5%3-1, 5/3-1) = (1,0).
        return new Vector2i(_idx % this.m_cols - this.m_cols / 2, _idx / this.m_cols - this.m_rows / 2);
    }

}
