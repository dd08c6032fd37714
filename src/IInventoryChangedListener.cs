/// <summary>
/// Tells a listener that an inventory changed, passing that inventory.
/// </summary>
public interface IInventoryChangedListener
{
    void OnInventoryChanged(Inventory _inventory);
}
