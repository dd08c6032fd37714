using UnityEngine;

// The form of a block: how it collides, how entities step over it and which faces it draws. This base has no
// geometry, so it draws nothing and blocks nothing; shapes with geometry override it.
public class BlockShape
{
	protected Block block;

	// Set by shapes whose cell shows no neighbour face and carries no decoration, so the mesher skips the cell.
	public bool fd0030;

	// The shape's hardness; the block takes the larger of this and its material's.
	public float fd0036;

	// Index into MeshDescription.meshes of the mesh the shape draws into.
	public byte fd0037;

	public bool IsSolid;

	public virtual void Init(Block _block)
	{
		this.block = _block;
	}

	public virtual bool IsTerrain()
	{
		return false;
	}

	public virtual bool IsRenderDecoration()
	{
		return false;
	}

	public virtual bool IsMovementBlocked(BlockValue _blockValue, BlockFace _face)
	{
		return false;
	}

	public virtual float GetStepHeight(BlockValue _blockValue, BlockFace _face)
	{
		return 0f;
	}

	// The horizontal sides too high to step over with _stepHeight, which an entity has to jump.
	public virtual BlockFaceFlag JumpFaces(BlockValue _blockValue, float _stepHeight)
	{
		BlockFaceFlag blockFaceFlag = BlockFaceFlag.None;
		for (int i = 2; i <= 5; i++)
		{
			if (this.GetStepHeight(_blockValue, (BlockFace)i) > _stepHeight)
			{
				blockFaceFlag |= (BlockFaceFlag)(1 << i);
			}
		}
		return blockFaceFlag;
	}

	// Where an entity stepping on over _stepFace ends up, from the block's centre: on top of the shape.
	public virtual Vector3 StepMoveOffsetFromCenter(BlockValue _blockValue, BlockFace _stepFace, BlockFace _otherFace, float _stepHeight)
	{
		return new Vector3(0f, this.GetStepHeight(_blockValue, _stepFace), 0f);
	}

	// The collision boxes, relative to the block's corner.
	public virtual Bounds[] GetBounds(BlockValue _blockValue)
	{
		return new Bounds[0];
	}

	public virtual void OnBlockAdded(GameWorld _world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
	{
	}

	public virtual void OnBlockRemoved(GameWorld _world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
	{
	}

	public virtual void OnBlockValueChanged(GameWorld _world, Vector3i _blockPos, int _clrIdx, BlockValue _oldBlockValue, BlockValue _newBlockValue)
	{
	}

	// Which side's texture shows on _side; unrotated shapes show each side's own.
	public virtual int MapSideAndRotationToTextureIdx(BlockValue _blockValue, BlockFace _side)
	{
		return (int)_side;
	}

	// Bits of the sides this shape covers completely (1 top, 2 bottom, 4 +z, 8 -z, 16 -x, 32 +x), whose
	// neighbour faces are then hidden.
	public virtual int getFacesDrawnFullBitfield(BlockValue _blockValue)
	{
		return 0;
	}

	// Whether this block draws its _face side against the cell holding _adjBlockValue.
	public virtual bool isRenderFace(BlockValue _blockValue, BlockFace _face, BlockValue _adjBlockValue)
	{
		return false;
	}

	// Draws one side as the quad _vertices, whose corners run round it as seen from the cell it faces.
	public virtual void renderFace(BlockValue _blockValue, Vector3 _drawPos, BlockFace _face, Vector3[] _vertices, Color[] _colors, MeshBuilder[] _meshes, bool _bWaterLevelReached)
	{
		MeshBuilder meshBuilder = _meshes[(int)this.fd0037];
		int textureId = this.block.GetTextureId(_blockValue, _face);
		meshBuilder.AddQuad(_vertices, _colors, this.block.GetUVRect((int)this.fd0037, _face, _vertices, _blockValue), meshBuilder.FindOrCreateSubMesh(textureId, textureId, textureId));
	}

	public virtual void renderDecorations(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, MeshBuilder[] _meshes)
	{
	}
}
