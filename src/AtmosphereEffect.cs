using UnityEngine;

/// <summary>
/// A biome's sky: its clouds and its colour spectrums over the day, from the textures under
/// Textures/Environment/Spectrums/&lt;name&gt;; what a biome lacks it takes from the fallback.
/// </summary>
public class AtmosphereEffect
{
	public enum ESpecIdx
	{
		Fog,
		Sunlight,
		Sun,
		Sky
	}

	public Texture2D clouds;

	public ColorSpectrum[] spectrums = new ColorSpectrum[4];

	public static AtmosphereEffect Load(string _name, AtmosphereEffect _fallback)
	{
		string dir = BlockConstants.EnvironmentTexturesFolder + "/Spectrums/" + _name + "/";
		AtmosphereEffect effect = new AtmosphereEffect();
		for (int i = 0; i < effect.spectrums.Length; i++)
		{
			effect.spectrums[i] = ColorSpectrum.FromResource(dir + ((AtmosphereEffect.ESpecIdx)i).ToString().ToLower());
			if (effect.spectrums[i] == null && _fallback != null)
			{
				effect.spectrums[i] = _fallback.spectrums[i];
			}
		}
		effect.clouds = Resources.Load(dir + "clouds") as Texture2D;
		if (effect.clouds == null && _fallback != null)
		{
			effect.clouds = _fallback.clouds;
		}
		return effect;
	}
}
