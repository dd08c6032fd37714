/// <summary>
/// Describes a wedge whose slope direction is chosen by four rotations, 0–3. isRenderFace and
/// renderFace draw the bottom, a full quad on one side and two triangular ends against neighbours.
/// renderDecorations adds the sloped top as a separate quad. renderFull builds the rotation-0 wedge
/// in one go, whatever the block's rotation. GetBounds approximates the slope with two stacked
/// boxes, and step height is small across one face per rotation and full elsewhere.
/// </summary>
public class BlockShapeSloped : BlockShapeCube
{
    /// <summary>
    /// Height of the wedge's high edge, 1 here; renderFull and GetBounds scale by it.
    /// </summary>
    protected float height;

    /// <summary>
    /// Offset added to chosen corners when the faces and the top are drawn. The constructor sets it
    /// to zero, so those corners are used as given unless it is changed.
    /// </summary>
    protected UnityEngine.Vector3 addHeight;

    /// <summary>
    /// Six scratch corners reused by each renderFull call. Indices 0, 2, 3 and 5 form the base, and
    /// 1 and 4 the top of the high edge at X = 0.
    /// </summary>
    private UnityEngine.Vector3[] tmpVertices = new UnityEngine.Vector3[6];

    public BlockShapeSloped()
    {
        // Two boxes, overwritten by each GetBounds call and returned directly.
        this.boundsArr = new UnityEngine.Bounds[2];
        this.height = 1f;
        this.isMultiBlock = false;
        this.isDecoration = false;
        this.addHeight = new UnityEngine.Vector3(0f, 0f, 0f);
        this.isOmni = true;
    }

    public override bool IsRenderDecoration()
    {
        return true;
    }

    public override bool isRenderFace(BlockValue _blockValue, BlockFace _face, BlockValue _adjBlockValue)
    {
        // The bottom is always drawn and the top never, because renderDecorations draws the sloped
        // surface. For the sides, each rotation draws three faces: the one drawn as a full quad
        // and its two triangular neighbours. Rotations above 3 draw no side.
        if (_face == BlockFace.Bottom)
        {
            return true;
        }
        if (_face == BlockFace.Top)
        {
            return false;
        }
        switch (_blockValue.rotation)
        {
            case 0:
                return _face == BlockFace.West || _face == BlockFace.North || _face == BlockFace.South;
            case 3:
                return _face == BlockFace.South || _face == BlockFace.East || _face == BlockFace.West;
            case 2:
                return _face == BlockFace.East || _face == BlockFace.North || _face == BlockFace.South;
            case 1:
                return _face == BlockFace.North || _face == BlockFace.East || _face == BlockFace.West;
            default:
                return false;
        }
    }

