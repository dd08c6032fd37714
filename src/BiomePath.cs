/// <summary>
/// Holds a private array of BiomePoint values as this path's anchors.
/// </summary>
public struct BiomePath
{
	private BiomePoint[] anchorPoints;
}
