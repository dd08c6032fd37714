/*
 * Runs a campfire's fuel and cooking on the server tick. Each tick recomputes stored fuel from the
 * fuel slots and syncs the block's meta to whether anything can burn. It then spends the elapsed
 * ticks from the burning fuel, pulling new items from the last fuel slot, and advances the current
 * recipe's cook timer. Fuel is counted in ticks, 20 per fuel value unit, and the public fuel
 * getters divide by 20. read and write handle the same fields in the same order, and the flags in
 * dataObject mark fuel, input and output changes made during a burning tick.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class TileEntityCampfire : TileEntity
{
	public TileEntityCampfire(Chunk _chunk) : base(_chunk)
	{
		// Three fuel slots and four input slots; fuel is always burned from the last fuel slot.
		this.fuel = new InventoryField[3];
		this.input = new InventoryField[4];
		this.utensil = new InventoryField(ItemValue.None, 0);
		this.burningFuelTicks = 0;
		this.dataObject = 0;
	}

	private void updateOperatingState(World world)
	{
		BlockValue block = world.GetBlock(this.ToWorldPos());
		// The block is rewritten only when its state changes, to meta 0 when nothing can burn and
		// to 15 when fuel is available, so steady states send no RPC.
		if (!this.CanOperate(GameClient.Instance.TotalTicks) && block.meta != 0)
		{
			block.meta = 0;
			world.SetBlockRPC(this.ToWorldPos(), block);
			return;
		}
		if (this.CanOperate(GameClient.Instance.TotalTicks) && block.meta == 0)
		{
			block.meta = 15;
			world.SetBlockRPC(this.ToWorldPos(), block);
		}
	}

	public bool CanOperate(ulong _worldTimeInTicks)
	{
		// Both terms are whole 20-tick units after integer division.
		return this.GetFuelLeft(_worldTimeInTicks) + this.GetFuelInStorage() > 0;
	}

	public override void UpdateTick(World world)
	{
		this.isServer = !world.IsRemote();
		if (!this.isServer)
		{
			return;
		}
		// The first tick only records the clock, so time before this entity was first ticked is
		// never charged as burn time.
		if (this.lastTickTime == 0UL)
		{
			this.lastTickTime = GameClient.Instance.TotalTicks;
			return;
		}
		this.updateStoredFuel();
		this.updateOperatingState(world);
		// The clock still advances while nothing burns, so idle time is never later spent as fuel
		// or cook time.
		if (!this.IsBurning)
		{
			this.lastTickTime = GameClient.Instance.TotalTicks;
			return;
		}
		bool flag = false;
		// dataObject is cleared on each burning tick and then collects the flags that updateFuel
		// and updateCooking set.
		this.dataObject = 0;
		int num = this.getTicksPassed(world);
		flag |= this.updateFuel(num);
		if (this.isCooking)
		{
			flag |= this.updateCooking(world, num);
		}
		if (flag)
		{
			this.setModified();
		}
	}

	public void Cook()
	{
		this.isCooking = true;
		// Without a current recipe, the timer keeps its old value.
		if (this.currentRecipe != null)
		{
			this.cookTimeLeft = this.currentRecipe.craftingTime;
		}
		this.setModified();
	}

	public bool IsInputEmpty()
	{
		for (int i = 0; i < this.input.Length; i++)
		{
			if (!this.input[i].IsEmpty())
			{
				return false;
			}
		}
		return true;
	}

	public Recipe GetRecipeFromInputGrid()
	{
		List<Recipe> list = new List<Recipe>();
		list.AddRange(CraftingManager.GetCraftingAreaRecipes("campfire"));
		// CompareRecipes orders recipes by ingredient count, most first, so a recipe using more
		// ingredients is tried before simpler ones.
		list.Sort(new Comparison<Recipe>(this.CompareRecipes));
		foreach (Recipe recipe in list)
		{
			int type = recipe.craftingTool.type;
			// The recipe's tool must be the utensil's item type, and removing one batch from a
			// clone of the input must succeed. The real input is not used for this check.
			if (type.Equals(this.utensil.itemValue.type) && recipe.RemoveRecipeFromItemStack(InventoryField.Clone(this.input), 1) > 0)
			{
				return recipe;
			}
		}
		return null;
	}

	protected int CompareRecipes(Recipe r1, Recipe r2)
	{
		return r2.ingredients.Count - r1.ingredients.Count;
	}

	private bool updateCooking(World world, int ticksPassed)
	{
		if (this.currentRecipe == null || !this.isCooking)
		{
			return false;
		}
		if (this.cookTimeLeft <= 0f)
		{
			// When the timer runs out, one batch is taken from the real input, into an output that is
			// empty or holds the same item. The timer restarts only if another batch still fits;
			// otherwise cooking stops.
			if (this.currentRecipe.RemoveRecipeFromItemStack(InventoryField.Clone(this.input), 1) > 0 && (this.output.IsEmpty() || this.output.itemValue.Equals(this.currentRecipe.itemValue)))
			{
				this.currentRecipe.RemoveRecipeFromItemStack(this.input, 1);
				this.output = new InventoryField(this.currentRecipe.itemValue, this.output.count + 1);
				if (this.currentRecipe.RemoveRecipeFromItemStack(InventoryField.Clone(this.input), 1) <= 0)
				{
					this.currentRecipe = null;
					this.isCooking = false;
				}
				else
				{
					this.cookTimeLeft = this.currentRecipe.craftingTime;
				}
				this.dataObject = (int)this.dataObject | 4 | 2;
			}
			else
			{
				this.currentRecipe = null;
				this.isCooking = false;
			}
		}
		// The timer counts 20 ticks as one unit, so 40 ticks passed lower it by 2. This also runs
		// right after a restart, and the method returns true even when no batch finished.
		this.cookTimeLeft -= ticksPassed / 20f;
		return true;
	}

	private bool updateFuel(int ticksPassed)
	{
		bool flag = true;
		bool result = false;
		if (this.storedFuelTicks + this.burningFuelTicks > 0)
		{
			// Example: 5 burning ticks with 30 ticks passed leave -25. An item of fuel value 2 in
			// the last slot adds 40, giving 15, and that slot loses one item.
			int num = (int)((float)ticksPassed * 1f);
			this.burningFuelTicks -= num;
			// getTicksPassed caps the ticks at the total fuel, so the deficit never exceeds the
			// stored fuel. Each pass also moves items one slot toward the end.
			while (this.burningFuelTicks < 0)
			{
				result |= this.shiftItemsForward(this.fuel);
				if (!this.fuel[this.fuel.Length - 1].IsEmpty())
				{
					this.burningItemValue = this.fuel[this.fuel.Length - 1].itemValue;
					this.burningFuelTicks += ItemBase.GetFuelValue(this.fuel[this.fuel.Length - 1].itemValue) * 20;
					this.fuel[this.fuel.Length - 1].count--;
					if (this.fuel[this.fuel.Length - 1].count == 0)
					{
						this.fuel[this.fuel.Length - 1].Clear();
					}
					this.dataObject = (int)this.dataObject | 1;
				}
			}
			// flag is always true, so whenever any fuel is present the result is true.
			result |= flag;
		}
		result |= this.shiftItemsForward(this.fuel);
		return result;
	}

	private int getTicksPassed(World world)
	{
		int num = (int)(GameClient.Instance.TotalTicks - this.lastTickTime);
		this.lastTickTime = GameClient.Instance.TotalTicks;
		// Elapsed ticks are capped by the fuel left: 100 ticks elapsed with 60 ticks of fuel
		// returns 60.
		return GameUtils.MinInt(num, (int)((float)(this.storedFuelTicks + this.burningFuelTicks) / 1f));
	}

	public bool IsBurning
	{
		get
		{
			return this.storedFuelTicks + this.burningFuelTicks > 0;
		}
	}

	private bool shiftItemsForward(InventoryField[] items)
	{
		if (items.Length < 2)
		{
			return false;
		}
		bool result = false;
		// Walks from the end and moves an item into an empty slot just after it, one step per
		// call: [A, empty, empty] becomes [empty, A, empty].
		for (int i = items.Length - 1; i > 0; i--)
		{
			if (items[i].IsEmpty() && !items[i - 1].IsEmpty())
			{
				items[i] = items[i - 1];
				items[i - 1].Clear();
				result = true;
			}
		}
		return result;
	}

	public int GetFuelLeft(ulong _worldTimeInTicks)
	{
		if (_worldTimeInTicks == 0UL || this.lastTickTime == 0UL)
		{
			// Without a clock reading, the stored burning ticks are reported as they are.
			// Otherwise the time since the last tick is taken off and the result clamped at 0: 100
			// ticks with 40 elapsed gives 60, which is 3 units.
			return this.burningFuelTicks / 20;
		}
		return (int)Math.Max((float)this.burningFuelTicks - (float)(_worldTimeInTicks - this.lastTickTime) * 1f, 0f) / 20;
	}

	public int GetFuelInStorage()
	{
		return this.storedFuelTicks / 20;
	}

	public InventoryField[] GetFuel()
	{
		return this.fuel;
	}

	public void SetFuel(InventoryField[] _fuel)
	{
		this.fuel = InventoryField.Clone(_fuel);
		this.dataObject = 0;
		// setModified also recomputes stored fuel from the new slots.
		this.setModified();
	}

	public InventoryField[] GetInput()
	{
		return this.input;
	}

	public void SetInput(InventoryField[] _input)
	{
		this.input = InventoryField.Clone(_input);
		this.dataObject = 0;
		this.setModified();
	}

	public InventoryField GetUtensil()
	{
		return this.utensil;
	}

	public void SetUtensil(InventoryField _utensil)
	{
		this.utensil = _utensil;
		this.dataObject = 0;
		this.setModified();
	}

	public InventoryField GetOutput()
	{
		return this.output;
	}

	public void SetOutput(InventoryField _output)
	{
		this.output = _output;
		this.setModified();
	}

	public ItemValue GetBurningItemValue()
	{
		return this.burningItemValue;
	}

	public Recipe GetCurrentRecipe()
	{
		return this.currentRecipe;
	}

	public void SetCurrentRecipe(Recipe _recipe)
	{
		this.currentRecipe = _recipe;
		if (_recipe != null)
		{
			// A null recipe leaves the timer unchanged.
			this.cookTimeLeft = _recipe.craftingTime;
		}
	}

	public float GetCookingTimeLeft()
	{
		return this.cookTimeLeft;
	}

	protected override void setModified()
	{
		// Recomputing stored fuel before the base call keeps storedFuelTicks in step with the
		// slots whenever the entity is marked modified.
		this.updateStoredFuel();
		base.setModified();
	}

	private void updateStoredFuel()
	{
		this.storedFuelTicks = 0;
		for (int i = 0; i < this.fuel.Length; i++)
		{
			if (!this.fuel[i].IsEmpty())
			{
				// Example: 3 items of fuel value 10 give 10 × 3 × 20 = 600 ticks, which
				// GetFuelInStorage reports as 30.
				this.storedFuelTicks += ItemBase.GetFuelValue(this.fuel[i].itemValue) * this.fuel[i].count * 20;
			}
		}
	}

	public override void read(BinaryReader _br)
	{
		base.read(_br);
		this.wasCooking = this.isCooking;
		// The saved lastTickTime is read only to advance the stream; clients restart from their
		// own clock.
		ulong num = _br.ReadUInt64();
		if (!this.isServer)
		{
			this.lastTickTime = GameClient.Instance.TotalTicks;
		}
		// Slot counts were written as one byte each, so each slot array holds at most 255 fields.
		int num2 = (int)_br.ReadByte();
		this.fuel = new InventoryField[num2];
		for (int i = 0; i < num2; i++)
		{
			this.fuel[i].Read(_br);
		}
		int num3 = (int)_br.ReadByte();
		bool flag = true;
		InventoryField[] array = new InventoryField[num3];
		for (int j = 0; j < num3; j++)
		{
			array[j].Read(_br);
			// flag stays true only if every input slot read is empty or holds ItemValue.None.
			if (array[j].count > 0 && !array[j].itemValue.Equals(ItemValue.None))
			{
				flag = false;
			}
		}
		this.utensil.Read(_br);
		this.output.Read(_br);
		int burningTicks = _br.ReadInt32();
		uint rawData = _br.ReadUInt32();
		this.isCooking = _br.ReadBoolean();
		this.cookTimeLeft = _br.ReadSingle();
		// Clients keep their local input grid unless the UI is opening with a non-empty grid,
		// cooking is or was active, or this is the server (also before its first tick, as on load).
		if ((this.isOpeningUI && !flag) || this.isCooking || this.wasCooking || this.isServer || ConnectionManager.Instance.ClientChannel1Connection == null)
		{
			this.input = array;
			this.isOpeningUI = false;
			this.wasCooking = false;
		}
		if (!this.isServer)
		{
			// Only clients take the burning ticks and burning item from the stream; the server
			// keeps its own.
			this.burningFuelTicks = burningTicks;
			this.burningItemValue.rawData = rawData;
		}
		this.updateStoredFuel();
		// The recipe is not serialized; it is derived again from the input grid and the utensil.
		this.currentRecipe = this.GetRecipeFromInputGrid();
	}

	public override void write(BinaryWriter _bw)
	{
		base.write(_bw);
		// This order must match read exactly; a new field needs the same position in both methods.
		_bw.Write(this.lastTickTime);
		_bw.Write((byte)this.fuel.Length);
		for (int i = 0; i < this.fuel.Length; i++)
		{
			this.fuel[i].Write(_bw);
		}
		_bw.Write((byte)this.input.Length);
		for (int j = 0; j < this.input.Length; j++)
		{
			this.input[j].Write(_bw);
		}
		this.utensil.Write(_bw);
		this.output.Write(_bw);
		_bw.Write(this.burningFuelTicks);
		_bw.Write(this.burningItemValue.rawData);
		_bw.Write(this.isCooking);
		_bw.Write(this.cookTimeLeft);
	}

	public override TileEntityType GetTileEntityType()
	{
		return TileEntityType.Campfire;
	}

	/// <summary>
	/// Bit flags ORed into dataObject during a burning tick.
	/// </summary>
	public const int ChangedFuel = 1;

	public const int ChangedInput = 2;

	public const int OutputItemAdded = 4;

	private const float BurnSpeed = 1f;

	private const float CookSpeed = 0.1f;

	private InventoryField[] fuel;

	private InventoryField[] input;

	private InventoryField utensil;

	private InventoryField output;

	private Recipe currentRecipe;

	private int burningFuelTicks;

	private ItemValue burningItemValue;

	/// <summary>
	/// Game client tick at the last update; 0 means ticking has not started yet.
	/// </summary>
	private ulong lastTickTime;

	public bool isCooking;

	/// <summary>
	/// Derived from the fuel slots by updateStoredFuel and not serialized.
	/// </summary>
	private int storedFuelTicks;

	private ItemValue lastBurnedItemValue;

	private float cookTimeLeft;

	private bool wasCooking;

	private bool isServer;

	public bool isOpeningUI;

	public bool isClosingUI;
}
