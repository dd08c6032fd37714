/*
 * Describes a triangular-prism wedge block. Its shape is built once from six local vertices and
 * two boxes that approximate it, then placed in the world by a rotation code. GetRotation turns
 * each code into a quaternion. renderFull, renderDecorations and renderFace use the same code to
 * choose the vertices, UV rects and light samples for the slope, the two triangular ends and the
 * two square faces. isRenderFace and getFacesDrawnFullBitfield give per-rotation face information,
 * Rotate and MirrorY map one code to another, and movement is always blocked with a fixed step
 * height.
 */
using UnityEngine;

public class BlockShapeWedged : BlockShapeRotatedAbstract
{
	public BlockShapeWedged()
	{
		// Every wedge starts with back-face culling and shadow casting switched off.
		this.cullBackFaces = false;
		this.castsShadow = false;
	}
    protected override void createVertices()
    {
        // These are the six corners of a prism. Corners 0, 1 and 2 form the right triangle (0,0),
        // (0,1), (1,0) at z = 0, and 3, 4 and 5 repeat it at z = 1. So 1-2-5-4 is the slope along
        // y = 1 - x, 2-0-3-5 is the bottom and 0-1-4-3 is the west square; renderFull and
        // renderDecorations index these positions directly.
        vertices = new Vector3[6] { new Vector3(0f, 0f, 0f), new Vector3(0f, 1f, 0f), new Vector3(1f, 0f, 0f), new Vector3(0f, 0f, 1f), new Vector3(0f, 1f, 1f), new Vector3(1f, 0f, 1f) };
    }

    protected override void createBoundingBoxes()
    {
        // Two boxes stand in for the slope as steps. Read as corner pairs, x 0–0.5 rises to 0.75
        // and x 0.5–1 rises to 0.25. These are the slope heights y = 1 - x at each half's midpoint
        // (x = 0.25 gives 0.75, x = 0.75 gives 0.25), and both boxes run the full depth in z.
        boundsArr = new Bounds[] { BoundsUtils.fromOriginCube(0.0f, 0f, 0f, 0.5f, 0.75f, 1f), BoundsUtils.fromOriginCube(0.5f, 0f, 0f, 1f, 0.25f, 1f) };
    }

