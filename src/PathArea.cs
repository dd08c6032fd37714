using System.Collections.Generic;

/// <summary>
/// The blocks of a box of the world for one path search: each block is read from the world once and
/// kept until Clear; outside the box there is air.
/// </summary>
public class PathArea : IBlockAccess
{
	public PathArea(int _size)
	{
		this.blocks = new Dictionary<Vector3i, BlockValue>(_size * _size);
	}

	public void Init(World _world, int _minX, int _minY, int _minZ, int _maxX, int _maxY, int _maxZ)
	{
		this.world = _world;
		this.min = new Vector3i(_minX, _minY, _minZ);
		this.max = new Vector3i(_maxX, _maxY, _maxZ);
		this.blocks.Clear();
	}

	public BlockValue GetBlock(int _x, int _y, int _z)
	{
		if (this.world == null || _x < this.min.x || _y < this.min.y || _z < this.min.z || _x > this.max.x || _y > this.max.y || _z > this.max.z)
		{
			return BlockValue.Air;
		}
		Vector3i pos = new Vector3i(_x, _y, _z);
		BlockValue block;
		if (!this.blocks.TryGetValue(pos, out block))
		{
			block = this.world.GetBlock(_x, _y, _z);
			this.blocks[pos] = block;
		}
		return block;
	}

	public void Clear()
	{
		this.blocks.Clear();
		this.world = null;
	}

	private Dictionary<Vector3i, BlockValue> blocks;

	private World world;

	private Vector3i min;

	private Vector3i max;
}