    public override void renderFace(BlockValue _blockValue, UnityEngine.Vector3 _drawPos, BlockFace _face, UnityEngine.Vector3[] _vertices, UnityEngine.Color[] _colors, MeshBuilder[] _meshes, bool _bWaterLevelReached)
    {
        // Bottom faces are drawn as a normal cube face by the base class.
        if (_face == BlockFace.Bottom)
        {
            base.renderFace(_blockValue, _drawPos, _face, _vertices, _colors, _meshes, _bWaterLevelReached);
            return;
        }
        // Texture and light UV rectangles used by the triangular faces; the quad faces go through
        // base.renderFace instead.
        UnityEngine.Rect texUV = this.block.GetUVRect(this.meshIndex, _face, _vertices, _blockValue);
        UnityEngine.Rect texUV2 = BlockUvHelper.GetLightUvRect(_blockValue);
        switch (_blockValue.rotation)
        {
            case 0:
                if (_face == BlockFace.West)
                {
                    // This side is drawn as a full cube face after adding addHeight to its corners
                    // 2 and 3. The caller's vertex array is changed in place.
                    _vertices[2] += this.addHeight;
                    _vertices[3] += this.addHeight;
                    base.renderFace(_blockValue, _drawPos, _face, _vertices, _colors, _meshes, _bWaterLevelReached);
                    return;
                }
                if (_face == BlockFace.North)
                {
                    // The other two sides are single triangles made from three of the face's four
                    // corners, with addHeight added to one of them.
                    _meshes[(int)this.meshIndex].AddColoredTriangle(_vertices[1], _colors[1], _vertices[2] + this.addHeight, _colors[2], _vertices[0], _colors[0], texUV, texUV2);
                    return;
                }
                if (_face == BlockFace.South)
                {
                    _meshes[(int)this.meshIndex].AddColoredTriangle(_vertices[1], _colors[1], _vertices[3] + this.addHeight, _colors[3], _vertices[0], _colors[0], texUV, texUV2);
                    return;
                }
                break;
            case 3:
                if (_face == BlockFace.South)
                {
                    _vertices[2] += this.addHeight;
                    _vertices[3] += this.addHeight;
                    base.renderFace(_blockValue, _drawPos, _face, _vertices, _colors, _meshes, _bWaterLevelReached);
                    return;
                }
                if (_face == BlockFace.East)
                {
                    _meshes[(int)this.meshIndex].AddColoredTriangle(_vertices[3] + this.addHeight, _colors[3], _vertices[0], _colors[0], _vertices[1], _colors[1], texUV, texUV2);
                    return;
                }
                if (_face == BlockFace.West)
                {
                    _meshes[(int)this.meshIndex].AddColoredTriangle(_vertices[0], _colors[0], _vertices[1], _colors[1], _vertices[2] + this.addHeight, _colors[2], texUV, texUV2);
                    return;
                }
                break;
            case 2:
                if (_face == BlockFace.East)
                {
                    _vertices[2] += this.addHeight;
                    _vertices[3] += this.addHeight;
                    base.renderFace(_blockValue, _drawPos, _face, _vertices, _colors, _meshes, _bWaterLevelReached);
                    return;
                }
                if (_face == BlockFace.North)
                {
                    _meshes[(int)this.meshIndex].AddColoredTriangle(_vertices[1], _colors[1], _vertices[3] + this.addHeight, _colors[3], _vertices[0], _colors[0], texUV, texUV2);
                    return;
                }
                if (_face == BlockFace.South)
                {
                    _meshes[(int)this.meshIndex].AddColoredTriangle(_vertices[1], _colors[1], _vertices[2] + this.addHeight, _colors[2], _vertices[0], _colors[0], texUV, texUV2);
                    return;
                }
                break;
            case 1:
                if (_face == BlockFace.North)
                {
                    _vertices[2] += this.addHeight;
                    _vertices[3] += this.addHeight;
                    base.renderFace(_blockValue, _drawPos, _face, _vertices, _colors, _meshes, _bWaterLevelReached);
                    return;
                }
                if (_face == BlockFace.East)
                {
                    _meshes[(int)this.meshIndex].AddColoredTriangle(_vertices[0], _colors[0], _vertices[1], _colors[1], _vertices[2] + this.addHeight, _colors[2], texUV, texUV2);
                    return;
                }
                if (_face == BlockFace.West)
                {
                    _meshes[(int)this.meshIndex].AddColoredTriangle(_vertices[3] + this.addHeight, _colors[3], _vertices[0], _colors[0], _vertices[1], _colors[1], texUV, texUV2);
                    return;
                }
                break;
            default:
                // Rotations above 3 draw nothing, matching isRenderFace.
                return;
        }
    }

    public override void renderDecorations(BlockValue _blockValue, UnityEngine.Vector3 _drawPos, UnityEngine.Vector3[] _vertices, LightingAround _lightingAround, MeshBuilder[] _meshes)
    {
        // The sloped top is one quad built from four of the cube's vertices, with addHeight added
        // to two of them. Its light comes from lightTop, with the rotation as the first argument.
        switch (_blockValue.rotation)
        {
            case 0:
                _meshes[(int)this.meshIndex].AddQuadWithLight(_vertices[7], _vertices[5] + this.addHeight, _vertices[1] + this.addHeight, _vertices[3], _blockValue, BlockFace.West, this.lightTop(_blockValue.rotation, _lightingAround), this.meshIndex);
                return;
            case 3:
                _meshes[(int)this.meshIndex].AddQuadWithLight(_vertices[7], _vertices[4], _vertices[1] + this.addHeight, _vertices[2] + this.addHeight, _blockValue, BlockFace.North, this.lightTop(_blockValue.rotation, _lightingAround), this.meshIndex);
                return;
            case 2:
                _meshes[(int)this.meshIndex].AddQuadWithLight(_vertices[2] + this.addHeight, _vertices[6], _vertices[4], _vertices[0], _blockValue, BlockFace.West, this.lightTop(_blockValue.rotation, _lightingAround), this.meshIndex);
                return;
            case 1:
                _meshes[(int)this.meshIndex].AddQuadWithLight(_vertices[0], _vertices[3], _vertices[6] + this.addHeight, _vertices[5] + this.addHeight, _blockValue, BlockFace.North, this.lightTop(_blockValue.rotation, _lightingAround), this.meshIndex);
                return;
            default:
                return;
        }
    }

