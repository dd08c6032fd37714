/// <summary>
/// The tile entity of a forge block.
/// </summary>
public class TileEntityForge : TileEntity
{
	public TileEntityForge(Chunk _chunk) : base(_chunk)
	{
	}

	public override TileEntityType GetTileEntityType()
	{
		return TileEntityType.Forge;
	}
}
