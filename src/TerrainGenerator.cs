/// <summary>
/// A generated column's height, the density of its blocks and its top block, from its biome's terrain generator (TGM)
/// and ground layers: the height is the TGM's base height plus its value there, its fraction filling the top block.
/// </summary>
public class TerrainGenerator
{
	private float getHeight(int _x, int _z, Biome _bd, float _intensity)
	{
		return _bd.m_Terrain.GetBaseHeight() + _bd.m_Terrain.GetValue(_x, _z, _intensity);
	}

	public int GetTerrainHeightAt(int _x, int _z, Biome _bd, float _intensity)
	{
		int height = TeraMath.fastFloor(this.getHeight(_x, _z, _bd, _intensity));
		return (height < 1) ? 1 : ((height > 250) ? 250 : height);
	}

	/// <summary>
	/// Terrain (-128) below the surface, air (127) above; the top block as full as the height's fraction.
	/// </summary>
	public sbyte GetDensityAt(int _x, int _y, int _z, Biome _bd, float _intensity)
	{
		float density = (_y - this.getHeight(_x, _z, _bd, _intensity)) * 128f;
		return (sbyte)((density < -128f) ? -128f : ((density > 127f) ? 127f : density));
	}

	public BlockValue GetTopmostTerrain(int _x, int _y, int _z, Biome _bd, float _intensity, int _subBiomeIdx)
	{
		return _bd.GetLayerBlock(0);
	}
}
