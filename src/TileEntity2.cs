/// <summary>
/// The secure tile entity of a door.
/// </summary>
public abstract class TileEntity2 : TileEntitySecure
{
	public TileEntity2(Chunk _chunk) : base(_chunk)
	{
	}

	public override TileEntityType GetTileEntityType()
	{
		return TileEntityType.SecureDoor;
	}
}
