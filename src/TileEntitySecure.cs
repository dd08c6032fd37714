/// <summary>
/// A tile entity locked to its owner and the users it lets in; the lock itself is the subclass's
/// ISecureTileEntity.
/// </summary>
public abstract class TileEntitySecure : TileEntity
{
	public TileEntitySecure(Chunk _chunk) : base(_chunk)
	{
	}

	public bool IsUserAllowed(string _steamID)
	{
		return ((ISecureTileEntity)this).IsUserAllowed(_steamID);
	}
}
