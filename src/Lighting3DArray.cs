// The light of the 3 x 3 x 3 blocks around one block, read through a neighbour block cache; full light while switched off.
public class Lighting3DArray
{
	private INeighborBlockCache nBlocks;

	private Vector3i pos;

	private bool bEnabled;

	public void SetEnabled(bool _bEnabled)
	{
		this.bEnabled = _bEnabled;
	}

	public void SetBlockCacheAndPosition(INeighborBlockCache _nBlocks, Vector3i _pos)
	{
		this.nBlocks = _nBlocks;
		this.pos = _pos;
	}

	public Lighting this[int _x, int _y, int _z]
	{
		get
		{
			if (!this.bEnabled)
			{
				return Lighting.one;
			}
			IChunk chunk = this.nBlocks.GetChunk(_x, _z);
			int x = this.pos.x + _x;
			int y = this.pos.y + _y;
			int z = this.pos.z + _z;
			return new Lighting(chunk.GetLight(x, y, z, Chunk.LIGHT_TYPE.SUN), chunk.GetLight(x, y, z, Chunk.LIGHT_TYPE.BLOCK), chunk.GetStability(x, y, z));
		}
	}
}
