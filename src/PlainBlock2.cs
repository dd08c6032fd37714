/// <summary>
/// A block type that adds nothing to the base Block.
/// </summary>
public class PlainBlock2 : Block
{
    public PlainBlock2()
    {
    }
}
