/// <summary>
/// Finds chunks by chunk position or by world block position.
/// </summary>
public interface IChunkAccess
{
	IChunk GetChunkSync(int _x, int _y, int _z);

	IChunk GetChunkFromWorldPos(int _x, int _y, int _z);

	IChunk GetChunkFromWorldPos(Vector3i _blockPos);
}
