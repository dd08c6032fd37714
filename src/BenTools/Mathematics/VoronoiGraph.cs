/*
 * Holds a Voronoi graph as two public sets, one of corner points and one of edges, both empty
 * after construction.
 */
using System.Collections.Generic;
using BenTools.Data;

namespace BenTools.Mathematics
{
    public class VoronoiGraph
    {
        public BenTools.Data.HashSet<Vector> Corners = new BenTools.Data.HashSet<Vector>();
        public BenTools.Data.HashSet<VoronoiEdge> Edges = new BenTools.Data.HashSet<VoronoiEdge>();

        public VoronoiGraph()
        {
        }
    }
}
