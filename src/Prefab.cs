/// <summary>
/// A structure the generator places, as prefabs.xml gives it: a hollow box of its block (floor, walls and roof) of its
/// size, of its type (a BiomeCell.LotType name or a biome decoration), with the biomes and townships it may stand in
/// (an empty list allows all).
/// </summary>
public class Prefab
{
	public string PrefabName;

	public string prefabType;

	public Vector3i size;

	public BlockValue block;

	public string[] allowedBiomes;

	public string[] disallowedBiomes;

	public string[] allowedTownships;

	public string[] GetAllowedBiomes()
	{
		return this.allowedBiomes;
	}

	public string[] GetDisallowedBiomes()
	{
		return this.disallowedBiomes;
	}

	public string[] GetAllowedTownships()
	{
		return this.allowedTownships;
	}

	/// <summary>
	/// Writes the part of the box at world position _pos (its low corner) that lies in _chunk; _bRotated turns it a
	/// quarter, swapping its x and z size.
	/// </summary>
	public void CopyIntoChunk(Chunk _chunk, Vector3i _pos, bool _bRotated)
	{
		int sx = _bRotated ? this.size.z : this.size.x;
		int sz = _bRotated ? this.size.x : this.size.z;
		Vector3i origin = _chunk.GetWorldPos();
		for (int x = 0; x < sx; x++)
		{
			int cx = _pos.x + x - origin.x;
			if (cx < 0 || cx > 15)
			{
				continue;
			}
			for (int z = 0; z < sz; z++)
			{
				int cz = _pos.z + z - origin.z;
				if (cz < 0 || cz > 15)
				{
					continue;
				}
				bool wall = x == 0 || z == 0 || x == sx - 1 || z == sz - 1;
				for (int y = 0; y < this.size.y && _pos.y + y < 256; y++)
				{
					bool shell = wall || y == 0 || y == this.size.y - 1;
					_chunk.SetBlockRaw(cx, _pos.y + y, cz, shell ? this.block : BlockValue.Air);
				}
			}
		}
	}
}
