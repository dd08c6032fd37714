/// <summary>
/// Three private 2D vectors plus a nested BiomePath, so points and paths can nest.
/// </summary>
public struct BiomePoint
{
	private UnityEngine.Vector2 A;
	private UnityEngine.Vector2 B;
	private UnityEngine.Vector2 C;
	private BiomePath SubPath;
}
