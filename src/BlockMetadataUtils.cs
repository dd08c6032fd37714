// A block class that blocks.xml names and TypeTableFactory lists (AI code takes it for a door); it keeps Block's behaviour.
public class BlockMetadataUtils : Block
{
	// A door is open while bit 0 of its metadata is set.
	public static bool IsOpen(byte _meta)
	{
		return (_meta & 1) != 0;
	}

	// Whether the door at the place stands open.
	public bool IsDoorOpen(GameWorld _world, int _x, int _y, int _z)
	{
		return BlockMetadataUtils.IsOpen(_world.GetBlock(_x, _y, _z).meta);
	}
}
