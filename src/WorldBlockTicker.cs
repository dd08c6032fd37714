// Schedules a block's update with the world's BlockTicker, which runs it (OnBlockPlaced again, if the block still has the scheduled id) when it is due.
public class WorldBlockTicker
{
	private GameWorld world;

	public WorldBlockTicker(GameWorld _world)
	{
		this.world = _world;
	}

	public void AddScheduledBlockUpdate(int _clrIdx, Vector3i _pos, int _blockId, int _ticks)
	{
		((World)this.world).blockTicker.ScheduleTick(_clrIdx, _pos, _blockId, _ticks);
	}
}
