using System;
using System.IO;

/// <summary>
/// The tile entity of a forge block: 3 fuel slots, 3 input slots of metal, a mold and an output.
/// Burning fuel (counted in ticks, 20 to a second, as the campfire does) melts one input item a
/// second into the forge, whose metal is poured into the mold; a full mold gives the mold's target
/// item. Only the server advances it.
/// </summary>
public class TileEntityForge : TileEntity
{
	private InventoryField[] fuel = new InventoryField[3];

	private InventoryField[] input = new InventoryField[3];

	private InventoryField mold;

	private InventoryField output;

	private ItemValue burningItemValue;

	private int burningFuelTicks;

	private int storedFuelTicks;

	private ulong lastTickTime;

	// Ticks of heat not yet used for melting.
	private int smeltTicks;

	// Melted metal not yet poured, and metal poured into the mold so far, in weight units.
	private int metalInForge;

	private int metalForgedSoFar;

	public TileEntityForge(Chunk _chunk) : base(_chunk)
	{
		this.dataObject = 0;
	}

	public override TileEntityType GetTileEntityType()
	{
		return TileEntityType.Forge;
	}

	public override void UpdateTick(World world)
	{
		if (world.IsRemote())
		{
			return;
		}
		if (this.lastTickTime == 0UL)
		{
			this.lastTickTime = GameClient.Instance.TotalTicks;
			return;
		}
		this.updateStoredFuel();
		if (this.storedFuelTicks + this.burningFuelTicks <= 0)
		{
			this.lastTickTime = GameClient.Instance.TotalTicks;
			return;
		}
		this.dataObject = 0;
		int ticks = (int)Math.Min(GameClient.Instance.TotalTicks - this.lastTickTime, (ulong)(this.storedFuelTicks + this.burningFuelTicks));
		this.lastTickTime = GameClient.Instance.TotalTicks;
		bool changed = this.updateFuel(ticks);
		changed |= this.updateSmelting(ticks);
		if (changed)
		{
			this.setModified();
		}
	}

	/// <summary>
	/// Burns the ticks off the burning item, lighting the next fuel item (from the last slot) as
	/// each burns out; bit 1 of the data object tells that one was lit.
	/// </summary>
	private bool updateFuel(int _ticks)
	{
		bool changed = false;
		this.burningFuelTicks -= _ticks;
		while (this.burningFuelTicks < 0)
		{
			int last = this.fuel.Length - 1;
			while (last >= 0 && this.fuel[last].IsEmpty())
			{
				last--;
			}
			if (last < 0)
			{
				this.burningFuelTicks = 0;
				this.burningItemValue = ItemValue.None;
				break;
			}
			this.burningItemValue = this.fuel[last].itemValue;
			this.burningFuelTicks += ItemBase.GetFuelValue(this.fuel[last].itemValue) * 20;
			this.fuel[last].count--;
			if (this.fuel[last].count == 0)
			{
				this.fuel[last].Clear();
			}
			this.dataObject = (int)this.dataObject | 1;
			changed = true;
		}
		this.updateStoredFuel();
		return changed;
	}

	/// <summary>
	/// Each second of heat melts one input item while the forge and mold hold less metal than the
	/// mold takes, and pours the melted metal into the mold.
	/// </summary>
	private bool updateSmelting(int _ticks)
	{
		int outputWeight = this.GetOutputWeight();
		if (outputWeight == 0)
		{
			this.smeltTicks = 0;
			return false;
		}
		bool changed = false;
		this.smeltTicks += _ticks;
		for (; this.smeltTicks >= 20; this.smeltTicks -= 20)
		{
			int last = this.input.Length - 1;
			while (last >= 0 && this.input[last].IsEmpty())
			{
				last--;
			}
			if (last >= 0 && this.metalInForge + this.metalForgedSoFar < outputWeight)
			{
				this.metalInForge += ItemBase.GetWeight(this.input[last].itemValue);
				this.input[last].count--;
				if (this.input[last].count == 0)
				{
					this.input[last].Clear();
				}
				changed = true;
			}
			int pour = Math.Min(this.metalInForge, outputWeight - this.metalForgedSoFar);
			this.metalInForge -= pour;
			this.metalForgedSoFar += pour;
			ItemValue target = ItemBase.list[this.mold.itemValue.type].MoldTarget;
			if (this.metalForgedSoFar >= outputWeight && (this.output.IsEmpty() || (this.output.itemValue.Equals(target) && this.output.count < ItemBase.list[target.type].StackNumber)))
			{
				this.output = new InventoryField(target, this.output.IsEmpty() ? 1 : this.output.count + 1);
				this.metalForgedSoFar = 0;
				changed = true;
			}
			changed |= pour > 0;
		}
		return changed;
	}

