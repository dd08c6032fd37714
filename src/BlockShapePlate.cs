/// <summary>
/// Describes a flat slab one eighth of a block thick and a full block wide and deep, with twelve
/// rotation values from 0 to 11. GetRotation maps each rotation to a quaternion, and Rotate steps
/// through the 0–11 cycle. JumpFaces reports one face for each of the four upright orientations
/// 4–7. IsMovementBlocked reuses JumpFaces, so crossing is blocked exactly on the faces it reports.
/// </summary>
public class BlockShapePlate : BlockShapeEighth
{
    public BlockShapePlate()
    {
        this.widthOfPlate = 1f;
    }

    protected override void createVertices()
    {
        // Eight corners of a box spanning 0..1 in X and Z and 0..0.125 in Y. Indices 0–3 lie on
        // the Z = 0 side and 4–7 on the Z = 1 side, each side ordered bottom-left, top-left,
        // top-right, bottom-right.
        this.vertices = new UnityEngine.Vector3[] { new UnityEngine.Vector3(0f, 0f, 0f), new UnityEngine.Vector3(0f, 0.125f, 0f), new UnityEngine.Vector3(1f, 0.125f, 0f), new UnityEngine.Vector3(1f, 0f, 0f), new UnityEngine.Vector3(0f, 0f, 1f), new UnityEngine.Vector3(0f, 0.125f, 1f), new UnityEngine.Vector3(1f, 0.125f, 1f), new UnityEngine.Vector3(1f, 0f, 1f) };
    }

    public override UnityEngine.Quaternion GetRotation(BlockValue _blockValue)
    {
        UnityEngine.Quaternion @identity = UnityEngine.Quaternion.identity;
        // Rotations 0–3 turn about Y in 90° steps. Rotations 4–7 first tip the plate 90° about X,
        // standing it upright, and then turn it about Y; the right-hand factor of each product is
        // applied first. Rotations 8–11 all give the same 180° flip about Z, and any other value
        // leaves identity.
        switch (_blockValue.rotation)
        {
            case 0:
                break;
            case 1:
                @identity = UnityEngine.Quaternion.AngleAxis(90f, UnityEngine.Vector3.up);
                break;
            case 2:
                @identity = UnityEngine.Quaternion.AngleAxis(180f, UnityEngine.Vector3.up);
                break;
            case 3:
                @identity = UnityEngine.Quaternion.AngleAxis(270f, UnityEngine.Vector3.up);
                break;
            case 4:
                @identity = UnityEngine.Quaternion.AngleAxis(90f, UnityEngine.Vector3.right);
                break;
            case 5:
                @identity = UnityEngine.Quaternion.AngleAxis(90f, UnityEngine.Vector3.up) * UnityEngine.Quaternion.AngleAxis(90f, UnityEngine.Vector3.right);
                break;
            case 6:
                @identity = UnityEngine.Quaternion.AngleAxis(180f, UnityEngine.Vector3.up) * UnityEngine.Quaternion.AngleAxis(90f, UnityEngine.Vector3.right);
                break;
            case 7:
                @identity = UnityEngine.Quaternion.AngleAxis(270f, UnityEngine.Vector3.up) * UnityEngine.Quaternion.AngleAxis(90f, UnityEngine.Vector3.right);
                break;
            case 8:
            case 9:
            case 10:
            case 11:
                @identity = UnityEngine.Quaternion.AngleAxis(180f, UnityEngine.Vector3.forward);
                break;
            default:
                break;
        }
        return @identity;
    }

    public override byte Rotate(bool _bLeft, int _rotation)
    {
        // Right adds one and left subtracts one, wrapping within 0–11: right from 11 gives 0, and
        // left from 0 gives 11.
        _rotation += ((!_bLeft) ? 1 : -1);
        if (_rotation > 11)
        {
            _rotation = 0;
        }
        if (_rotation < 0)
        {
            _rotation = 11;
        }
        return (byte)_rotation;
    }

    public override bool IsMovementBlocked(BlockValue _blockValue, BlockFace crossingFace)
    {
        // A face is blocked when its flag is set in JumpFaces. A step height of 0 is passed, and
        // JumpFaces here does not read it.
        BlockFaceFlag blockFaceFlag = BlockFaceFlags.FromBlockFace(crossingFace);
        return !((this.JumpFaces(_blockValue, 0f) & blockFaceFlag) == BlockFaceFlag.None);
    }

    public override BlockFaceFlag JumpFaces(BlockValue blockDef, float stepHeight)
    {
        // Only the upright rotations 4–7 report a face, each a different compass side. Lying or
        // flipped plates return None, so IsMovementBlocked never blocks them.
        switch (blockDef.rotation)
        {
            case 4:
                return BlockFaceFlag.South;
            case 5:
                return BlockFaceFlag.West;
            case 6:
                return BlockFaceFlag.North;
            case 7:
                return BlockFaceFlag.East;
            default:
                return BlockFaceFlag.None;
        }
    }
}
