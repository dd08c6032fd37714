// Stand-in for LibNoise: ridged multifractal noise, sharp ridges where gradient noise crosses zero, each octave weighted by the one before.
namespace LibNoise
{
	public class FastRidgedMultifractal : FastNoiseBasis, IModule
	{
		public FastRidgedMultifractal(int _seed) : base(_seed)
		{
		}

		public double GetValue(double _x, double _y, double _z)
		{
			double value = 0.0;
			double weight = 1.0;
			double spectralWeight = 1.0;
			_x *= this.Frequency;
			_y *= this.Frequency;
			_z *= this.Frequency;
			for (int i = 0; i < this.OctaveCount; i++)
			{
				double signal = 1.0 - System.Math.Abs(FastNoiseBasis.GradientCoherentNoise(_x, _y, _z, this.Seed + i));
				signal *= signal * weight;
				weight = System.Math.Min(System.Math.Max(signal * 2.0, 0.0), 1.0);
				value += signal * spectralWeight;
				spectralWeight /= this.Lacunarity;
				_x *= this.Lacunarity;
				_y *= this.Lacunarity;
				_z *= this.Lacunarity;
			}
			return value * 1.25 - 1.0;
		}
	}
}
