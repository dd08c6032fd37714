/// <summary>
/// Reads the block value at the given x, y, z position.
/// </summary>
public interface IBlockAccess
{
	BlockValue GetBlock(int x, int y, int z);
}