	/// <summary>
	/// Draws one face slot from the four corners in _vertices. Where the current rotation puts a
	/// triangular end on that face, only three corners are emitted as a triangle and the method
	/// returns. Every other combination falls through to a full quad, and all branches share the
	/// block value's light UV rect.
	/// </summary>
	public override void renderFace(BlockValue _blockValue, Vector3 _drawPos, BlockFace _face, Vector3[] _vertices, Color[] _colors, MeshBuilder[] _meshes, bool _bWaterLevelReached)
	{
		var _type = _blockValue.rotation;
		var _uvs = BlockUvHelper.GetLightUvRect(_blockValue);

		switch (_type)
		{
			// In rotations 0–3 the triangular ends land on a horizontal pair of faces: North/South
			// for 0 and 2, West/East for 1 and 3. One end uses corners 0-1-2 with the North rect
			// as-is; the other uses 3-0-1 with the South rect flipped.
			case 0x0:if (_face == BlockFace.North)
				{
					Rect resultUVs = Block.BlocksById[_blockValue.type].GetUVRect(textureId, BlockFace.North, _vertices, _blockValue);
					_meshes[this.textureId].AddTriangle(_vertices[0], _colors[0], _vertices[1], _colors[1], _vertices[2], _colors[2], resultUVs, _uvs, true);
					return;
				}
				if (_face == BlockFace.South)
				{
					Rect resultUVs1 = Block.BlocksById[_blockValue.type].GetUVRect(textureId, BlockFace.South, _vertices, _blockValue);
					// This flips the rect vertically by moving its origin to the far edge and
					// negating the height. For example, y = 0.25, height = 0.5 becomes y = 0.75,
					// height = -0.5, covering the same band in the opposite direction.
					resultUVs1.y = resultUVs1.y + resultUVs1.height;
					resultUVs1.height = resultUVs1.height * -1f;
					_meshes[this.textureId].AddTriangle(_vertices[3], _colors[3], _vertices[0], _colors[0], _vertices[1], _colors[1], resultUVs1, _uvs, false);
					return;
				}
				break;
			// This is the rotation-0 pattern turned a quarter, so the ends sit on West and East
			// and the flipped South rect goes to West.
			case 0x1:if (_face == BlockFace.West)
				{
					Rect rect = Block.BlocksById[_blockValue.type].GetUVRect(textureId, BlockFace.South, _vertices, _blockValue);
					rect.y = rect.y + rect.height;
					rect.height = rect.height * -1f;
					_meshes[this.textureId].AddTriangle(_vertices[3], _colors[3], _vertices[0], _colors[0], _vertices[1], _colors[1], rect, _uvs, false);
					return;
				}
				if (_face == BlockFace.East)
				{
					Rect resultUVs2 = Block.BlocksById[_blockValue.type].GetUVRect(textureId, BlockFace.North, _vertices, _blockValue);
					_meshes[this.textureId].AddTriangle(_vertices[0], _colors[0], _vertices[1], _colors[1], _vertices[2], _colors[2], resultUVs2, _uvs, true);
					return;
				}
				break;
			case 0x2:if (_face == BlockFace.North)
				{
					Rect rect1 = Block.BlocksById[_blockValue.type].GetUVRect(textureId, BlockFace.South, _vertices, _blockValue);
					rect1.y = rect1.y + rect1.height;
					rect1.height = rect1.height * -1f;
					_meshes[this.textureId].AddTriangle(_vertices[3], _colors[3], _vertices[0], _colors[0], _vertices[1], _colors[1], rect1, _uvs, false);
					return;
				}
				if (_face == BlockFace.South)
				{
					Rect resultUVs3 = Block.BlocksById[_blockValue.type].GetUVRect(textureId, BlockFace.North, _vertices, _blockValue);
					_meshes[this.textureId].AddTriangle(_vertices[0], _colors[0], _vertices[1], _colors[1], _vertices[2], _colors[2], resultUVs3, _uvs, true);
					return;
				}
				break;
			case 0x3:if (_face == BlockFace.West)
				{
					Rect resultUVs4 = Block.BlocksById[_blockValue.type].GetUVRect(textureId, BlockFace.North, _vertices, _blockValue);
					_meshes[this.textureId].AddTriangle(_vertices[0], _colors[0], _vertices[1], _colors[1], _vertices[2], _colors[2], resultUVs4, _uvs, true);
					return;
				}
				if (_face == BlockFace.East)
				{
					Rect rect2 = Block.BlocksById[_blockValue.type].GetUVRect(textureId, BlockFace.South, _vertices, _blockValue);
					rect2.y = rect2.y + rect2.height;
					rect2.height = rect2.height * -1f;
					_meshes[this.textureId].AddTriangle(_vertices[3], _colors[3], _vertices[0], _colors[0], _vertices[1], _colors[1], rect2, _uvs, false);
					return;
				}
				break;
			// In rotations 4–7 the ends face Top and Bottom. These branches take unflipped rects
			// from BlockUvHelper.GetFaceUvRect, and each rotation picks its own corner triples, so
			// the triangle covers a different half of the face.
			case 0x4:if (_face == BlockFace.Top)
				{
					_meshes[this.textureId].AddTriangle(_vertices[3], _colors[3], _vertices[0], _colors[0], _vertices[1], _colors[1], BlockUvHelper.GetFaceUvRect(textureId, _blockValue, BlockFace.South), _uvs, false);
					return;
				}
				else if (_face == BlockFace.Bottom)
				{
					_meshes[this.textureId].AddTriangle(_vertices[0], _colors[0], _vertices[1], _colors[1], _vertices[2], _colors[2], BlockUvHelper.GetFaceUvRect(textureId, _blockValue, BlockFace.North), _uvs, true);
					return;
				}
				break;
			case 0x5:if (_face == BlockFace.Top)
				{
					_meshes[this.textureId].AddTriangle(_vertices[2], _colors[2], _vertices[3], _colors[3], _vertices[0], _colors[0], BlockUvHelper.GetFaceUvRect(textureId, _blockValue, BlockFace.South), _uvs, false);
					return;
				} else if (_face == BlockFace.Bottom)
				{
					_meshes[this.textureId].AddTriangle(_vertices[1], _colors[1], _vertices[2], _colors[2], _vertices[3], _colors[3], BlockUvHelper.GetFaceUvRect(textureId, _blockValue, BlockFace.North), _uvs, true);
					return;
				}
				break;
			case 0x6:if (_face == BlockFace.Top)
				{
					_meshes[this.textureId].AddTriangle(_vertices[1], _colors[1], _vertices[2], _colors[2], _vertices[3], _colors[3], BlockUvHelper.GetFaceUvRect(textureId, _blockValue, BlockFace.North), _uvs, true);
					return;
				} else if (_face == BlockFace.Bottom)
				{
					_meshes[this.textureId].AddTriangle(_vertices[2], _colors[2], _vertices[3], _colors[3], _vertices[0], _colors[0], BlockUvHelper.GetFaceUvRect(textureId, _blockValue, BlockFace.South), _uvs, false);
					return;
				}
				break;
			case 0x7:if (_face == BlockFace.Top)
				{
					_meshes[this.textureId].AddTriangle(_vertices[0], _colors[0], _vertices[1], _colors[1], _vertices[2], _colors[2], BlockUvHelper.GetFaceUvRect(textureId, _blockValue, BlockFace.North), _uvs, true);
					return;
				}
				else if (_face == BlockFace.Bottom)
				{
					_meshes[this.textureId].AddTriangle(_vertices[3], _colors[3], _vertices[0], _colors[0], _vertices[1], _colors[1], BlockUvHelper.GetFaceUvRect(textureId, _blockValue, BlockFace.South), _uvs, false);
					return;
				}
				break;
			// In rotations 8–11 the ends are again on a horizontal pair, built from corner triples
			// 1-2-3 or 0-2-3 with the unflipped North or South rect. Every call here passes false
			// as the last AddTriangle argument, unlike the 0-1-2 triangles above.
			case 0x8: if (_face == BlockFace.North)
				{
					_meshes[this.textureId].AddTriangle(_vertices[1], _colors[1], _vertices[2], _colors[2], _vertices[3], _colors[3], BlockUvHelper.GetFaceUvRect(textureId, _blockValue, BlockFace.North), _uvs, false);
					return;
				}
				if (_face == BlockFace.South)
				{
					_meshes[this.textureId].AddTriangle(_vertices[0], _colors[0], _vertices[2], _colors[2], _vertices[3], _colors[3], BlockUvHelper.GetFaceUvRect(textureId, _blockValue, BlockFace.South), _uvs, false);
					return;
				}
				break;
			case 0x9: if (_face == BlockFace.West)
				{
					_meshes[this.textureId].AddTriangle(_vertices[0], _colors[0], _vertices[2], _colors[2], _vertices[3], _colors[3], BlockUvHelper.GetFaceUvRect(textureId, _blockValue, BlockFace.South), _uvs, false);
					return;
				}
				if (_face == BlockFace.East)
				{
					_meshes[this.textureId].AddTriangle(_vertices[1], _colors[1], _vertices[2], _colors[2], _vertices[3], _colors[3], BlockUvHelper.GetFaceUvRect(textureId, _blockValue, BlockFace.North), _uvs, false);
					return;
				}
				break;
			case 0xa:if (_face == BlockFace.North)
				{
					_meshes[this.textureId].AddTriangle(_vertices[0], _colors[0], _vertices[2], _colors[2], _vertices[3], _colors[3], BlockUvHelper.GetFaceUvRect(textureId, _blockValue, BlockFace.South), _uvs, false);
					return;
				}
				if (_face == BlockFace.South)
				{
					_meshes[this.textureId].AddTriangle(_vertices[1], _colors[1], _vertices[2], _colors[2], _vertices[3], _colors[3], BlockUvHelper.GetFaceUvRect(textureId, _blockValue, BlockFace.North), _uvs, false);
					return;
				}
				break;
			case 0xb:if (_face == BlockFace.West)
				{
					_meshes[this.textureId].AddTriangle(_vertices[1], _colors[1], _vertices[2], _colors[2], _vertices[3], _colors[3], BlockUvHelper.GetFaceUvRect(textureId, _blockValue, BlockFace.North), _uvs, false);
					return;
				}
				if (_face == BlockFace.East)
				{
					_meshes[this.textureId].AddTriangle(_vertices[0], _colors[0], _vertices[2], _colors[2], _vertices[3], _colors[3], BlockUvHelper.GetFaceUvRect(textureId, _blockValue, BlockFace.South), _uvs, false);
					return;
				}
				break;				
		}
		// This is reached for any face that is not a triangular end of the current rotation, and
		// for rotations 12–15, which have no case above. The whole face is drawn as a quad using
		// the block's UV rect for that face.
		Rect faceUVs = block.GetUVRect(textureId, _face, _vertices, _blockValue);
		_meshes[this.textureId].AddQuad(_vertices[0], _colors[0], _vertices[1], _colors[1], _vertices[2], _colors[2], _vertices[3], _colors[3], faceUVs, BlockUvHelper.GetLightUvRect(_blockValue), false);
	}

