using UnityEngine;

public interface IChunkProvider
{
	bool Init(World _world);

	void GetChunk(int _x, int _z);

	bool GetWorldExtent(out Vector3 _minSize, out Vector3 _maxSize);

	void SaveAll();
}
