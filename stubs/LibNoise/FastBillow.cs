// Stand-in for LibNoise: billow noise, the fractal sum of folded gradient noise (rounded lumps).
namespace LibNoise
{
	public class FastBillow : FastNoiseBasis, IModule
	{
		public FastBillow() : base(0)
		{
		}

		public double GetValue(double _x, double _y, double _z)
		{
			double value = 0.0;
			double amplitude = 1.0;
			_x *= this.Frequency;
			_y *= this.Frequency;
			_z *= this.Frequency;
			for (int i = 0; i < this.OctaveCount; i++)
			{
				value += (2.0 * System.Math.Abs(FastNoiseBasis.GradientCoherentNoise(_x, _y, _z, this.Seed + i)) - 1.0) * amplitude;
				amplitude *= this.Persistence;
				_x *= this.Lacunarity;
				_y *= this.Lacunarity;
				_z *= this.Lacunarity;
			}
			return value + 0.5;
		}
	}
}