    public override int getFacesDrawnFullBitfield(BlockValue _blockValue)
    {
        // Bitmask of the faces drawn full for each rotation, and 0 for any other value. Each value
        // has two bits set: a shared bit 2, plus 16, 8, 32 or 4 for rotations 0, 3, 2 and 1.
        switch (_blockValue.rotation)
        {
            case 0:
                return 18;
            case 3:
                return 10;
            case 2:
                return 34;
            case 1:
                return 6;
            default:
                return 0;
        }
    }

    public override UnityEngine.Bounds[] GetBounds(BlockValue _blockValue)
    {
        // The slope is approximated by two boxes, 0.3 and 0.7 of the height tall, which are then
        // trimmed horizontally. Example, rotation 0: the short box spans X 0–0.7 and the tall box
        // X 0–0.3. Rotations above 3 keep both boxes full width.
        this.boundsArr[0] = BoundsUtils.BoundsForMinMax(0f, 0f, 0f, 1f, 0.3f * this.height, 1f);
        this.boundsArr[1] = BoundsUtils.BoundsForMinMax(0f, 0f, 0f, 1f, 0.7f * this.height, 1f);
        switch (_blockValue.rotation)
        {
            case 0:
                this.boundsArr[0].max -= new UnityEngine.Vector3(0.3f, 0f, 0f);
                this.boundsArr[1].max -= new UnityEngine.Vector3(0.7f, 0f, 0f);
                break;
            case 3:
                this.boundsArr[0].max -= new UnityEngine.Vector3(0f, 0f, 0.3f);
                this.boundsArr[1].max -= new UnityEngine.Vector3(0f, 0f, 0.7f);
                break;
            case 2:
                // Rotations 1 and 2 raise min instead, since their high side lies at X = 1 or
                // Z = 1.
                this.boundsArr[0].min += new UnityEngine.Vector3(0.3f, 0f, 0f);
                this.boundsArr[1].min += new UnityEngine.Vector3(0.7f, 0f, 0f);
                break;
            case 1:
                this.boundsArr[0].min += new UnityEngine.Vector3(0f, 0f, 0.3f);
                this.boundsArr[1].min += new UnityEngine.Vector3(0f, 0f, 0.7f);
                break;
        }
        return this.boundsArr;
    }