	/// <summary>
	/// Decides per rotation whether a face is drawn next to a neighbour. The two triangular ends
	/// are drawn only when ischild differs between this block and the neighbour, and the two square
	/// faces are always drawn. The two faces the slope cuts across return false.
	/// </summary>
	public override bool isRenderFace(BlockValue _blockValue, BlockFace _face, BlockValue _adjBlockValue)
	{
		switch (_blockValue.rotation)
		{
			case 0:
				// Example: at rotation 0 with equal ischild values on both blocks, North returns
				// false and nothing is drawn between them.
				if (_face == BlockFace.North || _face == BlockFace.South)
					return _blockValue.ischild != _adjBlockValue.ischild;
				return _face == BlockFace.West || _face == BlockFace.Bottom;
			case 1:
				if (_face == BlockFace.West || _face == BlockFace.East)
					return _blockValue.ischild != _adjBlockValue.ischild;
				return _face == BlockFace.North || _face == BlockFace.Bottom;
			case 2:
				if (_face == BlockFace.North || _face == BlockFace.South)
					return _blockValue.ischild != _adjBlockValue.ischild;
				return _face == BlockFace.East || _face == BlockFace.Bottom;
			case 3:
				if (_face == BlockFace.East || _face == BlockFace.West)
					return _blockValue.ischild != _adjBlockValue.ischild;
				return _face == BlockFace.South || _face == BlockFace.Bottom;
			case 4:
				if (_face == BlockFace.Top || _face == BlockFace.Bottom)
					return _blockValue.ischild != _adjBlockValue.ischild;
				return _face == BlockFace.West || _face == BlockFace.South;
			case 5:
				if (_face == BlockFace.Top || _face == BlockFace.Bottom)
					return _blockValue.ischild != _adjBlockValue.ischild;
				return _face == BlockFace.North || _face == BlockFace.West;
			case 6:
				if (_face == BlockFace.Top || _face == BlockFace.Bottom)
					return _blockValue.ischild != _adjBlockValue.ischild;
				return _face == BlockFace.East || _face == BlockFace.North;
			case 7:
				if (_face == BlockFace.Top || _face == BlockFace.Bottom)
					return _blockValue.ischild != _adjBlockValue.ischild;
				return _face == BlockFace.South || _face == BlockFace.East;
			case 8:
				if (_face == BlockFace.North || _face == BlockFace.South)
					return _blockValue.ischild != _adjBlockValue.ischild;
				return _face == BlockFace.West || _face == BlockFace.Top;
			case 9:
				if (_face == BlockFace.West || _face == BlockFace.East)
					return _blockValue.ischild != _adjBlockValue.ischild;
				return _face == BlockFace.North || _face == BlockFace.Top;
			case 10:
				if (_face == BlockFace.North || _face == BlockFace.South)
					return _blockValue.ischild != _adjBlockValue.ischild;
				return _face == BlockFace.East || _face == BlockFace.Top;
			case 11:
				if (_face == BlockFace.West || _face == BlockFace.East)
					return _blockValue.ischild != _adjBlockValue.ischild;
				return _face == BlockFace.South || _face == BlockFace.Top;
			// Rotations 12–15 report only West and Bottom, the same pair rotation 0 always draws,
			// and never consult the neighbour.
			case 12:
				return _face == BlockFace.West || _face == BlockFace.Bottom;
			case 13:
				return _face == BlockFace.West || _face == BlockFace.Bottom;
			case 14:
				return _face == BlockFace.West || _face == BlockFace.Bottom;
			case 15:
				return _face == BlockFace.West || _face == BlockFace.Bottom;
			// Codes above 15 draw no face.
			default:
				return false;
		}
	}

