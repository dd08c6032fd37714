// What a block tool is told of the item it acts for, and the state of the held item's attack and use actions.
public class ItemInventoryData
{
	public ItemActionData attackActionData;

	public ItemActionData useActionData;

	// What the holder aims at.
	public WorldRayHitInfoExt hitInfo = new WorldRayHitInfoExt();
}
