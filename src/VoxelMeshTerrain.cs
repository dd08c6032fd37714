// Texture ids of smooth terrain.
public class VoxelMeshTerrain
{
	// One id for a terrain corner: the top texture in the low 16 bits, the side texture above them.
	public static int EncodeTexIds(int _topTexId, int _sideTexId)
	{
		return (_topTexId & 65535) | (_sideTexId << 16);
	}
}
