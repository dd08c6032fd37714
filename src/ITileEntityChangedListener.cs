/// <summary>
/// Tells a listener that a tile entity changed, along with a data object.
/// </summary>
public interface ITileEntityChangedListener
{
    void OnTileEntityChanged(TileEntity _te, object _dataObject);
}
