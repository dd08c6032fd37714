/*
 * Read access to one chunk: its position, blocks, column heights, stability, density, light and
 * block entities. Calls per column take an offset into the column plus a y.
 */
using UnityEngine;

public interface IChunk
{
	int X { get; }

	int Y { get; }

	int Z { get; }

	Vector3i GetWorldPos();

	BlockValue GetBlock(int _x, int _y, int _z);

	BlockValue GetBlock(int _offs, int _y);

	int GetHeight(int _offs);

	bool HasSameSolidState(int _y);

	bool GetSameSolidState(int _y);

	byte GetStability(int _x, int _y, int _z);

	sbyte GetDensity(int _offs, int _y);

	bool HasSameDensityValue(int _y);

	sbyte GetSameDensityValue(int _y);

	byte GetLight(int _x, int _y, int _z, Chunk.LIGHT_TYPE _type);

	float GetLightBrightness(int _x, int _y, int _z, ChunkManager _chunkManager);

	EntityBlockCreationData GetBlockEntity(Vector3i _blockPos);

	EntityBlockCreationData GetBlockEntity(Transform _transform);
}
