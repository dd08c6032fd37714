using System.Collections.Generic;

/// <summary>
/// Works out the stability of a chunk's blocks anew: the structural blocks standing on the ground, and those on
/// them, are the base support (15); each other block has one less than its best supported neighbour.
/// </summary>
public class StabilityCalculator
{
	// The world whose chunks are worked on; a chunk is worked on within itself.
	public StabilityCalculator(World _world)
	{
	}

	public void AddChunkToRecalc(Chunk _chunk)
	{
		Queue<Vector3i> open = new Queue<Vector3i>();
		for (int x = 0; x < 16; x++)
		{
			for (int z = 0; z < 16; z++)
			{
				for (int y = 0; y < 256 && StabilityCalculator.isStructural(_chunk.GetBlock(x, y, z)); y++)
				{
					_chunk.SetStability(x, y, z, 15);
					open.Enqueue(new Vector3i(x, y, z));
				}
			}
		}
		while (open.Count > 0)
		{
			Vector3i pos = open.Dequeue();
			int stability = _chunk.GetStability(pos.x, pos.y, pos.z);
			for (int i = 0; i < Vector3i.AllDirections.Length; i++)
			{
				Vector3i n = pos + Vector3i.AllDirections[i];
				if (n.x < 0 || n.x > 15 || n.z < 0 || n.z > 15 || n.y < 0 || n.y > 255 || !StabilityCalculator.isStructural(_chunk.GetBlock(n.x, n.y, n.z)))
				{
					continue;
				}
				if (stability - 1 > _chunk.GetStability(n.x, n.y, n.z))
				{
					_chunk.SetStability(n.x, n.y, n.z, (byte)(stability - 1));
					open.Enqueue(n);
				}
			}
		}
	}

	private static bool isStructural(BlockValue _block)
	{
		return _block.type != 0 && !Block.BlocksById[_block.type].Material.IsNonStructural;
	}
}
