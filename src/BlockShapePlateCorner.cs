/// <summary>
/// Builds a corner piece from two BlockShapePlate parts, one in its default orientation and one
/// given a 90° default turn about Z, and hands rendering and bounds to them. Init passes the block
/// to both parts as well as to the base. renderFull draws the two parts into the same mesh set one
/// after the other, and GetBounds returns one box per part. Rotation cycles through eight values,
/// JumpFaces gives two faces for each of the rotations 4–7, and movement is reported as blocked
/// across every face.
/// </summary>
public class BlockShapePlateCorner : BlockShapeRotatedAbstract
{
    private BlockShapePlate[] parts;

    /// <summary>
    /// A 90° turn about the forward (Z) axis. It is used as the second part's default rotation, so
    /// that part stands at right angles to the first.
    /// </summary>
    protected static UnityEngine.Quaternion rot90Up = UnityEngine.Quaternion.AngleAxis(90f, UnityEngine.Vector3.forward);

    public BlockShapePlateCorner()
    {
        this.parts = new BlockShapePlate[] { new BlockShapePlate(), new BlockShapePlate() };
        // Holds one box per part. GetBounds refills this same array on every call and returns it,
        // so a caller sees its contents overwritten by the next call.
        this.boundsArr = new UnityEngine.Bounds[2];
        // Moves the first part 0.001 along every axis so its faces do not lie in exactly the same
        // planes as the second part's.
        this.parts[0].vecOffset += new UnityEngine.Vector3(0.001f, 0.001f, 0.001f);
        this.parts[1].rotDefault = BlockShapePlateCorner.rot90Up;
        this.isMultiBlock = false;
        this.isDecoration = false;
        this.attackBlockOnHit = 0;
    }

    public override void Init(Block _block)
    {
        base.Init(_block);
        BlockShapePlate[] array = this.parts;
        for (int i = 0; i < array.Length; i++)
        {
            BlockShapePlate blockShapePlate = array[i];
            blockShapePlate.Init(_block);
        }
    }

    /// <summary>
    /// Left empty because the two parts supply all the geometry.
    /// </summary>
    protected override void createVertices()
    {
    }

    public override void renderFull(BlockValue _blockValue, UnityEngine.Vector3 _drawPos, UnityEngine.Vector3[] _vertices, LightingAround _lightingAround, MeshBuilder[] _meshes)
    {
        this.parts[0].renderFull(_blockValue, _drawPos, _vertices, _lightingAround, _meshes);
        this.parts[1].renderFull(_blockValue, _drawPos, _vertices, _lightingAround, _meshes);
    }

    public override UnityEngine.Bounds[] GetBounds(BlockValue _blockValue)
    {
        // Takes only the first box each part reports and writes it into the shared array, which is
        // returned as is.
        this.boundsArr[0] = this.parts[0].GetBounds(_blockValue)[0];
        this.boundsArr[1] = this.parts[1].GetBounds(_blockValue)[0];
        return this.boundsArr;
    }

    public override byte Rotate(bool _bLeft, int _rotation)
    {
        // Cycles 0–7 with wrap-around: left from 0 gives 7, and right from 7 gives 0.
        _rotation += ((!_bLeft) ? 1 : -1);
        if (_rotation > 7)
        {
            _rotation = 0;
        }
        if (_rotation < 0)
        {
            _rotation = 7;
        }
        return (byte)_rotation;
    }

    public override UnityEngine.Quaternion GetPreviewRotation()
    {
        return UnityEngine.Quaternion.AngleAxis(180f, UnityEngine.Vector3.up);
    }

    public override bool IsMovementBlocked(BlockValue _blockValueblockDef, BlockFace crossingFace)
    {
        return true;
    }

    public override BlockFaceFlag JumpFaces(BlockValue blockDef, float stepHeight)
    {
        switch (blockDef.rotation)
        {
            case 4:
                return BlockFaceFlag.South | BlockFaceFlag.East;
            case 5:
                return BlockFaceFlag.West | BlockFaceFlag.South;
            case 6:
                return BlockFaceFlag.North | BlockFaceFlag.West;
            case 7:
                return BlockFaceFlag.North | BlockFaceFlag.East;
            default:
                return BlockFaceFlag.None;
        }
    }
}
