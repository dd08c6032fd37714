// Stand-in for LibNoise: moves each point by noise before reading the source module there.
namespace LibNoise
{
	public class FastTurbulence : FastNoiseBasis, IModule
	{
		public double Power = 1.0;

		public int Roughness = 3;

		private IModule source;

		public FastTurbulence(IModule _source) : base(0)
		{
			this.source = _source;
		}

		public double GetValue(double _x, double _y, double _z)
		{
			double dx = this.fBm(_x + 0.189422607421875, _y + 0.99371337890625, _z + 0.4781646728515625, this.Seed, this.Roughness);
			double dy = this.fBm(_x + 0.4046478271484375, _y + 0.276611328125, _z + 0.9230499267578125, this.Seed + 1, this.Roughness);
			double dz = this.fBm(_x + 0.821228027343750, _y + 0.1710052490234375, _z + 0.6842803955078125, this.Seed + 2, this.Roughness);
			return this.source.GetValue(_x + dx * this.Power, _y + dy * this.Power, _z + dz * this.Power);
		}
	}
}
