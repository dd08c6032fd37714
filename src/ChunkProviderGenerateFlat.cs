/*
 * Builds flat test chunks in memory and never reads a file. Each 16x16 column is solid below a
 * height taken from BlockUvHelper.DefaultBrightness and sunlit air above it, up to 256. Each chunk
 * goes straight into the world's chunk cache. Init must run before GetChunk, because GetChunk uses
 * world.
 */
using UnityEngine;

public class ChunkProviderGenerateFlat : ChunkProviderDisc
{
	private int dim;

	public ChunkProviderGenerateFlat(int _dim, string _levelName, string _gameName)
		: base(new WorldFileHeader(), _levelName, _gameName)
	{
		dim = _dim;
	}

	public override bool IsConnected()
	{
		return true;
	}

	public override bool Init(World _worldData)
	{
		base.Init(_worldData);
		world = _worldData;
		return true;
	}

	public override void GetChunk(int _x, int _z)
	{
		Chunk chunk = ChunkMemoryPools.PoolChunks.AllocSync(_bReset: true);
		chunk.X = _x;
		chunk.Z = _z;
		// This value is the column height: with 4, rows 0 to 3 are solid and rows 4 to 255 are
		// air.
		int num = (int)BlockUvHelper.DefaultBrightness;
		for (int i = 0; i < 16; i++)
		{
			for (int j = 0; j < 16; j++)
			{
				for (int k = 0; k < num; k++)
				{
					chunk.SetBlockRaw(i, k, j, new BlockValue(1u));
					chunk.SetDensity(ChunkDensityLayer.CalcOffset(i, j), k, MarchingCubes.DensityTerrain);
					chunk.SetStability(i, k, j, 15);
				}
				for (int l = num; l < 256; l++)
				{
					chunk.SetLight(i, l, j, 15, Chunk.LIGHT_TYPE.SUN);
					chunk.SetDensity(ChunkDensityLayer.CalcOffset(i, j), l, MarchingCubes.DensityAir);
				}
			}
		}
		chunk.ResetBiomeIntensity(AtmosphereBlend.Default);
		// Light is already set by the loop and there is nothing to decorate, so only a mesh
		// rebuild is requested.
		chunk.NeedsRegeneration = true;
		chunk.NeedsLightCalculation = false;
		chunk.NeedsDecoration = false;
		world.ChunkCache.AddChunkSync(chunk);
	}

	public override bool GetWorldExtent(out Vector3 _minSize, out Vector3 _maxSize)
	{
		_minSize = Vector3.zero;
		_maxSize = Vector3.zero;
		// False reports that this world has no bounded extent.
		return false;
	}
}
