// Stand-in for BenTools: a point of the Voronoi graph.
namespace BenTools.Mathematics
{
	public class Vector
	{
	}
}
