/// <summary>
/// A liquid whose level grows by 3 per spread instead of 1.
/// </summary>
public class LavaLiquidBlock : LiquidBlock
{
    public LavaLiquidBlock()
    {
    }

    public override byte GetFlowStep()
    {
        return 3;
    }
}
