/// <summary>
/// Set up through Init with a seed, world name, biomes and two parameter strings, it answers biome,
/// intensity, humidity and temperature queries by position.
/// </summary>
public interface IBiomeProvider
{
	void Init(int _seed, string _worldName, WorldBiomes _biomes, string _params1, string _params2);

	int GetSubBiomeIdxAt(Biome bd, int _x, int _y, int _z, float _intensity);

	Biome GetBiomeAt(int _x, int _z, out float _intensity);

	AtmosphereBlend GetBiomeIntensityAt(int _x, int _z);

	float GetHumidityAt(int x, int z);

	float GetTemperatureAt(int x, int z);
}
