/// <summary>
/// Describes a 0.25-block cube built on BlockShapeEighth, with two extra placements. Rotation 12
/// moves the cube 0.125 along X and Z, so it spans 0.125–0.375 instead of 0–0.25. Rotation 13
/// applies the same shift and also raises the cube by 0.25, one whole cube height. Other rotations
/// get no offset.
/// </summary>
public class BlockShapeSixteenth : BlockShapeEighth
{
    public BlockShapeSixteenth()
    {
        this.attackBlockOnHit = 255;
    }

    protected override void createVertices()
    {
        this.vertices = new UnityEngine.Vector3[] { new UnityEngine.Vector3(0f, 0f, 0f), new UnityEngine.Vector3(0f, 0.25f, 0f), new UnityEngine.Vector3(0.25f, 0.25f, 0f), new UnityEngine.Vector3(0.25f, 0f, 0f), new UnityEngine.Vector3(0f, 0f, 0.25f), new UnityEngine.Vector3(0f, 0.25f, 0.25f), new UnityEngine.Vector3(0.25f, 0.25f, 0.25f), new UnityEngine.Vector3(0.25f, 0f, 0.25f) };
    }

    public override UnityEngine.Vector3 GetRotationOffset(BlockValue _blockValue)
    {
        UnityEngine.Vector3 result;
        if (_blockValue.rotation == 12)
        {
            result = new UnityEngine.Vector3(0.125f, 0f, 0.125f);
        }
        else if (_blockValue.rotation == 13)
        {
            result = new UnityEngine.Vector3(0.125f, 0.25f, 0.125f);
        }
        else
        {
            result = UnityEngine.Vector3.zero;
        }
        return result;
    }

    public override UnityEngine.Vector3 GetPreviewPosition()
    {
        return new UnityEngine.Vector3(0.4f, 0.2f, 0.5f);
    }
}
