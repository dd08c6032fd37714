/*
 * Defines the base block type and the static tables, indexed by block id, that hold one shared
 * instance per id along with its hardness and light level. The expected order is InitializeBlocks
 * to fill every id with a placeholder, then ParseProperties on each real block so it takes its
 * id's slot and reads its settings, then PostInitializeBlocks to resolve sibling references once
 * every name is registered. ClearBlocks drops all three tables, after which any static lookup
 * throws until InitializeBlocks runs again. Instances hold per-type settings, not per-position
 * state: world position and per-cell data such as damage, rotation, meta and texture slot arrive
 * through each call's BlockValue and coordinates. The rest covers movement and step queries,
 * texture and color lookup, damage with downgrade or removal, item drops and pickup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;
public class Block
{
	/// <summary>
	/// Picks one of the comma-separated PlaceAltBlockValue names, or returns an empty string when
	/// none were parsed. Each read builds a new generator seeded from the hash of the current UTC
	/// time and draws an index in [0, Length). For "a,b,c" the index is 0, 1 or 2.
	/// </summary>
	public string RandomPlaceAltBlockName
	{
		get
		{
            if (placeAltBlockNames != null && placeAltBlockNames.Length > 0)
            {
                return placeAltBlockNames[new System.Random(DateTime.UtcNow.GetHashCode()).Next(0, placeAltBlockNames.Length)];
            }
            return string.Empty;
		}
	}

	/// <summary>
	/// Bit 2 of BehaviorFlags. When it is clear, IsMovementBlocked and GetStepHeight both return
	/// their "open" answers without asking the shape.
	/// </summary>
	public bool BlocksMovement
	{
		get
		{
			return (this.BehaviorFlags & 2) != 0;
		}
	}

	public bool HasFlag1
	{
		get
		{
			return (this.BehaviorFlags & 1) != 0;
		}
	}

	public bool HasFlag4
	{
		get
		{
			return (this.BehaviorFlags & 4) != 0;
		}
	}

	public bool HasFlag8
	{
		get
		{
			return (this.BehaviorFlags & 8) != 0;
		}
	}

	public bool HasFlag16
	{
		get
		{
			return (this.BehaviorFlags & 16) != 0;
		}
	}
	/// <summary>
	/// Starts as a full cube with empty properties and the default material, so a block with no
	/// settings still has a usable shape and hardness.
	/// </summary>
	public Block()
	{
		this.Shape = new BlockShapeCube();
		this.Shape.Init(this);
		this.Properties = new DynamicProperties();
		this.Material = BlockMaterial.DefaultMaterial;
	}
	public virtual void ParseProperties()
	{
		// A non-placeholder already at this id is only warned about; the block parsed last keeps
		// the slot. This indexes BlocksById, so InitializeBlocks must have run first.
		if (Block.BlocksById[this.BlockId] != null && !(Block.BlocksById[this.BlockId] is BlockPlaceholder))
		{
			UnityEngine.Debug.LogWarning("Block " + Block.BlocksById[this.BlockId].blockNames[0] + " is overridden");
		}
		Block.BlocksById[this.BlockId] = this;
		// Hardness is the larger of the material's points and the shape's hardness truncated to
		// int; material 5 with shape 7.8 gives 7.
		Block.BlockHardnessById[this.BlockId] = Math.Max(this.Material.HardnessPoints, (int)this.Shape.hardness);
		// A missing key, or a value that fails to parse, leaves CanPickUp false.
		if (this.Properties.Values.ContainsKey(Block.PropCanPickup))
		{
			bool.TryParse(this.Properties.Values[Block.PropCanPickup], out this.CanPickUp);
		}
		// The item name comes from the first parameter attached to the CanPickup property and is
		// read only when pickup is enabled.
		if (this.CanPickUp && this.Properties.Params1.ContainsKey(Block.PropCanPickup))
		{
			this.PickupItemName = this.Properties.Params1[Block.PropCanPickup];
		}
		if (this.Properties.Values.ContainsKey(Block.PropFuelValue))
		{
			// TryParse writes 0 on a bad number, so an unparsable FuelValue (or Weight below)
			// becomes 0 rather than keeping an older value.
			int.TryParse(this.Properties.Values[Block.PropFuelValue], out this.FuelValue);
		}
		if (this.Properties.Values.ContainsKey(Block.PropWeight))
		{
			int.TryParse(this.Properties.Values[Block.PropWeight], out this.Weight);
		}
		if (this.Properties.Values.ContainsKey(Block.PropCanEntitiesSpawnOn))
		{
			// bool.Parse throws FormatException on text other than true or false. When the key is
			// absent, entities may spawn on the block.
			this.CanEntitiesSpawnOn = bool.Parse(this.Properties.Values[Block.PropCanEntitiesSpawnOn]);
		}
		else
		{
			this.CanEntitiesSpawnOn = true;
		}
		if (this.Properties.Values.ContainsKey(Block.PropPickupAltBlockValue))
		{
			this.PickupAltBlockName = this.Properties.Values[Block.PropPickupAltBlockValue];
		}
		if (this.Properties.Values.ContainsKey(Block.PropPlaceAltBlockValue))
		{
            // Entries are split on commas only and kept as written, including any spaces around
            // them. RandomPlaceAltBlockName draws from this array.
            this.placeAltBlockNames = this.Properties.Values[Block.PropPlaceAltBlockValue].Split(new char[] { ',' });
		}
		if (this.Properties.Values.ContainsKey(Block.PropIndexName))
		{
			this.IndexName = this.Properties.Values[Block.PropIndexName];
		}
		if (this.Properties.Values.ContainsKey(Block.PropCanDecorateOnSlopes))
		{
			this.CanDecorateOnSlopes = bool.Parse(this.Properties.Values[Block.PropCanDecorateOnSlopes]);
		}
		if (this.Properties.Values.ContainsKey(Block.PropIsTerrainDecoration))
		{
			this.IsTerrainDecoration = bool.Parse(this.Properties.Values[Block.PropIsTerrainDecoration]);
		}
		if (this.Properties.Values.ContainsKey(Block.PropBigDecorationRadius))
		{
			// int.Parse throws on a non-numeric value, unlike the TryParse calls above.
			this.BigDecorationRadius = int.Parse(this.Properties.Values[Block.PropBigDecorationRadius]);
		}
		if (this.Properties.Values.ContainsKey(Block.PropSmallDecorationRadius))
		{
			this.SmallDecorationRadius = int.Parse(this.Properties.Values[Block.PropSmallDecorationRadius]);
		}
		if (this.Properties.Values.ContainsKey(Block.PropDowngradeBlock))
		{
			this.DowngradeBlockName = this.Properties.Values[Block.PropDowngradeBlock];
		}
		// Reset to 1 before the optional override, so a missing property always gives scale 1.
		this.LpHardnessScale = 1f;
		if (this.Properties.Values.ContainsKey(Block.PropLPScale))
		{
			this.LpHardnessScale = float.Parse(this.Properties.Values[Block.PropLPScale]);
		}
		if (this.Properties.Values.ContainsKey(Block.PropMapColor))
		{
			// hasMapColor makes GetShadedColor use this fixed color instead of the texture color.
			this.mapColor = GameUtils.ParseColorFromInts(this.Properties.Values[Block.PropMapColor]);
			this.hasMapColor = true;
		}
		if (this.Properties.Values.ContainsKey(Block.PropMapColor2))
		{
			this.mapColor2 = GameUtils.ParseColorFromInts(this.Properties.Values[Block.PropMapColor2]);
			this.hasMapColor2 = true;
		}
		if (this.Properties.Values.ContainsKey(Block.PropMapElevMinMax))
		{
			// The default of zero for both ends makes min equal max, which turns off the elevation
			// gradient in GetShadedColor.
			this.mapElevMinMax = GameUtils.ParseVector2Int(this.Properties.Values[Block.PropMapElevMinMax]);
		}
		else
		{
			this.mapElevMinMax = Vector2i.zero;
		}
		if (this.Properties.Values.ContainsKey(Block.PropMapSpecular))
		{
			// With no Map.Specular key the field keeps its current value, 0 on a new instance;
			// GetShadedColor writes it into the color's alpha.
			this.mapSpecular = GameUtils.ParseFloat(this.Properties.Values[Block.PropMapSpecular]);
		}
		if (this.Properties.Values.ContainsKey(Block.PropGroupName))
		{
			this.GroupName = this.Properties.Values[Block.PropGroupName];
		}
		else
		{
			this.GroupName = "Miscellaneous";
		}
		if (this.Properties.Values.ContainsKey(Block.PropCustomIcon))
		{
			this.CustomIconName = this.Properties.Values[Block.PropCustomIcon];
		}
		if (this.Properties.Values.ContainsKey("PlacementWireframe"))
		{
			// The placement wireframe is shown unless the property says otherwise.
			this.ShowPlacementWireframe = bool.Parse(this.Properties.Values["PlacementWireframe"]);
		}
		else
		{
			this.ShowPlacementWireframe = true;
		}
	}

	/// <summary>
	/// Needs every block's names registered, so it runs from PostInitializeBlocks and not from
	/// ParseProperties.
	/// </summary>
	public virtual void ResolveSiblingBlock()
	{
		if (this.Properties.Values.ContainsKey(Block.PropSiblingBlock))
		{
            // The name goes through the item lookup and is converted back to a block value. A
            // result equal to Air is a load error and throws with the name.
            this.SiblingBlockValue = ItemBase.GetItem(this.Properties.Values[Block.PropSiblingBlock]).ToBlockValue();
			if (this.SiblingBlockValue.Equals(BlockValue.Air))
			{
				throw new Exception("Block with name '" + this.Properties.Values[Block.PropSiblingBlock] + "' not found!");
			}
		}
		else
		{
			this.SiblingBlockValue = BlockValue.Air;
		}
	}

	public static void InitializeBlocks()
	{
		// New arrays are allocated on each call, so every earlier registration is dropped and each
		// id from 0 to MaxBlockIds - 1 ends up with a placeholder holding its own id and zero
		// hardness and light.
		Block.BlocksById = new Block[Block.MaxBlockIds];
		Block.BlockHardnessById = new int[Block.MaxBlockIds];
		Block.BlockLightById = new byte[Block.MaxBlockIds];
		for (int i = 0; i < Block.MaxBlockIds; i++)
		{
			if (Block.BlocksById[i] == null)
			{
				Block.BlocksById[i] = new BlockPlaceholder();
				Block.BlocksById[i].BlockId = i;
				Block.BlockHardnessById[i] = 0;
				Block.BlockLightById[i] = 0;
			}
		}
	}

	public static void PostInitializeBlocks()
	{
		for (int i = 0; i < Block.MaxBlockIds; i++)
		{
			// Visits every id, placeholders included, so all slots must be filled; after
			// ClearBlocks this throws.
			Block.BlocksById[i].ResolveSiblingBlock();
		}
	}

	public static void ClearBlocks()
	{
		Block.BlocksById = null;
		Block.BlockHardnessById = null;
		Block.BlockLightById = null;
	}

	public virtual BlockFace GetFrontFace()
	{
		return BlockFace.North;
	}

	public virtual byte GetBlockLight(BlockValue _blockValue)
	{
		return Block.BlockLightById[this.BlockId];
	}

	public virtual Block SetLightValue(float _lightValueInPercent)
	{
		// Scales a 0..1 fraction to the 0..15 light range and truncates: 0.5 gives 7.5, stored as
		// 7. Returns this so calls can be chained.
		Block.BlockLightById[this.BlockId] = (byte)(15f * _lightValueInPercent);
		return this;
	}

	/// <summary>
	/// Mode 0 asks the shape per face, mode 1 blocks every face, and any other mode blocks nothing.
	/// All of this applies only when BlocksMovement is set.
	/// </summary>
	public virtual bool IsMovementBlocked(BlockValue _blockDef, BlockFace _face)
	{
		if (!this.BlocksMovement)
		{
			return false;
		}
		if (this.MovementBlockMode == 0)
		{
			return this.Shape.IsMovementBlocked(_blockDef, _face);
		}
		return this.MovementBlockMode == 1;
	}

	public bool IsMovementBlockedOnSides(BlockValue _blockDef, BlockFaceFlag _sides)
	{
		// Top and bottom are removed because only the four horizontal sides are tested. If nothing
		// is left, the whole block is tested with BlockFace.None.
		_sides &= ~(BlockFaceFlag.Top | BlockFaceFlag.Bottom);
		if (_sides == BlockFaceFlag.None)
		{
			return this.IsMovementBlocked(_blockDef, BlockFace.None);
		}
		// Flag bits 1<<2 through 1<<5 are cast straight to BlockFace 2..5, so each face's enum
		// value must equal its flag's bit position. The result is true only if every requested
		// side blocks.
		for (int i = 2; i <= 5; i++)
		{
			BlockFaceFlag blockFaceFlag = (BlockFaceFlag)(1 << i);
			if ((blockFaceFlag & _sides) != BlockFaceFlag.None && !this.IsMovementBlocked(_blockDef, (BlockFace)i))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// A virtual entry point so subclasses can replace the side test. The base version defers to
	/// IsMovementBlockedOnSides.
	/// </summary>
	public virtual bool IsMovementBlockedBySides(BlockValue _blockDef, BlockFaceFlag _sides)
	{
		return this.IsMovementBlockedOnSides(_blockDef, _sides);
	}

	public bool IsMovementBlockedFromPosition(Vector3i _blockPos, BlockValue _blockDef, Vector3 _entityPos)
	{
		// Same every-side test as IsMovementBlockedOnSides, but the sides are the block faces
		// turned toward the entity.
		BlockFaceFlag blockFaceFlag = BlockFaceFlags.FrontSidesFromPosition(_blockPos, _entityPos);
		if (blockFaceFlag == BlockFaceFlag.None)
		{
			return this.IsMovementBlocked(_blockDef, BlockFace.None);
		}
		for (int i = 2; i <= 5; i++)
		{
			BlockFaceFlag blockFaceFlag2 = (BlockFaceFlag)(1 << i);
			if ((blockFaceFlag2 & blockFaceFlag) != BlockFaceFlag.None && !this.IsMovementBlocked(_blockDef, (BlockFace)i))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The "any" form of IsMovementBlockedFromPosition: one blocking front side is enough to return
	/// true.
	/// </summary>
	public bool IsAnyFrontSideBlocked(Vector3i _blockPos, BlockValue _blockDef, Vector3 _entityPos)
	{
		BlockFaceFlag blockFaceFlag = BlockFaceFlags.FrontSidesFromPosition(_blockPos, _entityPos);
		if (blockFaceFlag == BlockFaceFlag.None)
		{
			return this.IsMovementBlocked(_blockDef, BlockFace.None);
		}
		for (int i = 2; i <= 5; i++)
		{
			BlockFaceFlag blockFaceFlag2 = (BlockFaceFlag)(1 << i);
			if ((blockFaceFlag2 & blockFaceFlag) != BlockFaceFlag.None && this.IsMovementBlocked(_blockDef, (BlockFace)i))
			{
				return true;
			}
		}
		return false;
	}

	public virtual BlockFaceFlag GetJumpFaces(BlockValue blockDef, float stepHeight)
	{
		return this.Shape.JumpFaces(blockDef, stepHeight);
	}

	public virtual Vector3 GetStepMoveOffset(BlockValue blockDef, BlockFace stepFace, BlockFace otherFace, float stepHeight)
	{
		return this.Shape.StepMoveOffsetFromCenter(blockDef, stepFace, otherFace, stepHeight);
	}

	/// <summary>
	/// Blocks that don't block movement can be stepped over at height 0, whatever their shape.
	/// </summary>
	public virtual float GetStepHeight(BlockValue blockDef, BlockFace stepFace)
	{
		if (!this.BlocksMovement)
		{
			return 0f;
		}
		return this.Shape.GetStepHeight(blockDef, stepFace);
	}

	public float GetMinStepHeight(BlockValue blockDef, BlockFaceFlag stepSides)
	{
		// -1 marks "no side seen yet", so the first selected side sets the starting value. When no
		// horizontal side is selected, the final Max turns -1 into 0.
		float num = -1f;
		for (int i = 2; i <= 5; i++)
		{
			BlockFaceFlag blockFaceFlag = (BlockFaceFlag)(1 << i);
			if ((blockFaceFlag & stepSides) != BlockFaceFlag.None)
			{
				if (num < 0f)
				{
					num = this.GetStepHeight(blockDef, (BlockFace)i);
				}
				else
				{
					// With side heights 0.5 and 1.0 the minimum is 0.5 here and the maximum in
					// GetMaxStepHeight is 1.0.
					num = Math.Min(num, this.GetStepHeight(blockDef, (BlockFace)i));
				}
			}
		}
		return Math.Max(num, 0f);
	}

	public float GetMaxStepHeight(BlockValue blockDef, BlockFaceFlag stepSides)
	{
		float num = -1f;
		for (int i = 2; i <= 5; i++)
		{
			BlockFaceFlag blockFaceFlag = (BlockFaceFlag)(1 << i);
			if ((blockFaceFlag & stepSides) != BlockFaceFlag.None)
			{
				if (num < 0f)
				{
					num = this.GetStepHeight(blockDef, (BlockFace)i);
				}
				else
				{
					num = Math.Max(num, this.GetStepHeight(blockDef, (BlockFace)i));
				}
			}
		}
		return Math.Max(num, 0f);
	}

	public float GetMinStepHeightAtPosition(Vector3i blockPos, BlockValue blockDef, Vector3 entityPos)
	{
		BlockFaceFlag stepSides = BlockFaceFlags.FrontSidesFromPosition(blockPos, entityPos);
		return this.GetMinStepHeight(blockDef, stepSides);
	}

	public float GetMaxStepHeightAtPosition(Vector3i blockPos, BlockValue blockDef, Vector3 entityPos)
	{
		BlockFaceFlag stepSides = BlockFaceFlags.FrontSidesFromPosition(blockPos, entityPos);
		return this.GetMaxStepHeight(blockDef, stepSides);
	}

	public virtual float GetDurabilityMultiplier()
	{
		// The material's multiplier is scaled by the game-wide BlockDurabilityModifier stat.
		return this.Material.DurabilityMultiplier * GameStats.GetFloat(EnumGameStats.BlockDurabilityModifier);
	}

	/// <summary>
	/// Returns this so it can be chained with the other setters.
	/// </summary>
	public Block SetForceEnabled(bool _b)
	{
		this.forceEnabled = _b;
		return this;
	}

	public bool GetForceEnabled()
	{
		return this.forceEnabled;
	}

	public virtual Rect GetUVRect(int _meshIndex, BlockFace _side, Vector3[] _vertices, BlockValue _blockValue)
	{
		// The tile cell is chosen from the first vertex only, or the origin when no vertices are
		// given.
		return this.GetUVRectForVertex(_meshIndex, _side, (_vertices != null) ? _vertices[0] : Vector3.zero, _blockValue);
	}

	public virtual Rect GetUVRectForVertex(int _meshIndex, BlockFace _side, Vector3 _vertex, BlockValue _blockValue)
	{
		int num = this.GetTextureId(_blockValue, _side);
		// An unset texture id, or one past the atlas mapping, gives the empty rect instead of an
		// index error.
		if (num == -1 || num >= MeshDescription.meshes[_meshIndex].TextureAtlas.uvMapping.Length)
		{
			return UVRectTiling.Empty.uv;
		}
		UVRectTiling uvrectTiling = MeshDescription.meshes[_meshIndex].TextureAtlas.uvMapping[num];
		// A 1x1 tile covers one block, so the whole rect is used with no cell selection.
		if (uvrectTiling.blockW == 1 && uvrectTiling.blockH == 1)
		{
			return uvrectTiling.uv;
		}
		float x = _vertex.x;
		float y = _vertex.y;
		float z = _vertex.z;
		// Larger tiles spread one texture over blockW by blockH blocks. Each block gets one cell,
		// chosen by wrapping the vertex coordinate along the face's axes. North, West and Bottom
		// count columns from the right so the pattern reads the same from outside. With blockW 2,
		// uv.x 0.1, width 0.05 and a wrapped index of 1, North gives 0.1 and South gives 0.15.
		switch (_side)
		{
		case BlockFace.North:
			return new Rect(uvrectTiling.uv.x + uvrectTiling.uv.width * (float)(uvrectTiling.blockW - 1) - GameUtils.WrapIndex(x, uvrectTiling.blockW) * uvrectTiling.uv.width, uvrectTiling.uv.y + GameUtils.WrapIndex(y, uvrectTiling.blockH) * uvrectTiling.uv.height, uvrectTiling.uv.width, uvrectTiling.uv.height);
		case BlockFace.South:
			return new Rect(uvrectTiling.uv.x + GameUtils.WrapIndex(x, uvrectTiling.blockW) * uvrectTiling.uv.width, uvrectTiling.uv.y + GameUtils.WrapIndex(y, uvrectTiling.blockH) * uvrectTiling.uv.height, uvrectTiling.uv.width, uvrectTiling.uv.height);
		case BlockFace.West:
			return new Rect(uvrectTiling.uv.x + uvrectTiling.uv.width * (float)(uvrectTiling.blockW - 1) - GameUtils.WrapIndex(z, uvrectTiling.blockW) * uvrectTiling.uv.width, uvrectTiling.uv.y + GameUtils.WrapIndex(y, uvrectTiling.blockH) * uvrectTiling.uv.height, uvrectTiling.uv.width, uvrectTiling.uv.height);
		case BlockFace.East:
			return new Rect(uvrectTiling.uv.x + GameUtils.WrapIndex(z, uvrectTiling.blockW) * uvrectTiling.uv.width, uvrectTiling.uv.y + GameUtils.WrapIndex(y, uvrectTiling.blockH) * uvrectTiling.uv.height, uvrectTiling.uv.width, uvrectTiling.uv.height);
		case BlockFace.Top:
			return new Rect(uvrectTiling.uv.x + GameUtils.WrapIndex(x, uvrectTiling.blockW) * uvrectTiling.uv.width, uvrectTiling.uv.y + GameUtils.WrapIndex(z, uvrectTiling.blockH) * uvrectTiling.uv.height, uvrectTiling.uv.width, uvrectTiling.uv.height);
		case BlockFace.Bottom:
			return new Rect(uvrectTiling.uv.x + uvrectTiling.uv.width * (float)(uvrectTiling.blockW - 1) - GameUtils.WrapIndex(x, uvrectTiling.blockW) * uvrectTiling.uv.width, uvrectTiling.uv.y + GameUtils.WrapIndex(z, uvrectTiling.blockH) * uvrectTiling.uv.height, uvrectTiling.uv.width, uvrectTiling.uv.height);
		}
		// A face outside the six listed gets a zero rect.
		return new Rect(0f, 0f, 0f, 0f);
	}

	public virtual Rect GetUVRectRotated(int _meshIndex, BlockFace _side, int _rotation, Vector3 _vertex, BlockValue _blockValue)
	{
		// Unlike GetUVRectForVertex, there is no bounds check against the atlas mapping length
		// here.
		int num = this.GetTextureId(_blockValue, _side);
		if (num == -1)
		{
			return UVRectTiling.Empty.uv;
		}
		UVRectTiling uvrectTiling = MeshDescription.meshes[_meshIndex].TextureAtlas.uvMapping[num];
		if (uvrectTiling.blockW == 1 && uvrectTiling.blockH == 1)
		{
			return uvrectTiling.uv;
		}
		float x = _vertex.x;
		float y = _vertex.y;
		float z = _vertex.z;
		// The rotation decides the axis and direction. 1, 3, 7, 9 and 11 mirror along x; 2, 6 and
		// 10 mirror along z; any other value runs along z unmirrored.
		switch (_rotation)
		{
		case 1:
		case 3:
		case 7:
		case 9:
		case 11:
			return new Rect(uvrectTiling.uv.x + uvrectTiling.uv.width * (float)(uvrectTiling.blockW - 1) - GameUtils.WrapIndex(x, uvrectTiling.blockW) * uvrectTiling.uv.width, uvrectTiling.uv.y + GameUtils.WrapIndex(y, uvrectTiling.blockH) * uvrectTiling.uv.height, uvrectTiling.uv.width, uvrectTiling.uv.height);
		case 2:
		case 6:
		case 10:
			return new Rect(uvrectTiling.uv.x + uvrectTiling.uv.width * (float)(uvrectTiling.blockW - 1) - GameUtils.WrapIndex(z, uvrectTiling.blockW) * uvrectTiling.uv.width, uvrectTiling.uv.y + GameUtils.WrapIndex(y, uvrectTiling.blockH) * uvrectTiling.uv.height, uvrectTiling.uv.width, uvrectTiling.uv.height);
		}
		return new Rect(uvrectTiling.uv.x + GameUtils.WrapIndex(z, uvrectTiling.blockW) * uvrectTiling.uv.width, uvrectTiling.uv.y + GameUtils.WrapIndex(y, uvrectTiling.blockH) * uvrectTiling.uv.height, uvrectTiling.uv.width, uvrectTiling.uv.height);
	}

	public virtual void CollectIntersectingBounds(BlockValue _blockValue, int _x, int _y, int _z, float _distortedAddY, Bounds _aabb, List<Bounds> _aabbList)
	{
		// The static list is shared by all blocks and cleared on each call, so its contents are
		// only valid during this call.
		Block.staticList_IntersectRayWithBlockList.Clear();
		this.CollectBlockBounds(_blockValue, _x, _y, _z, _distortedAddY, Block.staticList_IntersectRayWithBlockList);
		for (int i = 0; i < Block.staticList_IntersectRayWithBlockList.Count; i++)
		{
			Bounds item = Block.staticList_IntersectRayWithBlockList[i];
			if (_aabb.Intersects(item))
			{
				_aabbList.Add(item);
			}
		}
	}

	public virtual void CollectBlockBounds(BlockValue _blockValue, int _x, int _y, int _z, float _distortedAddY, List<Bounds> _result)
	{
		// The offset is added only to max, so the top of each box moves by _distortedAddY while
		// its bottom stays put.
		Vector3 vector = new Vector3(0f, _distortedAddY, 0f);
		Bounds[] bounds = this.Shape.GetBounds(_blockValue);
		for (int i = 0; i < bounds.Length; i++)
		{
			// Bounds is a struct, so item is a copy and the shape's own array is not moved.
			Bounds item = bounds[i];
			item.center += new Vector3((float)_x, (float)_y, (float)_z);
			item.max += vector;
			_result.Add(item);
		}
	}

	public virtual IList<Bounds> GetCollisionBounds(BlockValue _blockValue, Vector3 _blockPos)
	{
		return this.Shape.GetBounds(_blockValue);
	}

	public virtual void OnBlockPlaced(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue)
	{
	}

	public virtual void OnBlockBeforePlace(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue)
	{
	}

	public virtual void OnNeighborBlockChanged(GameWorld world, int _clrIdx, Vector3i _myBlockPos, BlockValue _myBlockValue, Vector3i _blockPosThatChanged, BlockValue _newNeighborBlockValue, BlockValue _oldNeighborBlockValue)
	{
	}

	/// <summary>
	/// Returns true when the cell below is air (type 0) or holds a liquid material, and false when
	/// anything else is below. CheckFalling uses this.
	/// </summary>
	public static bool IsSupportedBelow(GameWorld _world, int _x, int _y, int _z)
	{
		int blockType = _world.GetBlock(_x, _y - 1, _z).type;
		if (blockType == 0)
		{
			return true;
		}
		BlockMaterial blockMaterial = Block.BlocksById[blockType].Material;
		return blockMaterial.IsLiquid;
	}

	public virtual int GetTickDelay()
	{
		return 10;
	}

	public virtual void OnBlockAddedToChunk(GameWorld _world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
	{
		this.Shape.OnBlockAdded(_world, _chunk, _blockPos, _blockValue);
	}

	public virtual void OnBlockRemovedFromChunk(GameWorld _world, Chunk _chunk, Vector3i _blockPos, BlockValue _blockValue)
	{
		this.Shape.OnBlockRemoved(_world, _chunk, _blockPos, _blockValue);
	}

	public virtual void OnBlockChanged(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _oldBlockValue, BlockValue _newBlockValue)
	{
		this.Shape.OnBlockValueChanged(_world, _blockPos, _clrIdx, _oldBlockValue, _newBlockValue);
	}

	public virtual void OnBlockTouched(GameWorld _world, Vector3i _blockPos, int _cIdx, BlockValue _blockValue)
	{
	}

	public virtual int DamageBlock(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, float _damagePoints, int _entityId)
    {
		// Zero or negative damage changes nothing and fires no damage delegates.
		if (_damagePoints <= 0f)
        {
			return _blockValue.damage;
        }

        // Damage is summed as a float. For example, stored damage 10 plus 2.7 points gives 12.7,
        // and that total is compared against MaxDamage.
        float removeHealth = _blockValue.damage;
		removeHealth += _damagePoints;

		ChunkCluster chunkCluster = _world.ChunkClusters[_clrIdx];
		if (chunkCluster != null)
        {
			// Listeners get the points of this hit truncated to int, not the new total.
			chunkCluster.InvokeOnBlockDamagedDelegates(_blockPos, _blockValue, (int)_damagePoints, _entityId);
        }
		if (removeHealth >= BlockConstants.MaxDamage)
        {
			// The destroy hook runs while the old block is still in place, before it is replaced.
			this.OnBlockDestroyed(_world, _clrIdx, _blockPos, _blockValue, _entityId);
			if (this.DowngradeBlockName != null)
            {
				// An unknown downgrade name resolves to Air. The replacement keeps the old
				// rotation and meta.
				BlockValue downgradeBlockValue = Block.GetBlockValueByName(this.DowngradeBlockName);
				downgradeBlockValue.rotation = _blockValue.rotation;
				downgradeBlockValue.meta = _blockValue.meta;
				_world.SetBlockRPC(_clrIdx, _blockPos, downgradeBlockValue);
            }
            else
            {
				_world.SetBlockRPC(_clrIdx, _blockPos, BlockValue.Air);
            }

            // The effect uses the old block value, the light at the position and the top face's
            // color.
            OnBlockDestroyedEffect(_world, _blockValue, _blockPos, _world.GetLightBrightness(_blockPos), GetTextureColor(_blockValue, BlockFace.Top), _entityId);
            if (!_world.IsEditor())
            {
                // Drops use the definition for the value's type, not necessarily this instance. A
                // lifetime of 0 makes DropItems use the item's default, and true means a block
                // with no Destroy entries drops itself.
                BlocksById[_blockValue.type].DropItems(_world, _blockValue, EnumDropEvent.Destroy, 1f, World.blockToTransformPos(_blockPos), new Vector3(0.5f, 0f, 0.5f), 0f, _entityId, true);
            }
            // A downgraded block returns 0 because the new block starts undamaged; a removed block
            // returns MaxDamage.
            return (this.DowngradeBlockName != null) ? 0 : BlockConstants.MaxDamage;
        }

        // The total is truncated into the byte, so 12.7 is stored as 12. Adding 0.4 to 10 leaves
        // 10, and then no RPC is sent.
        if (_blockValue.damage != (byte)removeHealth)
        {
            _blockValue.damage = (byte)removeHealth;
            _world.SetBlockRPC(_clrIdx, _blockPos, _blockValue);
        }

        return _blockValue.damage;
    }

	/// <summary>
	/// Entries build up in order per event and are never merged, so adding the same item twice
	/// makes two independent rolls.
	/// </summary>
	public void AddItemToDrop(EnumDropEvent _eEvent, string _name, int _minCount, int _maxCount, float _prob)
	{
		List<Block.DropEntry> list = (!this.itemsToDrop.ContainsKey(_eEvent)) ? null : this.itemsToDrop[_eEvent];
		if (list == null)
		{
			list = new List<Block.DropEntry>();
			this.itemsToDrop[_eEvent] = list;
		}
		list.Add(new Block.DropEntry(_name, _minCount, _maxCount, _prob));
	}

	/// <summary>
	/// True once any entry has been added for the event, even if every entry's chance is 0.
	/// </summary>
	public bool HasItemsToDrop(EnumDropEvent _eEvent)
	{
		return this.itemsToDrop.ContainsKey(_eEvent);
	}

	public void DropItems(GameWorld _world, BlockValue _blockValue, EnumDropEvent _eEvent, float _overallProb, Vector3 _dropPos, Vector3 _randomPosAdd, float _lifetime, int _entityId, bool _bGetSameItemIfNoneFound)
	{
        // The buffer belongs to the definition and is reused across calls, so it holds only this
        // call's results.
        this.dropBuffer.Clear();

        List<Block.DropEntry> list;
        if (!this.itemsToDrop.TryGetValue(_eEvent, out list))
        {
            // Used when no entries exist for the event: the block's own item, count 1, with no
            // per-entry chance roll.
            if (_bGetSameItemIfNoneFound)
            {
                ItemValue itemValue = _blockValue.ToItemValue();
                this.dropBuffer.Add(new InventoryField(itemValue, 1));
            }
        }
        else
        {
            foreach (Block.DropEntry current in list)
            {
                // Unity's integer Range excludes its upper bound, hence the +1: Min 1 and Max 3
                // give 1, 2 or 3.
                int num = UnityEngine.Random.Range(current.MinCount, current.MaxCount + 1);
                if (num > 0)
                {
                    // "*" stands for the block's own item. Names the item table doesn't know,
                    // which resolve to ItemValue.None, are skipped.
                    ItemValue itemValue2 = (!current.ItemName.Equals("*")) ? ItemBase.GetItem(current.ItemName) : _blockValue.ToItemValue();
                    // An entry is kept when its chance beats a uniform roll; chance 0.25 keeps it
                    // on about a quarter of calls.
                    if (!itemValue2.Equals(ItemValue.None) && current.Probability > UnityEngine.Random.value)
                    {
                        this.dropBuffer.Add(new InventoryField(itemValue2, num));
                    }
                }
            }
        }
        for (int i = 0; i < this.dropBuffer.Count; i++)
        {
            // An overall chance of 0.999 or more skips the roll. Below that, each buffered stack
            // is rolled on its own.
            if (_overallProb >= 0.999f || UnityEngine.Random.value < _overallProb)
            {
                // A lifetime of 0.001 or less means the item type's own drop lifetime is used.
                _world.GetGameManager().DropEntityItemServer((int)this.dropBuffer[i].itemValue.rawData, this.dropBuffer[i].count, _dropPos, Vector3.zero, _randomPosAdd, (_lifetime > 0.001f) ? _lifetime : ItemBase.list[(int)this.dropBuffer[i].itemValue.type].GetLifetimeOnDrop(), _entityId);
            }
        }
    }

	public float GetDurability()
	{
		return this.Material.Durability;
	}

	public virtual void OnExplosionDamage(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, int _playerThatStartedExpl)
	{
		// Only notifies damage listeners with MaxDamage; this base version does not change or
		// remove the block.
		ChunkCluster chunkCluster = _world.ChunkClusters[_clrIdx];
		if (chunkCluster != null)
		{
			chunkCluster.InvokeOnBlockDamagedDelegates(_blockPos, _blockValue, BlockConstants.MaxDamage, _playerThatStartedExpl);
		}
	}

	public virtual void OnBlockUpdated(GameWorld _world, Vector3i _blockPos, BlockValue _blockValue)
	{
	}

	public virtual bool CanPlaceAt(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue)
	{
		// Placement is allowed over air, replaceable materials or liquids.
		int blockType = _world.GetBlock(_clrIdx, _blockPos).type;
		return blockType == 0 || Block.BlocksById[blockType].Material.CanBeReplaced || Block.BlocksById[blockType].Material.IsLiquid;
	}

	public virtual void CheckFalling(GameWorld _world, int _x, int _y, int _z, BlockValue _blockValue, Entity2 entity)
	{
		// Falling is only decided where the world is not remote and physics is active.
		if (!_world.IsRemote() && GameManager.bPhysicsActive)
		{
			byte stability = _world.GetStability(_x, _y, _z);
			// The threshold is the entity's weight over 10: weight 50 gives 5, so stability 4
			// starts a fall when IsSupportedBelow is also true.
			if ((float)stability < entity.GetWeight() / 10f && Block.IsSupportedBelow(_world, _x, _y, _z))
			{
				_world.AddFallingBlock(_x, _y, _z, true);
			}
		}
	}

	public virtual BlockValue OnBlockHit(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _ea)
	{
		return _blockValue;
	}

	public virtual BlockValue GetPickupResult(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _ea)
	{
        // With no alternate names the same block value comes back. An unknown alternate name
        // resolves to Air.
        string text = this.RandomPlaceAltBlockName;
		return text.IsEmpty<char>() ? _blockValue : Block.GetBlockValueByName(text);
	}

	public virtual void OnPlayerStep(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _ea)
	{
	}

    public virtual void OnBlockDestroyed(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, int _entityId)
    {
    }

	public virtual bool TryPickup(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _player)
	{
		if (!this.CanPickUp)
		{
			return false;
		}
		// The item is the configured PickupItemName or the block's own item. A PickupAltBlockName
		// then replaces either one.
		InventoryField inventoryField = new InventoryField((this.PickupItemName == null) ? _blockValue.ToItemValue() : ItemBase.GetItem(this.PickupItemName), 1);
		inventoryField = ((this.PickupAltBlockName == null) ? inventoryField : new InventoryField(Block.GetBlockValueByName(this.PickupAltBlockName).ToItemValue(), 1));
		// The stack goes into the crafting UI's bag and quick-access grids. If that call returns
		// false, nothing else happens and the block stays.
		if (NGuiInvGrid.TransferItemStackToBagAndBeltNoUpdate(NGuiInvGridCrafting.Instance.uiBag, NGuiInvGridCrafting.Instance.uiQuickAccess, ref inventoryField, null, null))
		{
			NGuiInvGridCrafting.Instance.uiBag.UpdateContent();
			NGuiInvGridCrafting.Instance.uiQuickAccess.UpdateContent();
			_player.PlayOneShot("item_pickup");
			// On success the block becomes air. Whatever is left of the stack after the transfer
			// is dropped at the player.
			_world.SetBlockRPC(_blockPos, BlockValue.Air);
			if (!inventoryField.IsEmpty())
			{
				_world.GetGameManager().DropEntityItemServer((int)inventoryField.itemValue.rawData, inventoryField.count, _player.GetPosition(), Vector3.zero, new Vector3(0.5f, 0f, 0.5f), BlockConstants.DroppedItemLifetime, _player.BelongsPlayerId);
				_player.PlayOneShot("itemdropped");
			}
			return true;
		}
		return false;
	}

	public virtual bool CanFallThrough(GameWorld _world, int _x, int _y, int _z, BlockValue _blockValue, Entity2 entity)
    {
		return false;
    }

	public virtual bool IsPickable(GameWorld _world, int _clrIdx, Vector3i _blockPos, BlockValue _blockValue)
	{
		return true;
	}

	public Block SetBlockName(string _blockName)
	{
		this.SetBlockNameForMeta(0, _blockName);
		return this;
	}

	public Block SetBlockNameForMeta(byte _metadata, string _blockName)
	{
		// Only the low three bits select a slot, so metadata 9 names slot 1.
		this.blockNames[(int)(_metadata & 7)] = _blockName;
		return this;
	}

	public string GetBlockName()
	{
		return this.blockNames[0];
	}

	public virtual string GetBlockNameForTexture(byte _textureInstance)
	{
		return this.blockNames[_textureInstance & 7];
	}

	public void SetInstanceColor(int _instance, Color _color)
	{
		// Sixteen instance slots; an index outside 0..15 throws IndexOutOfRangeException.
		this.instanceColors[_instance] = _color;
	}

	public Color GetInstanceColor(int _instance)
	{
		return this.instanceColors[_instance];
	}

	public void SetTextureId2(int _instance, int _textureId)
	{
		// Texture instances are created on first use. SetTextureId2 sets one id for the whole
		// instance, while SetTextureIdForSide below sets one face.
		if (this.textureInstances[_instance] == null)
		{
			this.textureInstances[_instance] = new TextureInstance();
		}
		this.textureInstances[_instance].SetTextureId(_textureId);
	}

	public void SetTextureIdForSide(int _instance, BlockFace _side, int _textureId)
	{
		if (this.textureInstances[_instance] == null)
		{
			this.textureInstances[_instance] = new TextureInstance();
		}
		this.textureInstances[_instance].SetTextureId(_side, _textureId);
	}

	public int GetTextureId(BlockValue _blockValue, BlockFace _side)
	{
		// The value's texture byte picks one of 16 instances; -1 means no texture was set for that
		// instance.
		TextureInstance textureInstance = this.textureInstances[_blockValue.texture];
		if (textureInstance != null)
		{
			return textureInstance.GetTextureId(_blockValue, _side);
		}
		return -1;
	}

	public BlockMaterial GetMaterialForSide(BlockValue _blockValue, BlockFace _side)
	{
		BlockMaterial material = null;
		int num = this.GetTextureId(_blockValue, _side);
		// The material stored with the atlas entry for that face wins when present. Otherwise it
		// falls back to the material of the value's type.
		if (num != -1 && MeshDescription.meshes[this.Shape.meshIndex].TextureAtlas.uvMapping.Length > num)
		{
			material = MeshDescription.meshes[this.Shape.meshIndex].TextureAtlas.uvMapping[num].material;
		}
		if (material == null)
		{
			material = Block.BlocksById[_blockValue.type].Material;
		}
		return material;
	}

	public string GetMaterialTexture(BlockValue _blockValue, BlockFace _side)
	{
		// Particle category wins over surface category. Null means neither is set.
		BlockMaterial material = this.GetMaterialForSide(_blockValue, _side);
		if (material != null && material.ParticleCategory != null)
		{
			return material.ParticleCategory;
		}
		if (material != null && material.SurfaceCategory != null)
		{
			return material.SurfaceCategory;
		}
		return null;
	}

	public string GetDefaultTexture(BlockValue _blockValue)
	{
		// Looks only at the block's main material: destroy particle name first, then particle
		// category, then surface category.
		if (this.Material.ParticleDestroyName != null)
		{
			return this.Material.ParticleDestroyName;
		}
		if (this.Material.ParticleCategory != null)
		{
			return this.Material.ParticleCategory;
		}
		if (this.Material.SurfaceCategory != null)
		{
			return this.Material.SurfaceCategory;
		}
		return null;
	}

	public Color GetTextureColor(BlockValue _blockValue, BlockFace _side)
	{
		TextureAtlas atlas = MeshDescription.meshes[this.Shape.meshIndex].TextureAtlas;
		int num = this.GetTextureId(_blockValue, _side);
		// Falls back from the atlas entry's color to the instance color unless that equals
		// Color.black, then to gray.
		if (num != -1 && atlas.uvMapping.Length > num)
		{
			return atlas.uvMapping[num].color;
		}
		if (this.instanceColors[_blockValue.texture] != Color.black)
		{
			return this.instanceColors[_blockValue.texture];
		}
		return Color.gray;
	}

	public Color GetShadedColor(BlockValue _blockValue, Vector3 _normal, int _yPos)
	{
		Color color;
		if (!this.hasMapColor)
		{
			// A normal tilted more than 0.5 toward x or z counts as a wall and takes the South
			// face color; anything else takes the Top color.
			if (_normal.x > 0.5f || _normal.z > 0.5f || _normal.x < -0.5f || _normal.z < -0.5f)
			{
				color = this.GetTextureColor(_blockValue, BlockFace.South);
			}
			else
			{
				color = this.GetTextureColor(_blockValue, BlockFace.Top);
			}
		}
		else
		{
			color = this.mapColor;
		}
		float b = this.mapSpecular;
		if (this.hasMapColor2 && this.mapElevMinMax.y != this.mapElevMinMax.x)
		{
			// t is how far the height sits between the two elevations: min 10, max 30 and y 20
			// give 0.5, and specular 0.8 drops to 0.55. Above max, Color.Lerp stops at Map.Color2
			// while the specular keeps falling to 0.
			float num = (float)GameUtils.MaxInt(_yPos - this.mapElevMinMax.x, 0) / (float)(this.mapElevMinMax.y - this.mapElevMinMax.x);
			color = Color.Lerp(this.mapColor, this.mapColor2, num);
            b = GameUtils.MaxFloat(b - num * 0.5f, 0f);
		}
		if (!this.Material.IsLiquid)
		{
			// The factor works out to (z+1)(x+1)/2, so color is scaled by 0.5 plus that. An up
			// normal (0,1,0) keeps the color, x = 1 gives 1.5 (clamped) and x = -1 gives 0.5.
			float num2 = (_normal.z + 1f) / 2f * (_normal.x + 1f) / 2f;
			num2 *= 2f;
			color = GameUtils.ClampColor(color * 0.5f + color * num2);
		}
		// Alpha carries the specular value rather than opacity, and is set after clamping.
		color.a = b;
		return color;
	}

	public virtual byte[] GetActiveMetadataIndices()
	{
		// Two passes: count the named slots, then fill them in ascending order. Names in slots 0
		// and 3 give [0, 3].
		int num = 0;
		foreach (string array in this.blockNames)
		{
			if (array != null)
			{
				num++;
			}
		}
		byte[] array2 = new byte[num];
		num = 0;
		for (byte b = 0; b < this.blockNames.Length; b++)
		{
			if (this.blockNames[(int)b] != null)
			{
				array2[num++] = b;
			}
		}
		return array2;
	}

	public bool HasBlockName(int _texInst)
	{
		return _texInst >= 0 && _texInst < this.blockNames.Length && this.blockNames[_texInst] != null;
	}

	// Whether entities climb it: the block property IsClimbable.
	public bool IsClimbable
	{
		get { return this.Properties.Values.ContainsKey("IsClimbable") && bool.Parse(this.Properties.Values["IsClimbable"]); }
	}

	public static bool IsNotAir(BlockValue _blockValue)
	{
		return !_blockValue.Equals(BlockValue.Air);
	}

	public virtual bool IsTicking()
	{
		return false;
	}

	public bool HasTag(BlockTags _tag)
	{
		// An exact equality test on the whole Tags value, not a bit test.
		return this.Tags == _tag;
	}

	public virtual string GetActivationText(GameWorld _world, BlockValue _blockValue, Vector3i _blockPos, EntityAlive _entityFocusing)
	{
		if (!this.CanPickUp)
		{
			return null;
		}
		// The placeholder is left for the caller to fill with the key binding.
		return "Press <{0}> to pick up";
	}

	public virtual void OnBlockDestroyedEffect(GameWorld _world, BlockValue _blockValue, Vector3i _blockPos, float _lightValue, Color _color, int _entityIdThatCaused)
	{
		BlockMaterial material = this.GetMaterialForSide(_blockValue, BlockFace.Top);
		string text = this.GetDefaultTexture(_blockValue);
		// The particle name is "blockdestroy_" plus the default texture. It is spawned half a
		// block above the block's transform position.
		if (text != null && material.SurfaceCategory != null)
		{
			_world.GetGameManager().SpawnParticleEffect(new ParticleEffect("blockdestroy_" + text, World.blockToTransformPos(_blockPos) + new Vector3(0f, 0.5f, 0f), _lightValue, _color, this.Material.SurfaceCategory + "destroy", null, true), false, _entityIdThatCaused);
		}
	}

	public static BlockValue GetBlockValueByName(string _blockName)
	{
		// Ids are scanned from lowest up and name slots from 0, so when two blocks share a name
		// the lowest id wins. Placeholders are skipped, matching is exact and case-sensitive, and
		// no match gives Air.
		for (int i = 0; i < Block.BlocksById.Length; i++)
		{
			if (Block.BlocksById[i] != null && !(Block.BlocksById[i] is BlockPlaceholder))
			{
				for (int j = 0; j < Block.BlocksById[i].blockNames.Length; j++)
				{
					if (Block.BlocksById[i].blockNames[j] != null)
					{
						if (Block.BlocksById[i].blockNames[j].Equals(_blockName))
						{
							return new BlockValue
							{
								type = i,
								texture = (byte)j
							};
						}
					}
				}
			}
		}
		return BlockValue.Air;
	}

	public BlockValue GetBlockValueFromProperty(string _propValue)
	{
		BlockValue result = BlockValue.Air;
		if (!this.Properties.Values.ContainsKey(_propValue))
		{
			// Both a missing property and a name that resolves to Air are load errors and throw.
			throw new Exception("You need to specify a property with name '" + _propValue + "' for the block id " + this.BlockId);
		}
		result = Block.GetBlockValueByName(this.Properties.Values[_propValue]);
		if (result.Equals(BlockValue.Air))
		{
			throw new Exception("Block with name '" + this.Properties.Values[_propValue] + "' not found!");
		}
		return result;
	}

	public virtual bool IsSolidForPlacement()
	{
		return true;
	}

	public virtual BlockActivationCommand[] GetActivationCommands(GameWorld _world, BlockValue _blockValue, Vector3i _blockPos, EntityAlive _entityFocusing)
	{
		if (this.CanPickUp)
		{
			// The same array instance is returned on every call, with its first entry re-enabled
			// each time.
			this.activationCommands[0].enabled = true;
			return this.activationCommands;
		}
		return new BlockActivationCommand[0];
	}

	public virtual bool TryExecuteActivation(int _indexInBlockActivationCommands, GameWorld _world, int _cIdx, Vector3i _blockPos, BlockValue _blockValue, EntityAlive _player)
	{
		if (_indexInBlockActivationCommands == 0)
		{
			// Reports the command as handled even when the pickup itself returns false.
			this.TryPickup(_world, _cIdx, _blockPos, _blockValue, _player);
			return true;
		}
		return false;
	}

	public virtual BlockValue OnRandomTick(BlockValue _blockValue, System.Random _random)
	{
		return _blockValue;
	}

	public virtual void RenderDecorations(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, MeshBuilder[] _meshes)
	{
		this.Shape.renderDecorations(_blockValue, _drawPos, _vertices, _lightingAround, _meshes);
	}
	public const int Flag1 = 1;
	public const int Flag2 = 2;
	public const int Flag4 = 4;
	public const int Flag8 = 8;
	public const int Flag16 = 16;
	public const int Flag32 = 32;
	public const int MaxMask = 255;
	public const int MaxMaskAlt = 255;
	public const int BaseLevel = 0;
	public const int FirstLevel = 1;
	public const int SecondLevel = 2;
	public const int ThirdLevel = 4;
	public const int FourthLevel = 8;
	public const int FifthLevel = 16;
	/// <summary>
	/// Shared by every block, like the id tables below.
	/// </summary>
	public static byte CachedFlags;
	public static Block[] BlocksById;
	public static int[] BlockHardnessById;
	/// <summary>
	/// Per-id light in 0..15, written by SetLightValue and read by GetBlockLight.
	/// </summary>
	private static byte[] BlockLightById;
	public int BlockId;
	/// <summary>
	/// Indexed by BlockValue.texture; slots stay null until a texture id is set.
	/// </summary>
	private TextureInstance[] textureInstances = new TextureInstance[16];
	private Color[] instanceColors = new Color[16];
	public DynamicProperties Properties;
	public BlockShape Shape;
	public int BehaviorFlags;
	public BlockValue SiblingBlockValue;
	public BlockTags Tags;
	public BlockSoundSet SoundSet;
	public float LpHardnessScale;
	public float ScaleFactor;
	public bool CanPickUp;
	public string PickupItemName;
	public string PickupAltBlockName;
	public byte MovementBlockMode;
	public int FuelValue;
	public int Weight;
	public bool CanEntitiesSpawnOn;
	public string IndexName;
	public bool CanDecorateOnSlopes;
	public bool IsTerrainDecoration;
	public int BigDecorationRadius;
	public int SmallDecorationRadius;
	public string DowngradeBlockName;
	protected Dictionary<EnumDropEvent, List<Block.DropEntry>> itemsToDrop = new Dictionary<EnumDropEvent, List<Block.DropEntry>>();
	public string GroupName;
	public string CustomIconName;
	public bool ShowPlacementWireframe;
	/// <summary>
	/// Eight slots, matching the &amp; 7 mask in the name setters and getters.
	/// </summary>
	private string[] blockNames = new string[8];
	/// <summary>
	/// Single "take" command used for pickup; entry 0 is what TryExecuteActivation treats as
	/// pickup.
	/// </summary>
	private BlockActivationCommand[] activationCommands = new BlockActivationCommand[]
	{
		new BlockActivationCommand("take", "pickup", false)
	};
	private List<InventoryField> dropBuffer = new List<InventoryField>();
	protected static string PropCanPickup = "CanPickup";
	protected static string PropPickupAltBlockValue = "PickupAltBlockValue";
	protected static string PropPlaceAltBlockValue = "PlaceAltBlockValue";
	protected static string PropSiblingBlock = "SiblingBlock";
	protected static string PropFuelValue = "FuelValue";
	protected static string PropWeight = "Weight";
	protected static string PropCanEntitiesSpawnOn = "CanEntitiesSpawnOn";
	protected static string PropIndexName = "IndexName";
	protected static string PropCanDecorateOnSlopes = "CanDecorateOnSlopes";
	protected static string PropIsTerrainDecoration = "IsTerrainDecoration";
	protected static string PropBigDecorationRadius = "BigDecorationRadius";
	protected static string PropSmallDecorationRadius = "SmallDecorationRadius";
	protected static string PropDowngradeBlock = "DowngradeBlock";
	protected static string PropLPScale = "LPHardnessScale";
	protected static string PropMapColor = "Map.Color";
	protected static string PropMapColor2 = "Map.Color2";
	protected static string PropMapSpecular = "Map.Specular";
	protected static string PropMapElevMinMax = "Map.ElevMinMax";
	protected static string PropGroupName = "Group";
	protected static string PropCustomIcon = "CustomIcon";
	public static int BlockBufferSize = 4096;
	/// <summary>
	/// Length of BlocksById and the hardness and light tables, so valid ids run from 0 to 4999.
	/// </summary>
	public static int MaxBlockIds = 5000;
	public static bool ShowDebugBounds = false;
	public static float DefaultHardness = 62.88f;
	public static int DefaultStepLimit = 5;
	public static float DefaultDropLifetime = 30f;
	public static float MaxLightLevel = 15f;
	public BlockMaterial Material;
	private string[] placeAltBlockNames;
	/// <summary>
	/// One list shared by all blocks for CollectIntersectingBounds, which clears it on each call.
	/// </summary>
	protected static List<Bounds> staticList_IntersectRayWithBlockList = new List<Bounds>();
	private Color mapColor;
	private bool hasMapColor;
	private Color mapColor2;
	private bool hasMapColor2;
	private float mapSpecular;
	private Vector2i mapElevMinMax;
	private bool forceEnabled;

	/// <summary>
	/// One possible drop: a count range, a chance compared with a uniform roll, and an item name
	/// where "*" means the block itself.
	/// </summary>
	protected struct DropEntry
	{
		public string ItemName;
		public int MinCount;
		public int MaxCount;
		public float Probability;

		public DropEntry(string _name, int _minCount, int _maxCount, float _prob)
		{
			this.ItemName = _name;
			this.MinCount = _minCount;
			this.MaxCount = _maxCount;
			this.Probability = _prob;
		}
	}
}
