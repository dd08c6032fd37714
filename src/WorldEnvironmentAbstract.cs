/*
 * Base MonoBehaviour for world environments: initialisation with a world and biome provider,
 * border water planes and box, reaction to time changes, and sun/moon light colour and daylight
 * queries.
 */
using UnityEngine;

public abstract class WorldEnvironmentAbstract : MonoBehaviour
{
	public abstract void Init(WorldCreationData _wcd, World _world, IBiomeProvider _biomeProvider);
	public abstract void SetColliders(float _worldX, float _worldZ, float _worldXDim, float _worldZDim, float _waterSize, float _bDistance);
	public abstract void CreateLevelBorderBox(World _world);
	public abstract void WorldTimeChanged();
	public abstract Color GetSunMoonLightColor();
	public abstract float GetDaylight(float _t);
}
