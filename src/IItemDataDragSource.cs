/// <summary>
/// A drag source that reports a price for the dragged inventory field.
/// </summary>
public interface IItemDataDragSource
{
    int DragSourceGetPrice(InventoryField _data);
}