	/// <summary>
	/// Each nonzero value has exactly two bits set (18 = 16 + 2, 6 = 4 + 2, 17 = 16 + 1). Rotations
	/// 12–15 repeat rotation 0's value, and any other code gives 0.
	/// </summary>
	public override int getFacesDrawnFullBitfield(BlockValue _blockValue)
	{
		switch (_blockValue.rotation)
		{
			case 0:
				return 18;
			case 1:
				return 6;
			case 2:
				return 34;
			case 3:
				return 10;
			case 4:
				return 24;
			case 5:
				return 20;
			case 6:
				return 36;
			case 7:
				return 40;
			case 8:
				return 17;
			case 9:
				return 5;
			case 10:
				return 33;
			case 11:
				return 9;
			case 12:
				return 18;
			case 13:
				return 18;
			case 14:
				return 18;
			case 15:
				return 18;
			default:
				return 0;
		}
	}

    /// <summary>
    /// In effect, code % 4 picks a yaw of 0, 90, 180 or 270 degrees about up. Code / 4 picks the
    /// tilt applied before it: none, 90 about right, 270 about forward, or 180 about forward. Codes
    /// above 15 stay at identity.
    /// </summary>
    public override Quaternion GetRotation(BlockValue _blockValue)
    {
        Quaternion identity = Quaternion.identity;
        switch (_blockValue.rotation)
        {
            case 0:
                break;
            case 1:
                identity = Quaternion.AngleAxis(90f, Vector3.up);
                break;
            case 2:
                identity = Quaternion.AngleAxis(180f, Vector3.up);
                break;
            case 3:
                identity = Quaternion.AngleAxis(270f, Vector3.up);
                break;
            case 4:
                identity = Quaternion.AngleAxis(90f, Vector3.right);
                break;
            case 5:
                // In a product A * B the right-hand factor acts on a vector first. So here the
                // wedge is tipped 90 degrees about right and then yawed 90 about up; swapping the
                // factors would give a different orientation.
                identity = Quaternion.AngleAxis(90f, Vector3.up) * Quaternion.AngleAxis(90f, Vector3.right);
                break;
            case 6:
                identity = Quaternion.AngleAxis(180f, Vector3.up) * Quaternion.AngleAxis(90f, Vector3.right);
                break;
            case 7:
                identity = Quaternion.AngleAxis(270f, Vector3.up) * Quaternion.AngleAxis(90f, Vector3.right);
                break;
            case 8:
                identity = Quaternion.AngleAxis(270f, Vector3.forward);
                break;
            case 9:
                identity = Quaternion.AngleAxis(90f, Vector3.up) * Quaternion.AngleAxis(270f, Vector3.forward);
                break;
            case 10:
                identity = Quaternion.AngleAxis(180f, Vector3.up) * Quaternion.AngleAxis(270f, Vector3.forward);
                break;
            case 11:
                identity = Quaternion.AngleAxis(270f, Vector3.up) * Quaternion.AngleAxis(270f, Vector3.forward);
                break;
            case 12:
                identity = Quaternion.AngleAxis(180f, Vector3.forward);
                break;
            case 13:
                identity = Quaternion.AngleAxis(90f, Vector3.up) * Quaternion.AngleAxis(180f, Vector3.forward);
                break;
            case 14:
                identity = Quaternion.AngleAxis(180f, Vector3.up) * Quaternion.AngleAxis(180f, Vector3.forward);
                break;
            case 15:
                identity = Quaternion.AngleAxis(270f, Vector3.up) * Quaternion.AngleAxis(180f, Vector3.forward);
                break;
            default:
                break;
        }
        return identity;
    }

