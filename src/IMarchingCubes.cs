/*
 * Adds mesh geometry for one local block position, using cached neighbour blocks and sun and block
 * light levels.
 */
using UnityEngine;

public interface IMarchingCubes
{
    void Polygonize(INeighborBlockCache _nBlocks, Vector3i _localPos, Vector3 _offsetPos, byte _sunLight, byte _blockLight, MeshBuilder _mesh);
}
