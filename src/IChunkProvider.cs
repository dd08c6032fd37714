using UnityEngine;

public interface IChunkProvider
{
	bool Init(World _world);

	void GetChunk(int _x, int _z);

	bool GetWorldExtent(out Vector3 _minSize, out Vector3 _maxSize);

	void SaveAll();

	// Takes the chunk out of the world; it is saved if it changed.
	void UnloadChunk(Chunk _chunk);

	StaticEntitySpawnerDecorator GetDynamicEntitySpawnerDecorator();

	// The prefabs placed by hand; null where there are none.
	PrefabDecorator GetDynamicPrefabDecorator();

	// The level's start points.
	System.Collections.Generic.List<SpawnPoint> GetSpawnPointList();

	// Whether chunks get their decorations (the entity spawners) as they come.
	bool IsDecorationsEnabled();

	void SetDecorationsEnabled(bool _bEnabled);

	// A generated world's biomes and terrain; null for one that is only read from disc.
	IBiomeProvider GetBiomeProvider();

	TerrainGenerator GetTerrainGenerator();

	void GetOverviewMap(Vector2i _startPos, Vector2i _size, System.Action _onDone);
}
