/// <summary>
/// Stores a private array of 2D vertices for one sector.
/// </summary>
public struct BiomeSector
{
	private UnityEngine.Vector2[] vertices;
}
