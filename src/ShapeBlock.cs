// A plant that lives while it has light and fertile ground and grows on random ticks while CanGrow allows.
public class ShapeBlock : LightDependentBlock
{
	// Above 0, plants may grow on this block as on fertile ground.
	protected int fertileLevel;

	public ShapeBlock()
	{
	}

	public virtual bool CanGrow(BlockValue _blockValue)
	{
		return false;
	}

	public virtual void Grow(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue)
	{
	}

	public override bool IsValidGround(BlockValue _blockValue, int _dirtBlockId)
	{
		ShapeBlock shapeBlock = Block.BlocksById[_dirtBlockId] as ShapeBlock;
		return (shapeBlock != null && shapeBlock.fertileLevel > 0) || base.IsValidGround(_blockValue, _dirtBlockId);
	}

	// The block ticker's random tick: grows one stage when the plant may grow and its light and ground hold.
	public override void OnBlockBeforePlace(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue)
	{
		if (this.CanGrow(_blockValue) && this.IsPickable(_world, _clrIdx, _blockPos, _blockValue))
		{
			this.Grow(_world, _clrIdx, _blockPos, _blockValue);
		}
	}
}
