/*
 * Turns a texture's top pixel row into a one-dimensional colour lookup, sampled by a fraction of
 * its width.
 */
using UnityEngine;

public class ColorSpectrum
{
	private Color[] m_Spectrum;

	public ColorSpectrum(Texture2D _tex)
	{
		Color[] pixels = _tex.GetPixels();
		m_Spectrum = new Color[_tex.width];
		for (int i = 0; i < _tex.width; i++)
		{
			// Unity's GetPixels lists rows from the bottom, so row height-1 is the top row.
			m_Spectrum[i] = pixels[i + (_tex.height - 1) * _tex.width];
		}
	}

	public static ColorSpectrum FromResource(string _filename)
	{
		// A missing or non-texture resource gives null; the texture is unloaded once its row is
		// copied.
		Texture2D texture2D = Resources.Load(_filename) as Texture2D;
		if (texture2D == null)
		{
			return null;
		}
		ColorSpectrum result = new ColorSpectrum(texture2D);
		Resources.UnloadAsset(texture2D);
		return result;
	}

	public Color GetValue(float _v)
	{
		// Scales _v by the width and truncates it; for example, width 256 and _v 0.5 read index
		// 128.
		return m_Spectrum[(int)((float)m_Spectrum.Length * _v)];
	}

	public static bool Exists(string _filename)
	{
		return Resources.Load(_filename) != null;
	}
}
