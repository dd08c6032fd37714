/// <summary>
/// A light-dependent block that calls SetForceEnabled(false) where its base passes true, and turns
/// to air instead of taking damage when its light or ground check fails.
/// </summary>
public class DarkBlock : LightDependentBlock
{
    public DarkBlock()
    {
        SetForceEnabled(false);
    }

    public override void ValidateLight(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue)
    {
        if (!IsPickable(_world, _clrIdx, _blockPos, _blockValue))
        {
            _world.SetBlockRPC(_clrIdx, _blockPos, BlockValue.Air);
        }
    }

    public override BlockValue OnRandomTick(BlockValue _blockValue, System.Random _random)
    {
        // Next(15) yields 0 to 14, so a random tick never sets Meta to 15.
        _blockValue.Meta = (byte)_random.Next(15);
        return _blockValue;
    }
}
