// A block class that blocks.xml names and TypeTableFactory lists; it keeps Block's behaviour.
public class StandardBlock : Block
{
}
