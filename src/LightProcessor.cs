using System.Collections.Generic;

/// <summary>
/// Works out a chunk's light: the sun's from the sky down and into the shade, the blocks' from each block that
/// shines; light goes down by one a block, and by a block's opacity (Block.BlockHardnessById) through it.
/// </summary>
public class LightProcessor
{
	private Queue<Vector3i> open = new Queue<Vector3i>();

	// The world whose chunks are worked on; a chunk is worked on within itself.
	public LightProcessor(World _world)
	{
	}

	/// <summary>
	/// Without _bSpread each column is lit from the sky down, its blocks taking the light off; with it the sun light
	/// spreads sideways into the shade.
	/// </summary>
	public void GenerateSunlight(Chunk _chunk, bool _bSpread)
	{
		for (int x = 0; x < 16; x++)
		{
			for (int z = 0; z < 16; z++)
			{
				int level = 15;
				for (int y = 255; y >= 0; y--)
				{
					if (_bSpread)
					{
						if (_chunk.GetLight(x, y, z, Chunk.LIGHT_TYPE.SUN) > 1)
						{
							this.open.Enqueue(new Vector3i(x, y, z));
						}
						continue;
					}
					level = GameUtils.MaxInt(level - LightProcessor.opacity(_chunk.GetBlock(x, y, z)), 0);
					_chunk.SetLight(x, y, z, (byte)level, Chunk.LIGHT_TYPE.SUN);
				}
			}
		}
		this.spread(_chunk, Chunk.LIGHT_TYPE.SUN);
	}

	/// <summary>
	/// Each block that shines lights itself and the blocks round it.
	/// </summary>
	public void LightChunk(Chunk _chunk)
	{
		for (int x = 0; x < 16; x++)
		{
			for (int z = 0; z < 16; z++)
			{
				for (int y = 0; y < 256; y++)
				{
					BlockValue block = _chunk.GetBlock(x, y, z);
					byte emit = (block.type != 0) ? Block.BlocksById[block.type].GetBlockLight(block) : (byte)0;
					if (emit > _chunk.GetLight(x, y, z, Chunk.LIGHT_TYPE.BLOCK))
					{
						_chunk.SetLight(x, y, z, emit, Chunk.LIGHT_TYPE.BLOCK);
						this.open.Enqueue(new Vector3i(x, y, z));
					}
				}
			}
		}
		this.spread(_chunk, Chunk.LIGHT_TYPE.BLOCK);
	}

	// Floods the light of the queued blocks into their neighbours in the chunk.
	private void spread(Chunk _chunk, Chunk.LIGHT_TYPE _type)
	{
		while (this.open.Count > 0)
		{
			Vector3i pos = this.open.Dequeue();
			int level = _chunk.GetLight(pos.x, pos.y, pos.z, _type);
			for (int i = 0; i < Vector3i.AllDirections.Length; i++)
			{
				Vector3i n = pos + Vector3i.AllDirections[i];
				if (n.x < 0 || n.x > 15 || n.z < 0 || n.z > 15 || n.y < 0 || n.y > 255)
				{
					continue;
				}
				int nLevel = level - 1 - LightProcessor.opacity(_chunk.GetBlock(n.x, n.y, n.z));
				if (nLevel > _chunk.GetLight(n.x, n.y, n.z, _type))
				{
					_chunk.SetLight(n.x, n.y, n.z, (byte)nLevel, _type);
					this.open.Enqueue(n);
				}
			}
		}
	}

	private static int opacity(BlockValue _block)
	{
		return (_block.type != 0) ? GameUtils.MinInt(Block.BlockHardnessById[_block.type], 15) : 0;
	}
}
