/// <summary>
/// An item stack lying in the world.
/// </summary>
public class EntityItem : Entity2
{
	public InventoryField itemStack;
}
