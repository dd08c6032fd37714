// Stand-in for LibNoise: the base of its fast modules, seeded gradient coherent noise and its fractal sum.
namespace LibNoise
{
	public abstract class FastNoiseBasis
	{
		public int Seed;

		public double Frequency = 1.0;

		public double Lacunarity = 2.0;

		public double Persistence = 0.5;

		public int OctaveCount = 6;

		protected FastNoiseBasis(int _seed)
		{
			this.Seed = _seed;
		}

		/// <summary>
		/// Gradient noise in about -1..1: a hashed gradient at each lattice corner, blended along a quintic curve, so it is 0 on the lattice and smooth between.
		/// </summary>
		protected static double GradientCoherentNoise(double _x, double _y, double _z, int _seed)
		{
			int x0 = (int)System.Math.Floor(_x);
			int y0 = (int)System.Math.Floor(_y);
			int z0 = (int)System.Math.Floor(_z);
			double fx = _x - x0;
			double fy = _y - y0;
			double fz = _z - z0;
			double sx = FastNoiseBasis.sCurve(fx);
			double sy = FastNoiseBasis.sCurve(fy);
			double sz = FastNoiseBasis.sCurve(fz);
			double a = FastNoiseBasis.lerp(sx, FastNoiseBasis.gradient(x0, y0, z0, _seed, fx, fy, fz), FastNoiseBasis.gradient(x0 + 1, y0, z0, _seed, fx - 1, fy, fz));
			double b = FastNoiseBasis.lerp(sx, FastNoiseBasis.gradient(x0, y0 + 1, z0, _seed, fx, fy - 1, fz), FastNoiseBasis.gradient(x0 + 1, y0 + 1, z0, _seed, fx - 1, fy - 1, fz));
			double c = FastNoiseBasis.lerp(sx, FastNoiseBasis.gradient(x0, y0, z0 + 1, _seed, fx, fy, fz - 1), FastNoiseBasis.gradient(x0 + 1, y0, z0 + 1, _seed, fx - 1, fy, fz - 1));
			double d = FastNoiseBasis.lerp(sx, FastNoiseBasis.gradient(x0, y0 + 1, z0 + 1, _seed, fx, fy - 1, fz - 1), FastNoiseBasis.gradient(x0 + 1, y0 + 1, z0 + 1, _seed, fx - 1, fy - 1, fz - 1));
			return FastNoiseBasis.lerp(sz, FastNoiseBasis.lerp(sy, a, b), FastNoiseBasis.lerp(sy, c, d));
		}

		/// <summary>
		/// Sum of _octaves layers of noise, each at Lacunarity times the frequency and Persistence times the weight of the one before.
		/// </summary>
		protected double fBm(double _x, double _y, double _z, int _seed, int _octaves)
		{
			double value = 0.0;
			double amplitude = 1.0;
			_x *= this.Frequency;
			_y *= this.Frequency;
			_z *= this.Frequency;
			for (int i = 0; i < _octaves; i++)
			{
				value += FastNoiseBasis.GradientCoherentNoise(_x, _y, _z, _seed + i) * amplitude;
				amplitude *= this.Persistence;
				_x *= this.Lacunarity;
				_y *= this.Lacunarity;
				_z *= this.Lacunarity;
			}
			return value;
		}

		private static double gradient(int _ix, int _iy, int _iz, int _seed, double _fx, double _fy, double _fz)
		{
			int h = (1619 * _ix + 31337 * _iy + 6971 * _iz + 1013 * _seed) & 0x7fffffff;
			h = (h >> 13) ^ h;
			h = (h * (h * h * 60493 + 19990303) + 1376312589) & 15;
			double u = (h < 8) ? _fx : _fy;
			double v = (h < 4) ? _fy : ((h == 12 || h == 14) ? _fx : _fz);
			return (((h & 1) == 0) ? u : -u) + (((h & 2) == 0) ? v : -v);
		}

		private static double sCurve(double _t)
		{
			return _t * _t * _t * (_t * (_t * 6.0 - 15.0) + 10.0);
		}

		private static double lerp(double _t, double _a, double _b)
		{
			return _a + _t * (_b - _a);
		}
	}
}
