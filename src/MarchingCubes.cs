// Density values of smooth terrain: negative inside the ground, positive in the air, the surface where they
// cross 0.
public class MarchingCubes
{
	public const sbyte DensityTerrain = sbyte.MinValue;

	public const sbyte DensityAir = sbyte.MaxValue;

	// How far above a block's base the terrain surface lies, from the densities sampled at that block and at
	// the one below; samples sit at block centres, so the surface runs between -0.5 and 0.5.
	public static float GetDecorationOffsetY(sbyte _density, sbyte _densityBelow)
	{
		if (_density == _densityBelow)
		{
			return 0f;
		}
		return _densityBelow / (float)(_densityBelow - _density) - 0.5f;
	}
}
