/// <summary>
/// A prefab placed in the world by hand: its id, name and the box it fills.
/// </summary>
public class PrefabInstance
{
	public int id;

	public string name;

	public Vector3i boundingBoxPosition;

	public Vector3i boundingBoxSize;
}
