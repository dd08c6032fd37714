using UnityEngine;

// The form of a block: how it collides, how entities step over it and which faces it draws. This base has no
// geometry, so it draws nothing and blocks nothing; shapes with geometry override it.
public class BlockShape
{
	protected Block block;

	// Set by shapes whose cell shows no neighbour face and carries no decoration, so the mesher skips the cell.
	public bool fd0030;

	// The shape's hardness; the block takes the larger of this and its material's.
	public float hardness;

	// Index into MeshDescription.meshes of the mesh the shape draws into.
	public byte meshIdx;

	public virtual bool IsSolid
	{
		get { return false; }
	}

	// How the shape sits among its neighbours, as the shapes set it.
	public bool hasDecals;

	public bool needsDecayCheck;

	public float modelOffsetY;

	public bool isMultiBlock;

	public bool isNotify;

	public byte lightOpacity;

	public bool isRotatable;

	public bool isDecoration;

	public bool isOmni;

	public bool isFacingEntity;

	public int NameId;

	// Collision boxes of shapes that keep them, relative to the block's corner.
	protected Bounds[] boundsArr;

	// Texture coordinates of a face's corners and middle, and the tangent of upright panels.
	public static readonly Vector2 uvZero = new Vector2(0f, 0f);

	public static readonly Vector2 uvOne = new Vector2(1f, 1f);

	public static readonly Vector2 uvRightBot = new Vector2(1f, 0f);

	public static readonly Vector2 uvLeftTop = new Vector2(0f, 1f);

	public static readonly Vector2 uvMidBot = new Vector2(0.5f, 0f);

	public static readonly Vector2 uvMidTop = new Vector2(0.5f, 1f);

	public static readonly Vector2 uvMiddle = new Vector2(0.5f, 0.5f);

	public static readonly Vector3 tngRight = Vector3.right;

	// The mesh slot the shape draws into, under the names the shapes use for it.
	public byte meshIndex
	{
		get { return this.meshIdx; }
		set { this.meshIdx = value; }
	}

	public byte textureId
	{
		get { return this.meshIdx; }
		set { this.meshIdx = value; }
	}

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
		MeshBuilder meshBuilder = _meshes[this.meshIdx];
		int textureId = this.block.GetTextureId(_blockValue, _face);
		meshBuilder.AddQuad(_vertices, _colors, this.block.GetUVRect(this.meshIdx, _face, _vertices, _blockValue), meshBuilder.FindOrCreateSubMesh(textureId, textureId, textureId));
	}

	// What the chunk mesher draws of the block besides its faces: shapes without faces draw themselves whole.
	public virtual void renderDecorations(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, MeshBuilder[] _meshes)
	{
		this.renderFull(_blockValue, _drawPos, _vertices, _lightingAround, _meshes);
	}

	// Draws the whole shape at _drawPos, turned by the block's rotation; _vertices are the cell's eight corners, or null.
	public virtual void renderFull(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, MeshBuilder[] _meshes)
	{
	}

	// Bits of the MeshDescription slots the shape draws into.
	public virtual int GetMeshMask()
	{
		return 1 << this.meshIdx;
	}

	public virtual Quaternion GetRotation(BlockValue _blockValue)
	{
		return Quaternion.identity;
	}

	// The rotation value after one step left or right; unrotated shapes keep theirs.
	public virtual byte Rotate(bool _bLeft, int _rotation)
	{
		return (byte)_rotation;
	}

	// The block turned a quarter about the vertical axis.
	public virtual BlockValue RotateY(bool _bLeft, BlockValue _blockValue)
	{
		_blockValue.rotation = this.Rotate(_bLeft, _blockValue.rotation);
		return _blockValue;
	}

	// The light on the side of the block that faces _dir once turned by _rotation: the neighbour's light there, shaded as a side facing that way.
	private Lighting lightFacing(byte _rotation, Vector3 _dir, LightingAround _lightingAround)
	{
		BlockValue blockValue = BlockValue.Air;
		blockValue.rotation = _rotation;
		Vector3 dir = this.GetRotation(blockValue) * _dir;
		Lighting lighting;
		if (dir.y > 0.5f)
		{
			lighting = _lightingAround[LightingAround.Pos.YPlus];
			lighting.side = MeshBuilder.cLightFactorTop;
		}
		else if (dir.y < -0.5f)
		{
			lighting = _lightingAround[LightingAround.Pos.YMinus];
			lighting.side = MeshBuilder.cLightFactorBottom;
		}
		else if (dir.x > 0.5f)
		{
			lighting = _lightingAround[LightingAround.Pos.XPlus];
			lighting.side = MeshBuilder.cLightFactorEast;
		}
		else if (dir.x < -0.5f)
		{
			lighting = _lightingAround[LightingAround.Pos.XMinus];
			lighting.side = MeshBuilder.cLightFactorWest;
		}
		else if (dir.z > 0.5f)
		{
			lighting = _lightingAround[LightingAround.Pos.ZPlus];
			lighting.side = MeshBuilder.cLightFactorNorth;
		}
		else
		{
			lighting = _lightingAround[LightingAround.Pos.ZMinus];
			lighting.side = MeshBuilder.cLightFactorSouth;
		}
		return lighting;
	}

	protected Lighting lightTop(byte _rotation, LightingAround _lightingAround)
	{
		return this.lightFacing(_rotation, Vector3.up, _lightingAround);
	}

	protected Lighting lightBottom(byte _rotation, LightingAround _lightingAround)
	{
		return this.lightFacing(_rotation, Vector3.zero - Vector3.up, _lightingAround);
	}

	protected Lighting lightNorth(byte _rotation, LightingAround _lightingAround)
	{
		return this.lightFacing(_rotation, Vector3.forward, _lightingAround);
	}

	protected Lighting lightSouth(byte _rotation, LightingAround _lightingAround)
	{
		return this.lightFacing(_rotation, Vector3.zero - Vector3.forward, _lightingAround);
	}

	protected Lighting lightEast(byte _rotation, LightingAround _lightingAround)
	{
		return this.lightFacing(_rotation, Vector3.right, _lightingAround);
	}

	protected Lighting lightWest(byte _rotation, LightingAround _lightingAround)
	{
		return this.lightFacing(_rotation, Vector3.zero - Vector3.right, _lightingAround);
	}
}
