// Runs a block's scheduled update: a block that still has the scheduled id gets OnBlockPlaced again. Nothing ticks the world, so updates run when they are scheduled.
public class WorldBlockTicker
{
	private GameWorld world;

	public WorldBlockTicker(GameWorld _world)
	{
		this.world = _world;
	}

	public void AddScheduledBlockUpdate(int _clrIdx, Vector3i _pos, int _blockId, int _ticks)
	{
		BlockValue blockValue = this.world.GetBlock(_clrIdx, _pos);
		if (_blockId > 0 && blockValue.type == _blockId)
		{
			Block.BlocksById[_blockId].OnBlockPlaced(this.world, _clrIdx, _pos, blockValue);
		}
	}
}
