// Stand-in for LibNoise: Perlin noise, the fractal sum of gradient noise.
namespace LibNoise
{
	public class FastNoise : FastNoiseBasis, IModule
	{
		public FastNoise() : base(0)
		{
		}

		public FastNoise(int _seed) : base(_seed)
		{
		}

		public double GetValue(double _x, double _y, double _z)
		{
			return this.fBm(_x, _y, _z, this.Seed, this.OctaveCount);
		}
	}
}
