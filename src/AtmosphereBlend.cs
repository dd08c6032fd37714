using System.IO;

// How strongly each of up to four biomes colours the atmosphere at a place.
public struct AtmosphereBlend
{
	// The default atmosphere (slot 0) alone, at full weight: where no biome is known.
	public static AtmosphereBlend Default = new AtmosphereBlend { m_biomeIntensity_id0 = 1f };
	public byte m_lastBiomeId_id0;
	public byte m_lastBiomeId_id1;
	public byte m_lastBiomeId_id2;
	public byte m_lastBiomeId_id3;
	public float m_biomeIntensity_id0;
	public float m_biomeIntensity_id1;
	public float m_biomeIntensity_id2;
	public float m_biomeIntensity_id3;

	public void Write(BinaryWriter _bw)
	{
		_bw.Write(this.m_lastBiomeId_id0);
		_bw.Write(this.m_lastBiomeId_id1);
		_bw.Write(this.m_lastBiomeId_id2);
		_bw.Write(this.m_lastBiomeId_id3);
		_bw.Write(this.m_biomeIntensity_id0);
		_bw.Write(this.m_biomeIntensity_id1);
		_bw.Write(this.m_biomeIntensity_id2);
		_bw.Write(this.m_biomeIntensity_id3);
	}

	public void Read(BinaryReader _br)
	{
		this.m_lastBiomeId_id0 = _br.ReadByte();
		this.m_lastBiomeId_id1 = _br.ReadByte();
		this.m_lastBiomeId_id2 = _br.ReadByte();
		this.m_lastBiomeId_id3 = _br.ReadByte();
		this.m_biomeIntensity_id0 = _br.ReadSingle();
		this.m_biomeIntensity_id1 = _br.ReadSingle();
		this.m_biomeIntensity_id2 = _br.ReadSingle();
		this.m_biomeIntensity_id3 = _br.ReadSingle();
	}
}
