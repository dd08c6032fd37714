using System.IO;

/// <summary>
/// A container of loot: the items in a grid of its loot list's size, and whether a player has
/// opened it (bTouched) or had before the last opening (bWasTouched).
/// </summary>
public class TileEntityLootContainer : TileEntity
{
	// Seconds a player searches an untouched container before it opens.
	private const float OpenTime = 1f;

	public ushort lootListIndex;

	public bool bTouched;

	public bool bWasTouched;

	public InventoryField[] items = new InventoryField[0];

	// While the window changes slots here, the server's copy of them is not taken over.
	private bool ignoreServerUpdates;

	public TileEntityLootContainer(Chunk _chunk) : base(_chunk)
	{
	}

	public override TileEntityType GetTileEntityType()
	{
		return TileEntityType.Loot;
	}

	public virtual Vector2i GetContainerSize()
	{
		return LootContainer.lootList[this.lootListIndex].size;
	}

	public InventoryField[] GetItems()
	{
		return this.items;
	}

	public float GetOpenTime()
	{
		return TileEntityLootContainer.OpenTime;
	}

	public bool IsEmpty()
	{
		for (int i = 0; i < this.items.Length; i++)
		{
			if (!this.items[i].IsEmpty())
			{
				return false;
			}
		}
		return true;
	}

	public void UpdateSlot(int _idx, InventoryField _item)
	{
		this.items[_idx] = _item;
		this.setModified();
	}

	public void IgnoreServerUpdates(bool enable)
	{
		this.ignoreServerUpdates = enable;
	}

	public void SetModified()
	{
		this.setModified();
	}

	public override void read(BinaryReader _br)
	{
		base.read(_br);
		this.lootListIndex = _br.ReadUInt16();
		InventoryField[] read = new InventoryField[_br.ReadInt32()];
		for (int i = 0; i < read.Length; i++)
		{
			read[i].Read(_br);
		}
		if (!this.ignoreServerUpdates)
		{
			this.items = read;
		}
		this.bTouched = _br.ReadBoolean();
		this.bWasTouched = this.bTouched;
	}

	public override void write(BinaryWriter _bw)
	{
		base.write(_bw);
		_bw.Write(this.lootListIndex);
		_bw.Write(this.items.Length);
		for (int i = 0; i < this.items.Length; i++)
		{
			this.items[i].Write(_bw);
		}
		_bw.Write(this.bTouched);
	}
}
