// What a block tool is told of the item it acts for; the tools' interface (IBlockTool) is all that uses it.
public class ItemInventoryData
{
}
