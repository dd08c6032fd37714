/*
 * Decorates one chunk of a world from a supplied random source.
 */
using System;

public interface IDynamicDecorator
{
    void DecorateChunk(World _world, Chunk _chunk, Random _random);
}
