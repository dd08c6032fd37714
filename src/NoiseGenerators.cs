/// <summary>
/// The static constructor fills nine weights, leaving index 0 at 0, then multiplies each by 1.5, so
/// 0.2 becomes 0.3 and 0.1 becomes 0.15; it also builds three PerlinNoise instances with the
/// arguments 1, 2 and 3.
/// </summary>
public class NoiseGenerators
{
	private static readonly float[] weights;
	private static readonly PerlinNoise noise1;
	private static readonly PerlinNoise noise2;
	private static readonly PerlinNoise noise3;
	static NoiseGenerators()
	{
		float[] array = new float[9];
		array[1] = 0.2f;
		array[2] = 0.15f;
		array[3] = 0.1f;
		array[4] = 0.1f;
		array[5] = 0.1f;
		array[6] = 0.1f;
		array[7] = 0.1f;
		array[8] = 0.1f;
		NoiseGenerators.weights = array;
		NoiseGenerators.noise1 = new PerlinNoise(1);
		NoiseGenerators.noise2 = new PerlinNoise(2);
		NoiseGenerators.noise3 = new PerlinNoise(3);
		for (int i = 0; i < NoiseGenerators.weights.Length; i++)
		{
			NoiseGenerators.weights[i] *= 1.5f;
		}
	}
}
