// Stand-in for LibNoise: the source module's value times Scale plus Bias.
namespace LibNoise.Modifiers
{
	public class ScaleBiasOutput : IModule
	{
		public double Scale = 1.0;

		public double Bias;

		private IModule source;

		public ScaleBiasOutput(IModule _source)
		{
			this.source = _source;
		}

		public double GetValue(double _x, double _y, double _z)
		{
			return this.source.GetValue(_x, _y, _z) * this.Scale + this.Bias;
		}
	}
}
