/// <summary>
/// The scene object that shows a chunk's meshes; InstanceCount counts those made.
/// </summary>
public class ChunkGameObject
{
	public static int InstanceCount;
}