    /// <summary>
    /// Draws only the sloped quad through corners 1, 2, 5 and 4, lit by the Top sample for this
    /// rotation. It rotates the shape's own vertices to _drawPos rather than using the caller's
    /// corners. The Top rect comes already rotated for the code, and the branches below change only
    /// the corner order and which UV corner each corner gets.
    /// </summary>
    public override void renderDecorations(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _v, LightingAround _lightingAround, MeshBuilder[] _meshes)
    {
        MeshBuilder _meshDescription = _meshes[textureId];
        Rect _uvs = BlockUvHelper.GetLightUvRect(_blockValue);
        Vector3[] array = rotateVertices(vertices, _drawPos, _blockValue);
        Color _c = lightTop(_blockValue.rotation, _lightingAround).ToColor();
        Rect resultUVs = block.GetUVRectRotated(textureId, BlockFace.Top, (int)_blockValue.rotation, array[0], _blockValue);
        // Codes are paired (0 with 8, 2 with 10, 1 with 9, 3 with 11, 4 with 5), and each pair
        // shares one UV assignment.
        if (_blockValue.rotation == 0 || _blockValue.rotation == 8)
        {
            _meshDescription.AddQuad(array[2], BlockShape.uvZero, _c, array[5], BlockShape.uvRightBot, _c, array[4], BlockShape.uvOne, _c, array[1], BlockShape.uvLeftTop, _c, resultUVs, _uvs);
            return;
        }
        if (_blockValue.rotation == 2 || _blockValue.rotation == 10)
        {
            _meshDescription.AddQuad(array[4], BlockShape.uvOne, _c, array[1], BlockShape.uvLeftTop, _c, array[2], BlockShape.uvZero, _c, array[5], BlockShape.uvRightBot, _c, resultUVs, _uvs);
            return;
        }
        if (_blockValue.rotation == 1 || _blockValue.rotation == 9)
        {
            _meshDescription.AddQuad(array[1], BlockShape.uvOne, _c, array[2], BlockShape.uvRightBot, _c, array[5], BlockShape.uvZero, _c, array[4], BlockShape.uvLeftTop, _c, resultUVs, _uvs);
            return;
        }
        if (_blockValue.rotation == 3 || _blockValue.rotation == 11)
        {
            _meshDescription.AddQuad(array[1], BlockShape.uvLeftTop, _c, array[2], BlockShape.uvZero, _c, array[5], BlockShape.uvRightBot, _c, array[4], BlockShape.uvOne, _c, resultUVs, _uvs);
            return;
        }
        if (_blockValue.rotation == 4 || _blockValue.rotation == 5)
        {
            _meshDescription.AddQuad(array[1], BlockShape.uvOne, _c, array[2], BlockShape.uvLeftTop, _c, array[5], BlockShape.uvZero, _c, array[4], BlockShape.uvRightBot, _c, resultUVs, _uvs);
            return;
        }
        // All other codes, including 6, 7 and 12–15, end here. This is rotation 0's corner order
        // with every UV corner shifted one place: 5 takes uvZero, which 2 had at rotation 0.
        _meshDescription.AddQuad(array[2], BlockShape.uvLeftTop, _c, array[5], BlockShape.uvZero, _c, array[4], BlockShape.uvRightBot, _c, array[1], BlockShape.uvOne, _c, resultUVs, _uvs);
    }

