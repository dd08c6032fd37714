// Stand-in for BenTools: an edge of the Voronoi graph.
namespace BenTools.Mathematics
{
	public class VoronoiEdge
	{
	}
}
