// A block class that blocks.xml names and TypeTableFactory lists (AI code takes it for a door); it keeps Block's behaviour.
public class BlockMetadataUtils : Block
{
}
