/// <summary>
/// Describes a full-width slab half a block high and half a block deep, extending BlockShapeHalf
/// with four extra rotations. Rotations 0–7 use the base class's rotation. Rotations 8–11 turn the
/// slab 90° about Z and then about Y in 90° steps, and Rotate cycles all twelve values.
/// </summary>
public class BlockShapeQuarter : BlockShapeHalf
{
    public BlockShapeQuarter()
    {
    }

    protected override void createVertices()
    {
        // Corners of a 1 × 0.5 × 0.5 box at the low corner, ordered per Z side as in the other box
        // shapes.
        this.vertices = new UnityEngine.Vector3[] { new UnityEngine.Vector3(0f, 0f, 0f), new UnityEngine.Vector3(0f, 0.5f, 0f), new UnityEngine.Vector3(1f, 0.5f, 0f), new UnityEngine.Vector3(1f, 0f, 0f), new UnityEngine.Vector3(0f, 0f, 0.5f), new UnityEngine.Vector3(0f, 0.5f, 0.5f), new UnityEngine.Vector3(1f, 0.5f, 0.5f), new UnityEngine.Vector3(1f, 0f, 0.5f) };
    }

    public override UnityEngine.Quaternion GetRotation(BlockValue _blockValue)
    {
        UnityEngine.Quaternion @identity = UnityEngine.Quaternion.identity;
        switch (_blockValue.rotation)
        {
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
                // Rotations 0–7 are passed to BlockShapeHalf unchanged.
                return base.GetRotation(_blockValue);
            case 8:
                // Rotation 8 is a 90° turn about Z. Rotations 9–11 apply the same turn and then
                // rotate 90°, 180° or 270° about Y; the right-hand factor is applied first.
                @identity = UnityEngine.Quaternion.AngleAxis(90f, UnityEngine.Vector3.forward);
                break;
            case 9:
                @identity = UnityEngine.Quaternion.AngleAxis(90f, UnityEngine.Vector3.up) * UnityEngine.Quaternion.AngleAxis(90f, UnityEngine.Vector3.forward);
                break;
            case 10:
                @identity = UnityEngine.Quaternion.AngleAxis(180f, UnityEngine.Vector3.up) * UnityEngine.Quaternion.AngleAxis(90f, UnityEngine.Vector3.forward);
                break;
            case 11:
                @identity = UnityEngine.Quaternion.AngleAxis(270f, UnityEngine.Vector3.up) * UnityEngine.Quaternion.AngleAxis(90f, UnityEngine.Vector3.forward);
                break;
            default:
                break;
        }
        // Values above 11 fall through and return identity.
        return @identity;
    }

    public override byte Rotate(bool _bLeft, int _rotation)
    {
        // Wraps within 0–11: right from 11 gives 0, and left from 0 gives 11.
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
}
