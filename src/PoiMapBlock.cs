/// <summary>
/// Pairs a block value with the probability attached to it.
/// </summary>
public class PoiMapBlock
{
	public BlockValue blockValue;
	public float m_Prob;
	public PoiMapBlock(BlockValue _blockValue, float _prob)
	{
		this.blockValue = _blockValue;
		this.m_Prob = _prob;
	}
}
