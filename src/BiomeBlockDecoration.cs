/*
 * Holds one block decoration for a biome: the block's name and value, a placement probability, a
 * cluster probability and a maximum random rotation.
 */
using UnityEngine;

public class BiomeBlockDecoration
{
	public string m_sBlockName;
	public float m_Prob;
	public float m_dClusterProb;
	public BlockValue m_BlockValue;
	public int randomRotateMax;
	public BiomeBlockDecoration(string _name, float _prob, float _clusprob, BlockValue _blockValue, int _randomRotateMax)
	{
		this.m_sBlockName = _name;
		this.m_Prob = _prob;
		this.m_dClusterProb = _clusprob;
		this.m_BlockValue = _blockValue;
		this.randomRotateMax = _randomRotateMax;
	}
}
