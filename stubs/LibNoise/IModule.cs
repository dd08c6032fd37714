// Stand-in for LibNoise: a noise module, a value for each point in space.
namespace LibNoise
{
	public interface IModule
	{
		double GetValue(double _x, double _y, double _z);
	}
}
