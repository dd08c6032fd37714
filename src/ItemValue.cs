/// <summary>
/// One item as a packed value: type in bits 0-12 (blocks below Block.BlockBufferSize, items above),
/// blockinst in bits 13-15, usetimes in bits 16-23, meta in bits 24-31. Type 0 with nothing else set
/// is None.
/// </summary>
public struct ItemValue
{
	public static ItemValue None = new ItemValue(0u);

	public uint rawData;

	public ItemValue(uint _rawData)
	{
		this.rawData = _rawData;
	}

	public int type
	{
		get { return (int)(this.rawData & 0x1FFFu); }
		set { this.rawData = (this.rawData & ~0x1FFFu) | ((uint)value & 0x1FFFu); }
	}

	public int blockinst
	{
		get { return (int)((this.rawData >> 13) & 7u); }
		set { this.rawData = (this.rawData & ~(7u << 13)) | (((uint)value & 7u) << 13); }
	}

	public int usetimes
	{
		get { return (int)((this.rawData >> 16) & 0xFFu); }
		set { this.rawData = (this.rawData & ~(0xFFu << 16)) | (((uint)value & 0xFFu) << 16); }
	}

	public byte meta
	{
		get { return (byte)(this.rawData >> 24); }
		set { this.rawData = (this.rawData & 0x00FFFFFFu) | ((uint)value << 24); }
	}

	public BlockValue ToBlockValue()
	{
		return new BlockValue((uint)this.type);
	}
}
