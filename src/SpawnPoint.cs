/// <summary>
/// A start point of the level, where players may come into the world.
/// </summary>
public class SpawnPoint
{
	public SpawnPosition spawnPosition;

	public SpawnPoint(Vector3i _blockPos)
	{
		this.spawnPosition = new SpawnPosition(World.blockToTransformPos(_blockPos), 0f);
	}
}