    public override void renderFull(BlockValue _blockValue, UnityEngine.Vector3 _drawPos, UnityEngine.Vector3[] _vertices, LightingAround _lightingAround, MeshBuilder[] _meshes)
    {
        // Corners are built from the draw position without applying the rotation. Only corners 1
        // and 4 are raised, so the high edge lies at X = 0 and the wedge falls to zero at X = 1.
        this.tmpVertices[0] = new UnityEngine.Vector3(_drawPos.x, _drawPos.y, _drawPos.z);
        this.tmpVertices[1] = new UnityEngine.Vector3(_drawPos.x, _drawPos.y + this.height, _drawPos.z);
        this.tmpVertices[2] = new UnityEngine.Vector3(_drawPos.x + 1f, _drawPos.y, _drawPos.z);
        this.tmpVertices[3] = new UnityEngine.Vector3(_drawPos.x, _drawPos.y, _drawPos.z + 1f);
        this.tmpVertices[4] = new UnityEngine.Vector3(_drawPos.x, _drawPos.y + this.height, _drawPos.z + 1f);
        this.tmpVertices[5] = new UnityEngine.Vector3(_drawPos.x + 1f, _drawPos.y, _drawPos.z + 1f);
        byte b = 0;
        MeshBuilder meshBuilder = _meshes[(int)this.meshIndex];
        UnityEngine.Rect texUV = BlockUvHelper.GetLightUvRect(_blockValue);
        UnityEngine.Color color = this.lightSouth(b, _lightingAround).ToColor();
        // Builds the triangular ends at Z = 0 (South) and Z = 1 (North), the sloped top quad, the
        // bottom and the West quad at the high edge. No East face is built, because the wedge has
        // no height at X = 1.
        meshBuilder.AddTexturedTriangle(this.tmpVertices[1], color, this.tmpVertices[0], color, this.tmpVertices[2], color, BlockUvHelper.GetFaceUvRect(this.meshIndex, _blockValue, BlockFace.South), texUV, false);
        UnityEngine.Color color2 = this.lightNorth(b, _lightingAround).ToColor();
        meshBuilder.AddTexturedTriangle(this.tmpVertices[5], color2, this.tmpVertices[3], color2, this.tmpVertices[4], color2, BlockUvHelper.GetFaceUvRect(this.meshIndex, _blockValue, BlockFace.North), texUV, true);
        meshBuilder.AddQuadWithLight(this.tmpVertices[1], this.tmpVertices[2], this.tmpVertices[5], this.tmpVertices[4], _blockValue, BlockFace.Top, this.lightTop(b, _lightingAround), this.meshIndex);
        meshBuilder.AddQuadWithLight(this.tmpVertices[2], this.tmpVertices[0], this.tmpVertices[3], this.tmpVertices[5], _blockValue, BlockFace.Bottom, this.lightBottom(b, _lightingAround), this.meshIndex);
        meshBuilder.AddQuadWithLight(this.tmpVertices[0], this.tmpVertices[1], this.tmpVertices[4], this.tmpVertices[3], _blockValue, BlockFace.West, this.lightWest(b, _lightingAround), this.meshIndex);
    }

    public override byte Rotate(bool _bLeft, int _rotation)
    {
        // Cycles only 0–3: right from 3 gives 0, and left from 0 gives 3.
        _rotation += ((!_bLeft) ? 1 : -1);
        if (_rotation > 3)
        {
            _rotation = 0;
        }
        if (_rotation < 0)
        {
            _rotation = 3;
        }
        return (byte)_rotation;
    }

    public override BlockValue RotateY(bool _bLeft, BlockValue _blockValue)
    {
        byte rotation = _blockValue.rotation;
        // Only rotations 0–3 are turned, with the same wrap as Rotate. Any other value is written
        // back unchanged.
        if (rotation <= 3)
        {
            if (_bLeft)
            {
                rotation = (byte)((rotation <= 0) ? 3 : (rotation - 1));
            }
            else
            {
                rotation = (byte)((rotation >= 3) ? 0 : (rotation + 1));
            }
        }
        _blockValue.rotation = rotation;
        return _blockValue;
    }

    public static float GetStepHeightOnSlope(BlockValue _blockValue, BlockFace crossingFace, float _stepHeightSmall, float _stepHeightBig)
    {
        // Each rotation names one face that gets the small step; every other face gets the big
        // one. Rotations outside 0–3 return 1 whatever the two heights are. Example: rotation 2
        // crossed from North gives _stepHeightSmall.
        float result = 1f;
        switch (_blockValue.rotation)
        {
            case 3:
                result = ((crossingFace != BlockFace.East) ? _stepHeightBig : _stepHeightSmall);
                break;
            case 2:
                result = ((crossingFace != BlockFace.North) ? _stepHeightBig : _stepHeightSmall);
                break;
            case 1:
                result = ((crossingFace != BlockFace.West) ? _stepHeightBig : _stepHeightSmall);
                break;
            case 0:
                result = ((crossingFace != BlockFace.South) ? _stepHeightBig : _stepHeightSmall);
                break;
        }
        return result;
    }

    public override float GetStepHeight(BlockValue _blockValue, BlockFace crossingFace)
    {
        // With 0.3 and 1, the small step equals the height of the shorter box from GetBounds while
        // height is 1.
        return BlockShapeSloped.GetStepHeightOnSlope(_blockValue, crossingFace, 0.3f, 1f);
    }
}