	private void updateStoredFuel()
	{
		this.storedFuelTicks = 0;
		for (int i = 0; i < this.fuel.Length; i++)
		{
			if (!this.fuel[i].IsEmpty())
			{
				this.storedFuelTicks += ItemBase.GetFuelValue(this.fuel[i].itemValue) * this.fuel[i].count * 20;
			}
		}
	}

	/// <summary>
	/// Seconds the burning item still burns at that world time (0: as last counted).
	/// </summary>
	public int GetFuelLeft(ulong _worldTimeInTicks)
	{
		if (_worldTimeInTicks == 0UL || this.lastTickTime == 0UL)
		{
			return this.burningFuelTicks / 20;
		}
		return (int)Math.Max(this.burningFuelTicks - (float)(_worldTimeInTicks - this.lastTickTime), 0f) / 20;
	}

	public int GetFuelInStorage()
	{
		return this.storedFuelTicks / 20;
	}

	public ItemValue GetBurningItemValue()
	{
		return this.burningItemValue;
	}

	public int GetCurrentMetalInForge(ulong _worldTimeInTicks)
	{
		return this.metalInForge;
	}

	public int GetMetalForgedSoFar(ulong _worldTimeInTicks)
	{
		return this.metalForgedSoFar;
	}

	public int GetInputWeight()
	{
		int weight = 0;
		for (int i = 0; i < this.input.Length; i++)
		{
			if (!this.input[i].IsEmpty())
			{
				weight += ItemBase.GetWeight(this.input[i].itemValue) * this.input[i].count;
			}
		}
		return weight;
	}

	// The weight of the item the mold makes, 0 without a mold.
	public int GetOutputWeight()
	{
		if (this.mold.IsEmpty())
		{
			return 0;
		}
		ItemValue target = ItemBase.list[this.mold.itemValue.type].MoldTarget;
		return target.Equals(ItemValue.None) ? 0 : ItemBase.GetWeight(target);
	}

	public InventoryField[] GetFuel()
	{
		return this.fuel;
	}

	public void SetFuel(InventoryField[] _fuel)
	{
		this.fuel = InventoryField.Clone(_fuel);
		this.dataObject = 0;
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

	public InventoryField GetMold()
	{
		return this.mold;
	}

	public void SetMold(InventoryField _mold)
	{
		this.mold = _mold;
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
		this.dataObject = 0;
		this.setModified();
	}

	public override void read(BinaryReader _br)
	{
		base.read(_br);
		this.fuel = TileEntityForge.readStacks(_br);
		this.input = TileEntityForge.readStacks(_br);
		this.mold.Read(_br);
		this.output.Read(_br);
		this.burningItemValue = new ItemValue(_br.ReadUInt32());
		this.burningFuelTicks = _br.ReadInt32();
		this.metalInForge = _br.ReadInt32();
		this.metalForgedSoFar = _br.ReadInt32();
		this.updateStoredFuel();
	}

	public override void write(BinaryWriter _bw)
	{
		base.write(_bw);
		TileEntityForge.writeStacks(_bw, this.fuel);
		TileEntityForge.writeStacks(_bw, this.input);
		this.mold.Write(_bw);
		this.output.Write(_bw);
		_bw.Write(this.burningItemValue.rawData);
		_bw.Write(this.burningFuelTicks);
		_bw.Write(this.metalInForge);
		_bw.Write(this.metalForgedSoFar);
	}

	private static InventoryField[] readStacks(BinaryReader _br)
	{
		InventoryField[] stacks = new InventoryField[_br.ReadByte()];
		for (int i = 0; i < stacks.Length; i++)
		{
			stacks[i].Read(_br);
		}
		return stacks;
	}

	private static void writeStacks(BinaryWriter _bw, InventoryField[] _stacks)
	{
		_bw.Write((byte)_stacks.Length);
		for (int i = 0; i < _stacks.Length; i++)
		{
			_stacks[i].Write(_bw);
		}
	}
}
