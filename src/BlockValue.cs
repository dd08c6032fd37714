// One block in 32 bits: type (bits 0-11), child flag (12), texture instance / meta2 (13-15), meta (16-19), rotation (20-23), damage (24-31).
public struct BlockValue
{
	public BlockValue(uint _rawData)
	{
		this.rawData = _rawData;
	}

	private uint get(int _shift, uint _mask)
	{
		return (this.rawData >> _shift) & _mask;
	}

	private void set(int _shift, uint _mask, uint _v)
	{
		this.rawData = (this.rawData & ~(_mask << _shift)) | ((_v & _mask) << _shift);
	}

	public int type
	{
		get { return (int)(this.rawData & BlockValue.TypeMask); }
		set { this.set(0, BlockValue.TypeMask, (uint)value); }
	}

	public int blockNumber
	{
		get { return this.type; }
		set { this.type = value; }
	}

	public int Type
	{
		get { return this.type; }
		set { this.type = value; }
	}

	public bool ischild
	{
		get { return this.get(12, 1u) != 0u; }
		set { this.set(12, 1u, value ? 1u : 0u); }
	}

	public int meta2
	{
		get { return (int)this.get(13, 7u); }
		set { this.set(13, 7u, (uint)value); }
	}

	public byte Meta2
	{
		get { return (byte)this.meta2; }
		set { this.meta2 = value; }
	}

	public byte texture
	{
		get { return (byte)this.meta2; }
		set { this.meta2 = value; }
	}

	public byte meta
	{
		get { return (byte)this.get(16, 15u); }
		set { this.set(16, 15u, value); }
	}

	public byte Meta
	{
		get { return this.meta; }
		set { this.meta = value; }
	}

	public byte Rotation
	{
		get { return (byte)this.get(20, 15u); }
		set { this.set(20, 15u, value); }
	}

	public byte rotation
	{
		get { return this.Rotation; }
		set { this.Rotation = value; }
	}

	public byte damage
	{
		get { return (byte)this.get(24, 255u); }
		set { this.set(24, 255u, value); }
	}

	public byte Damage
	{
		get { return this.damage; }
		set { this.damage = value; }
	}

	public ItemValue ToItemValue()
	{
		return new ItemValue((uint)this.type);
	}

	public bool Equals(BlockValue _other)
	{
		return this.rawData == _other.rawData;
	}

	public override bool Equals(object _obj)
	{
		return _obj is BlockValue && this.rawData == ((BlockValue)_obj).rawData;
	}

	public override int GetHashCode()
	{
		return (int)this.rawData;
	}

	public override string ToString()
	{
		return "id=" + this.type + " r=" + this.Rotation + " d=" + this.damage + " m=" + this.meta + " m2=" + this.meta2;
	}

	public const uint TypeMask = 4095u;

	public static readonly BlockValue Air = new BlockValue(0u);

	public uint rawData;

	// A decal drawn on one face of the block, with its texture; the 32 bits above are all taken, so a decal is
	// carried beside them: the chunk keeps it apart, packages carry only the raw data.
	public bool decal;

	public byte decalTextureIdx;

	public BlockFace decalBlockFace;
}