    /// <summary>
    /// Builds the whole wedge: the slope first via renderDecorations, then the two triangular ends
    /// and the two square faces, all from vertices rotated to _drawPos. Each face takes the light
    /// sample its helper returns for the current rotation.
    /// </summary>
    public override void renderFull(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, MeshBuilder[] _meshes)
    {
        this.renderDecorations(_blockValue, _drawPos, _vertices, _lightingAround, _meshes);
        var _type = _blockValue.rotation;
        var _meshDescription = _meshes[textureId];
        var array = this.rotateVertices(vertices, _drawPos, _blockValue);
        var _uvs = BlockUvHelper.GetLightUvRect(_blockValue);
        var _c = lightSouth(_type, _lightingAround).ToColor();
        // The South end is 1-0-2 at z = 0 and the North end is 5-3-4 at z = 1. The North end lists
        // the same triangle's corners in reverse order and passes the opposite final flag.
        _meshDescription.AddTriangle(array[1], _c, array[0], _c, array[2], _c, BlockUvHelper.GetFaceUvRect(textureId, _blockValue, BlockFace.South), _uvs, false);
        var _c2 = lightNorth(_type, _lightingAround).ToColor();
        _meshDescription.AddTriangle(array[5], _c2, array[3], _c2, array[4], _c2, BlockUvHelper.GetFaceUvRect(textureId, _blockValue, BlockFace.North), _uvs, true);
        // The bottom square 2-0-3-5 and the west square 0-1-4-3 go through AddFace with a face and
        // light sample instead of explicit UVs.
        _meshDescription.AddFace(array[2], array[0], array[3], array[5], _blockValue, BlockFace.Bottom, lightBottom(_type, _lightingAround), this.textureId);
        _meshDescription.AddFace(array[0], array[1], array[4], array[3], _blockValue, BlockFace.West, lightWest(_type, _lightingAround), this.textureId);
    }

