/// <summary>
/// Describes a square-based pyramid whose apex is at the cell centre, drawn as four side triangles
/// and a bottom quad. GetRotation leaves rotations 0–3 unrotated and tips the shape 90° about X
/// then turns it about Y for 4–7. It flips the shape 180° about Z for 8–11. Rotate only returns
/// values 0–7, moving any of 0–3 straight to 4, and movement is reported as blocked across every
/// face.
/// </summary>
public class BlockShapePyramid : BlockShapeRotatedAbstract
{
    public BlockShapePyramid()
    {
        this.isMultiBlock = false;
        this.isDecoration = false;
        this.attackBlockOnHit = 0;
    }

    protected override void createVertices()
    {
        // Index 1 is the apex at (0.5, 0.5, 0.5). Indices 0, 2, 3 and 4 are the base corners at Y
        // = 0; renderFull relies on this order.
        this.vertices = new UnityEngine.Vector3[] { new UnityEngine.Vector3(0f, 0f, 0f), new UnityEngine.Vector3(0.5f, 0.5f, 0.5f), new UnityEngine.Vector3(1f, 0f, 0f), new UnityEngine.Vector3(0f, 0f, 1f), new UnityEngine.Vector3(1f, 0f, 1f) };
    }

    public override UnityEngine.Quaternion GetRotation(BlockValue _blockValue)
    {
        UnityEngine.Quaternion result = UnityEngine.Quaternion.identity;
        switch (_blockValue.rotation)
        {
            case 0:
            case 1:
            case 2:
            case 3:
                return result;
            case 4:
                result = UnityEngine.Quaternion.AngleAxis(90f, UnityEngine.Vector3.right);
                return result;
            case 5:
                result = UnityEngine.Quaternion.AngleAxis(90f, UnityEngine.Vector3.up) * UnityEngine.Quaternion.AngleAxis(90f, UnityEngine.Vector3.right);
                return result;
            case 6:
                result = UnityEngine.Quaternion.AngleAxis(180f, UnityEngine.Vector3.up) * UnityEngine.Quaternion.AngleAxis(90f, UnityEngine.Vector3.right);
                return result;
            case 7:
                result = UnityEngine.Quaternion.AngleAxis(270f, UnityEngine.Vector3.up) * UnityEngine.Quaternion.AngleAxis(90f, UnityEngine.Vector3.right);
                return result;
            case 8:
            case 9:
            case 10:
            case 11:
                result = UnityEngine.Quaternion.AngleAxis(180f, UnityEngine.Vector3.forward);
                return result;
            default:
                return result;
        }
    }

    public override void renderFull(BlockValue _blockValue, UnityEngine.Vector3 _drawPos, UnityEngine.Vector3[] _vertices, LightingAround _lightingAround, MeshBuilder[] _meshes)
    {
        // One light value, taken from the middle cell, is used for every face of the pyramid.
        byte sun = _lightingAround[LightingAround.Pos.Middle].sun;
        byte block = _lightingAround[LightingAround.Pos.Middle].block;
        // Vertices are rotated by the block's rotation and moved to the draw position before any
        // face is built. The face names below therefore refer to the unrotated shape.
        UnityEngine.Vector3[] array = this.rotateVertices(this.vertices, _drawPos, _blockValue);
        MeshBuilder meshBuilder = _meshes[(int)this.meshIndex];
        // Each side triangle joins two base corners to the apex at index 1 and is named by the
        // side its base edge lies on. 0–2 lies at Z = 0 (South), 2–4 at X = 1 (East), 4–3 at Z = 1
        // (North) and 3–0 at X = 0 (West).
        meshBuilder.AddTriangle(array[0], array[2], array[1], this.meshIndex, _blockValue, MeshBuilder.NormalSouth, BlockFace.South, sun, block);
        meshBuilder.AddTriangle(array[2], array[4], array[1], this.meshIndex, _blockValue, MeshBuilder.NormalEast, BlockFace.East, sun, block);
        meshBuilder.AddTriangle(array[4], array[3], array[1], this.meshIndex, _blockValue, MeshBuilder.NormalNorth, BlockFace.North, sun, block);
        meshBuilder.AddTriangle(array[0], array[1], array[3], this.meshIndex, _blockValue, MeshBuilder.NormalWest, BlockFace.West, sun, block);
        // The base quad covers all four corners at Y = 0.
        meshBuilder.AddQuad(array[0], array[3], array[4], array[2], _blockValue, MeshBuilder.NormalBottom, BlockFace.Bottom, sun, block, this.meshIndex);
    }

    public override byte Rotate(bool _bLeft, int _rotation)
    {
        // From any value up to 3 the result is 4 in either direction, and from above 7 it is 0;
        // inside 4–7 it steps and wraps. For example, left from 4 gives 3 and right from 7 gives
        // 0, and either one goes back to 4 on the next turn.
        if (_rotation <= 3)
        {
            _rotation = 4;
        }
        else
        {
            if (_rotation > 7)
            {
                _rotation = 0;
            }
            else
            {
                _rotation += ((!_bLeft) ? 1 : -1);
                if (_rotation > 7)
                {
                    _rotation = 0;
                }
                if (_rotation < 0)
                {
                    _rotation = 7;
                }
            }
        }
        return (byte)_rotation;
    }

    public override bool IsMovementBlocked(BlockValue _blockValue, BlockFace crossingFace)
    {
        return true;
    }
}
