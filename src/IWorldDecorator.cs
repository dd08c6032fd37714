/*
 * Decorates a chunk together with three overlapping chunks, using an integer seed.
 */
using UnityEngine;

public interface IWorldDecorator
{
    void DecorateChunkOverlapping(World _world, Chunk chunk, Chunk cXp1Z, Chunk cXZp1, Chunk cXp1Zp1, int seed);
}
