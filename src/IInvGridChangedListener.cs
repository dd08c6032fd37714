/// <summary>
/// Tells a listener when an item is added to or removed from a grid slot index.
/// </summary>
public interface IInvGridChangedListener
{
    void OnInvGridItemRemoved(NGuiInvGrid _invGrid, int _idx, InventoryField _itemStack);

    void OnInvGridItemAdded(NGuiInvGrid _invGrid, int _idx, InventoryField _itemStack);
}
