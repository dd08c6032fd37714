// Stand-in for LibNoise: the second source where the control module lies within the bounds, else the first, blended across EdgeFalloff at each bound.
namespace LibNoise.Modifiers
{
	public class Select : IModule
	{
		public double EdgeFalloff;

		private IModule control;

		private IModule source1;

		private IModule source2;

		private double lower = -1.0;

		private double upper = 1.0;

		public Select(IModule _control, IModule _source1, IModule _source2)
		{
			this.control = _control;
			this.source1 = _source1;
			this.source2 = _source2;
		}

		public void SetBounds(double _lower, double _upper)
		{
			this.lower = _lower;
			this.upper = _upper;
		}

		public double GetValue(double _x, double _y, double _z)
		{
			double c = this.control.GetValue(_x, _y, _z);
			double falloff = System.Math.Min(this.EdgeFalloff, (this.upper - this.lower) / 2.0);
			if (falloff > 0.0)
			{
				if (c < this.lower - falloff || c > this.upper + falloff)
				{
					return this.source1.GetValue(_x, _y, _z);
				}
				if (c < this.lower + falloff)
				{
					return this.blend(_x, _y, _z, (c - (this.lower - falloff)) / (2.0 * falloff));
				}
				if (c > this.upper - falloff)
				{
					return this.blend(_x, _y, _z, ((this.upper + falloff) - c) / (2.0 * falloff));
				}
				return this.source2.GetValue(_x, _y, _z);
			}
			return (c < this.lower || c > this.upper) ? this.source1.GetValue(_x, _y, _z) : this.source2.GetValue(_x, _y, _z);
		}

		// _t 0 is all the first source, 1 all the second, along an s-curve.
		private double blend(double _x, double _y, double _z, double _t)
		{
			_t = _t * _t * (3.0 - 2.0 * _t);
			double a = this.source1.GetValue(_x, _y, _z);
			return a + _t * (this.source2.GetValue(_x, _y, _z) - a);
		}
	}
}
