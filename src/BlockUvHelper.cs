/*
 * Looks up texture-atlas UV rectangles for block faces and picks a second rectangle from a block's
 * damage.
 */
using UnityEngine;

public class BlockUvHelper
{
	public const int FaceBitCount = 4;

	public const int FaceStride = 8;

	public const int LightBitCount = 4;

	public const int LightStride = 16;

	public const int TextureLimit = 256;

	public const int TextureColumns = 16;

	public const int TextureColumnMask = 15;

	public const int TextureByteMask = 255;

	public const int RowMask = 15;

	public const int RowLimit = 256;

	public const int SubRowMask = 15;

	public const int SubByteMask = 255;

	public const int NibbleMask = 15;

	public const int NibbleRange = 16;

	public const int ShortMask = 65535;

	public const int SideCountBits = 4;

	public const int SideCountStride = 8;

	public const int RotationBits = 4;

	public const int RotationStride = 16;

	public const int RotationLimit = 256;

	public const int OffsetRange = 16;

	public const int OffsetStride = 16;

	public const int OffsetMask = 15;

	public const int OffsetByteMask = 255;

	public const int HeightMask = 15;

	public const int HeightRange = 16;

	public const int HeightStride = 16;

	public static float DefaultBrightness = Block.DefaultHardness;

	public static Rect EmptyUvRect = new Rect(0f, 0f, 0f, 0f);

	/// <summary>
	/// Ten strips, each 0.1 wide and full height, laid side by side across the unit square;
	/// GetLightUvRect indexes them by damage.
	/// </summary>
	private static Rect[] skyWallBillboards = new Rect[]
	{
		new Rect(0f, 0f, 0.1f, 1f),
		new Rect(0.1f, 0f, 0.1f, 1f),
		new Rect(0.2f, 0f, 0.1f, 1f),
		new Rect(0.3f, 0f, 0.1f, 1f),
		new Rect(0.4f, 0f, 0.1f, 1f),
		new Rect(0.5f, 0f, 0.1f, 1f),
		new Rect(0.6f, 0f, 0.1f, 1f),
		new Rect(0.7f, 0f, 0.1f, 1f),
		new Rect(0.8f, 0f, 0.1f, 1f),
		new Rect(0.9f, 0f, 0.1f, 1f)
	};

	/// <summary>
	/// Asks the block type for the face's texture id and returns that entry's UV rectangle from the
	/// mesh's atlas. Negative ids and ids past the end of the mapping table give the empty
	/// rectangle.
	/// </summary>
	public static Rect GetFaceUvRect(int _meshIndex, BlockValue _blockValue, BlockFace _blockFace)
	{
		int currentTextureVariation = Block.BlocksById[(int)_blockValue.type].GetTextureId(_blockValue, _blockFace);
		if (currentTextureVariation >= 0 && currentTextureVariation < MeshDescription.meshes[_meshIndex].TextureAtlas.uvMapping.Length)
		{
			return MeshDescription.meshes[_meshIndex].TextureAtlas.uvMapping[currentTextureVariation].uv;
		}
		return BlockUvHelper.EmptyUvRect;
	}

	/// <summary>
	/// Child blocks and damage 0 get the empty rectangle. Otherwise damage is capped at
	/// MaxDamageStage and shifted to a zero-based index; for example, damage 3 gives index 2, the
	/// strip starting at x 0.2.
	/// </summary>
	public static Rect GetLightUvRect(BlockValue _blockValue)
	{
		if (_blockValue.ischild || _blockValue.damage == 0)
		{
			return BlockUvHelper.EmptyUvRect;
		}
		return BlockUvHelper.skyWallBillboards[Mathf.Min((int)_blockValue.damage, BlockConstants.MaxDamageStage) - 1];
	}
}
