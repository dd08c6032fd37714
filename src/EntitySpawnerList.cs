using System.Collections.Generic;

/// <summary>
/// A list of entity spawners, such as those of one chunk.
/// </summary>
public class EntitySpawnerList : List<EntitySpawner>
{
}
