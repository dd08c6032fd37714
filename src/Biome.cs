using System.Collections.Generic;

/// <summary>
/// One kind of land, as biomes.xml gives it: its ground layers from the top down, the terrain generator (TGM) of its
/// heights, the blocks and prefabs it scatters, and the chance that a cell of it holds a city on paths of its path block.
/// </summary>
public class Biome
{
	/// <summary>
	/// m_Depth blocks of m_Block; the last layer reaches down to the bottom of the world.
	/// </summary>
	public class Layer
	{
		public int m_Depth;

		public BlockValue m_Block;
	}

	public byte m_Id;

	public string Name;

	public string m_SpectrumName;

	public List<Biome.Layer> terrainLayers = new List<Biome.Layer>();

	public TGMAbstract m_Terrain;

	public List<BiomeBlockDecoration> m_DecoBlocks = new List<BiomeBlockDecoration>();

	public List<BiomePrefabDecoration> m_DecoPrefabs = new List<BiomePrefabDecoration>();

	public float m_HubProb;

	public BlockValue m_HubPathBlock;

	/// <summary>
	/// The ground block _depth blocks under the top (0 is the top block).
	/// </summary>
	public BlockValue GetLayerBlock(int _depth)
	{
		for (int i = 0; i < this.terrainLayers.Count - 1; i++)
		{
			if (_depth < this.terrainLayers[i].m_Depth)
			{
				return this.terrainLayers[i].m_Block;
			}
			_depth -= this.terrainLayers[i].m_Depth;
		}
		return this.terrainLayers[this.terrainLayers.Count - 1].m_Block;
	}

	public override string ToString()
	{
		return this.Name;
	}
}
