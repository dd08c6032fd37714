// Stand-in for LibNoise's Perlin module under the name the game's scripts use: fractal gradient noise from a seed.
public class PerlinNoise : LibNoise.FastNoise
{
	public PerlinNoise(int _seed) : base(_seed)
	{
	}
}
