/// <summary>
/// Holds either one texture id for all faces or six per-face ids, with bTextureForEachSide choosing
/// which one GetTextureId reads.
/// </summary>
internal class TextureInstance
{
	public void SetTextureId(int _texId)
	{
		// The per-face array is left in place, so a later per-face call brings its old entries
		// back; faces never set hold 0.
		this.bTextureForEachSide = false;
		this.textureId = _texId;
	}

	public void SetTextureId(BlockFace _side, int _texId)
	{
		this.bTextureForEachSide = true;
		if (this.textureIdPerSide == null)
		{
			this.textureIdPerSide = new int[6];
		}
		this.textureIdPerSide[(int)_side] = _texId;
	}

	public int GetTextureId(BlockValue _blockValue, BlockFace _side)
	{
		if (this.bTextureForEachSide)
		{
			// The shape maps the face plus the block's rotation to an array index, which must fall
			// in 0 to 5.
			int texIdx = Block.BlocksById[_blockValue.type].Shape.MapSideAndRotationToTextureIdx(_blockValue, _side);
			return this.textureIdPerSide[texIdx];
		}
		return this.textureId;
	}

	private int textureId;

	private int[] textureIdPerSide;

	public bool bTextureForEachSide;
}
