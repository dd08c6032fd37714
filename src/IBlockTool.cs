/// <summary>
/// A block tool's handlers for keys, scroll wheel, attack and use, each given the item data.
/// </summary>
public interface IBlockTool
{
	void CheckKeys(ItemInventoryData _data, WorldRayHitInfo _hitInfo);

	bool ConsumeScrollWheel(ItemInventoryData _data, float _scrollWheelInput);

	bool ExecuteAttackAction(ItemInventoryData _data, bool _bReleased);

	void ExecuteUseAction(ItemInventoryData _data, bool _bReleased);

	string GetDebugOutput();
}
