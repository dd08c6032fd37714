/*
 * Blends sky, fog, sun and sunlight colours from the atmosphere effects of up to three nearby
 * biomes, weighted by how strongly each biome affects the local player's block. Init loads one
 * effect per biome id, and Update refreshes the shared blend whenever the player reaches a new
 * block. The colour getters and GetClouds then read that blend, so Init must run before Update or
 * any getter.
 */
using System;
using UnityEngine;

public class BiomeAtmosphereEffects
{
	/// <summary>
	/// Indexed directly by biome id, 255 slots; ids without a loaded effect stay null.
	/// </summary>
	private AtmosphereEffect[] m_effectArr;

	private IBiomeProvider m_BiomeProvider;

	/// <summary>
	/// Holds the biome ids and weights that every getter reads.
	/// </summary>
	private AtmosphereBlend m_biomeIntensity = AtmosphereBlend.Default;

	private World m_world;

	/// <summary>
	/// Last block for which a blend lookup succeeded, so the lookup runs once per block reached
	/// rather than every frame.
	/// </summary>
	private Vector3i lastPlayerPos = Vector3i.zero;

	public BiomeAtmosphereEffects()
	{
	}

	public virtual void Init(World _world, IBiomeProvider _biomeProvider)
	{
		m_BiomeProvider = _biomeProvider;
		m_world = _world;
		m_effectArr = new AtmosphereEffect[255];
		// Slot 0 loads first because each biome's load is handed it as the second argument.
		m_effectArr[0] = AtmosphereEffect.Load("default", null);
		foreach (Biome value in _world.m_ChunkManager.GetBiomeMap().Values)
		{
			m_effectArr[value.m_Id] = AtmosphereEffect.Load(value.m_SpectrumName, m_effectArr[0]);
		}
	}

	public virtual void Update()
	{
		if (!(m_world.GetLocalPlayer() == null))
		{
			EntityPlayerLocal localPlayer = m_world.GetLocalPlayer();
			if (localPlayer.m_bSpawned)
			{
				return;
			}
			Vector3i blockPosition = localPlayer.GetBlockPosition();
			// Because the argument is out, GetBiomeIntensity writes m_biomeIntensity even when it
			// returns false. The position is cached only on success, so a failed lookup is tried
			// again next frame.
			if (!blockPosition.Equals(lastPlayerPos) && m_world.GetBiomeIntensity(blockPosition, out m_biomeIntensity))
			{
				lastPlayerPos = blockPosition;
			}
		}
	}

	public virtual Texture2D GetClouds(int _idx)
	{
		// Any non-zero index selects the second biome's clouds.
		if (_idx != 0)
		{
			return m_effectArr[m_biomeIntensity.m_lastBiomeId_id1].clouds;
		}
		return m_effectArr[m_biomeIntensity.m_lastBiomeId_id0].clouds;
	}

	public virtual float GetCloudsFadeIntensity()
	{
		// Returns the second biome's share of the two leading weights. For example, weights 0.75
		// and 0.25 give 0.25 / 1.0 = 0.25. A zero second weight returns 0 without dividing.
		if (m_biomeIntensity.m_biomeIntensity_id1 == 0f)
		{
			return 0f;
		}
		return m_biomeIntensity.m_biomeIntensity_id1 / (m_biomeIntensity.m_biomeIntensity_id1 + m_biomeIntensity.m_biomeIntensity_id0);
	}

	public virtual Color GetFogColor(float _v)
	{
		return GetSpectrumValue(m_biomeIntensity, _v, AtmosphereEffect.ESpecIdx.Fog);
	}

	public virtual Color GetSunlightColor(float _v)
	{
		return GetSpectrumValue(m_biomeIntensity, _v, AtmosphereEffect.ESpecIdx.Sunlight);
	}

	public virtual Color GetSunFaceColor(float _v)
	{
		return GetSpectrumValue(m_biomeIntensity, _v, AtmosphereEffect.ESpecIdx.Sun);
	}

	public virtual Color GetSkyColor(float _v)
	{
		return GetSpectrumValue(m_biomeIntensity, _v, AtmosphereEffect.ESpecIdx.Sky);
	}

	public virtual Color GetCloudsColor(float _v)
	{
		return Color.white;
	}

	/// <summary>
	/// Shared by the four colour getters, which differ only in the spectrum index they pass.
	/// </summary>
	private Color GetSpectrumValue(AtmosphereBlend _intensity, float _v, AtmosphereEffect.ESpecIdx _specIdx)
	{
		float biomeIntensity_id = _intensity.m_biomeIntensity_id0;
		float biomeIntensity_id2 = _intensity.m_biomeIntensity_id1;
		float biomeIntensity_id3 = _intensity.m_biomeIntensity_id2;
		// Samples the same spectrum in each biome's effect and returns their weighted average. For
		// example, weights 0.6, 0.4 and 0 give 0.6·c0 + 0.4·c1, divided by 1.0.
		return (m_effectArr[_intensity.m_lastBiomeId_id0].spectrums[(int)_specIdx].GetValue(_v) * biomeIntensity_id + m_effectArr[_intensity.m_lastBiomeId_id1].spectrums[(int)_specIdx].GetValue(_v) * biomeIntensity_id2 + m_effectArr[_intensity.m_lastBiomeId_id2].spectrums[(int)_specIdx].GetValue(_v) * biomeIntensity_id3 + m_effectArr[_intensity.m_lastBiomeId_id3].spectrums[(int)_specIdx].GetValue(_v) * 0f) / (biomeIntensity_id + biomeIntensity_id2 + biomeIntensity_id3 + 0f);
	}
}