    /// <summary>
    /// Steps the code by one and wraps within 0–11: 11 turning right gives 12, which resets to 0,
    /// and 0 turning left gives -1, which becomes 11. A code from 12 to 15 steps to 0, except 12
    /// turning left, which gives 11.
    /// </summary>
    public override byte Rotate(bool _bLeft, int _rotation)
    {
        _rotation += (_bLeft ? -1 : 1);
        if (_rotation > 11)
            _rotation = 0;
        if (_rotation < 0)
            _rotation = 11;
        return (byte)_rotation;

    }

    /// <summary>
    /// Returns the block value with its rotation mirrored. Codes 12–15 match no case and keep their
    /// rotation.
    /// </summary>
    public override BlockValue MirrorY(bool _bAlongZ, BlockValue _blockValue)
    {
        // Along Z, 0 and 2, 8 and 10, 4 and 7, and 5 and 6 swap, while 1, 3, 9 and 11 stay.
        if (_bAlongZ)
        {
            switch (_blockValue.rotation)
            {
                case 0:
                    _blockValue.rotation = 2;
                    break;

                case 1:
                    _blockValue.rotation = 1;
                    break;

                case 2:
                    _blockValue.rotation = 0;
                    break;

                case 3:
                    _blockValue.rotation = 3;
                    break;

                case 4:
                    _blockValue.rotation = 7;
                    break;

                case 5:
                    _blockValue.rotation = 6;
                    break;

                case 6:
                    _blockValue.rotation = 5;
                    break;

                case 7:
                    _blockValue.rotation = 4;
                    break;

                case 8:
                    _blockValue.rotation = 10;
                    break;

                case 9:
                    _blockValue.rotation = 9;
                    break;

                case 10:
                    _blockValue.rotation = 8;
                    break;

                case 11:
                    _blockValue.rotation = 11;
                    break;
            }
        }
        else
        {
            // Otherwise 1 and 3, 9 and 11, 4 and 5, and 6 and 7 swap, while 0, 2, 8 and 10 stay.
            // Each mapping is its own inverse, so mirroring twice restores the code.
            switch (_blockValue.rotation)
            {
                case 0:
                    _blockValue.rotation = 0;
                    break;

                case 1:
                    _blockValue.rotation = 3;
                    break;

                case 2:
                    _blockValue.rotation = 2;
                    break;

                case 3:
                    _blockValue.rotation = 1;
                    break;

                case 4:
                    _blockValue.rotation = 5;
                    break;

                case 5:
                    _blockValue.rotation = 4;
                    break;

                case 6:
                    _blockValue.rotation = 7;
                    break;

                case 7:
                    _blockValue.rotation = 6;
                    break;

                case 8:
                    _blockValue.rotation = 8;
                    break;

                case 9:
                    _blockValue.rotation = 11;
                    break;

                case 10:
                    _blockValue.rotation = 10;
                    break;

                case 11:
                    _blockValue.rotation = 9;
                    break;
            }
        }
        return _blockValue;
    }

    public override float GetStepHeight(BlockValue _blockValue, BlockFace crossingFace)
    {
        // The same 0.3 is returned for every rotation and crossing face.
        return 0.3f;
    }

    public override bool IsMovementBlocked(BlockValue _blockValue, BlockFace crossingFace)
    {
        return true;
    }
}
