/*
 * Adds nothing to BiomeAtmosphereEffects; WorldEnvironment creates it as its atmosphere effects.
 */
using UnityEngine;

public class WeatherManager : BiomeAtmosphereEffects
{
}
