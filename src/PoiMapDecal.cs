/// <summary>
/// Associates a decal texture index and a block face with a probability.
/// </summary>
public class PoiMapDecal
{
	public int textureIndex;
	public BlockFace face;
	public float m_Prob;
	public PoiMapDecal(int _texIndex, BlockFace _face, float _prob)
	{
		this.textureIndex = _texIndex;
		this.face = _face;
		this.m_Prob = _prob;
	}
}
