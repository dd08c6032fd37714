/// <summary>
/// Describes a thin upright pole a quarter block square and a full block high, with thirteen
/// rotation values from 0 to 12. Rotation 12 is a centred pole, which GetRotationOffset moves to
/// the middle of the cell. For climbable blocks, GetStepHeight returns a full-block step on
/// rotation 12 and on one face for each of 4–7. JumpFaces lists two faces for 0–3 and one for 4–7.
/// StepMoveOffsetFromCenter combines the rotation, the step face and the facing into an offset from
/// the cell centre, taking its height from GetStepHeight.
/// </summary>
public class BlockShapePole : BlockShapeEighth
{
    public BlockShapePole()
    {
    }

    protected override void createVertices()
    {
        // Corners of a 0.25 × 1 × 0.25 box at the cell's low corner, in the same per-side order as
        // the other box shapes: bottom-left, top-left, top-right, bottom-right.
        this.vertices = new UnityEngine.Vector3[] { new UnityEngine.Vector3(0f, 0f, 0f), new UnityEngine.Vector3(0f, 1f, 0f), new UnityEngine.Vector3(0.25f, 1f, 0f), new UnityEngine.Vector3(0.25f, 0f, 0f), new UnityEngine.Vector3(0f, 0f, 0.25f), new UnityEngine.Vector3(0f, 1f, 0.25f), new UnityEngine.Vector3(0.25f, 1f, 0.25f), new UnityEngine.Vector3(0.25f, 0f, 0.25f) };
    }

    public override UnityEngine.Vector3 GetRotationOffset(BlockValue _blockValue)
    {
        UnityEngine.Vector3 result;
        // The pole spans 0–0.25, so its centre is at 0.125; adding 0.375 puts that centre at 0.5,
        // the middle of the cell. Every other rotation gets no offset.
        if (_blockValue.rotation == 12)
        {
            result = new UnityEngine.Vector3(0.375f, 0f, 0.375f);
        }
        else
        {
            result = UnityEngine.Vector3.zero;
        }
        return result;
    }

    public override byte Rotate(bool _bLeft, int _rotation)
    {
        // Steps through 0–12 with wrap-around, so the centred rotation 12 is reached by turning
        // left from 0 or right from 11.
        _rotation += ((!_bLeft) ? 1 : -1);
        if (_rotation > 12)
        {
            _rotation = 0;
        }
        if (_rotation < 0)
        {
            _rotation = 12;
        }
        return (byte)_rotation;
    }

    public override UnityEngine.Vector3 GetPreviewPosition()
    {
        return new UnityEngine.Vector3(0.4f, 0f, 0.1f);
    }

    public override float GetStepHeight(BlockValue blockDef, BlockFace crossingFace)
    {
        // Non-climbable blocks always give 0. For climbable blocks, rotation 12 gives 1 from any
        // face. Rotations 4–7 give 1 only when crossing one face each: 4 West, 5 North, 6 East, 7
        // South. Everything else gives 0.
        if (Block.BlocksById[blockDef.type].IsClimbable)
        {
            if (blockDef.rotation == 12)
            {
                return 1f;
            }
            switch (blockDef.rotation)
            {
                case 4:
                    if (crossingFace == BlockFace.West)
                    {
                        return 1f;
                    }
                    break;
                case 5:
                    if (crossingFace == BlockFace.North)
                    {
                        return 1f;
                    }
                    break;
                case 6:
                    if (crossingFace == BlockFace.East)
                    {
                        return 1f;
                    }
                    break;
                case 7:
                    if (crossingFace == BlockFace.South)
                    {
                        return 1f;
                    }
                    break;
            }
        }
        return 0f;
    }

    public override BlockFaceFlag JumpFaces(BlockValue blockDef, float stepHeight)
    {
        // Rotations 0–3 each list two adjacent faces, and 4–7 list one face each. That single face
        // is the same one GetStepHeight treats as climbable. Rotations 8–12 list none.
        switch (blockDef.rotation)
        {
            case 0:
                return BlockFaceFlag.West | BlockFaceFlag.South;
            case 1:
                return BlockFaceFlag.North | BlockFaceFlag.West;
            case 2:
                return BlockFaceFlag.North | BlockFaceFlag.East;
            case 3:
                return BlockFaceFlag.South | BlockFaceFlag.East;
            case 4:
                return BlockFaceFlag.West;
            case 5:
                return BlockFaceFlag.North;
            case 6:
                return BlockFaceFlag.East;
            case 7:
                return BlockFaceFlag.South;
            default:
                return BlockFaceFlag.None;
        }
    }

    public override UnityEngine.Vector3 StepMoveOffsetFromCenter(BlockValue blockDef, BlockFace stepFace, BlockFace orientFace, float stepHeight)
    {
        // No step face, or a rotation from 8 to 12, means no offset, even though GetStepHeight
        // gives 1 for a climbable rotation 12.
        if (stepFace == BlockFace.None || (blockDef.rotation >= 8 && blockDef.rotation <= 12))
        {
            return UnityEngine.Vector3.zero;
        }
        // The offset's height comes from GetStepHeight for the step face. Since rotations here are
        // 0–7, it is 1 only for a climbable block in rotations 4–7 crossed on its listed face, and
        // 0 otherwise.
        float stepHeight2 = this.GetStepHeight(blockDef, stepFace);
        // First pass: when facing one of the rotation's JumpFaces, the offset points half a block
        // toward that face. For the two-face rotations 0–3 it is also shifted 0.15 sideways.
        // Example: rotation 0 facing South gives (0.15, h, -0.5), where h is the step height.
        switch (blockDef.rotation)
        {
            case 0:
                if (orientFace == BlockFace.South)
                {
                    return new UnityEngine.Vector3(0.15f, stepHeight2, -0.5f);
                }
                if (orientFace == BlockFace.West)
                {
                    return new UnityEngine.Vector3(-0.5f, stepHeight2, 0.15f);
                }
                break;
            case 1:
                if (orientFace == BlockFace.North)
                {
                    return new UnityEngine.Vector3(0.15f, stepHeight2, 0.5f);
                }
                if (orientFace == BlockFace.West)
                {
                    return new UnityEngine.Vector3(-0.5f, stepHeight2, 0.15f);
                }
                break;
            case 2:
                if (orientFace == BlockFace.North)
                {
                    return new UnityEngine.Vector3(-0.15f, stepHeight2, 0.5f);
                }
                if (orientFace == BlockFace.East)
                {
                    return new UnityEngine.Vector3(0.5f, stepHeight2, -0.15f);
                }
                break;
            case 3:
                if (orientFace == BlockFace.South)
                {
                    return new UnityEngine.Vector3(-0.15f, stepHeight2, -0.5f);
                }
                if (orientFace == BlockFace.East)
                {
                    return new UnityEngine.Vector3(0.5f, stepHeight2, 0.15f);
                }
                break;
            case 4:
                if (orientFace == BlockFace.West)
                {
                    return new UnityEngine.Vector3(-0.5f, stepHeight2, 0f);
                }
                break;
            case 5:
                if (orientFace == BlockFace.North)
                {
                    return new UnityEngine.Vector3(0f, stepHeight2, 0.5f);
                }
                break;
            case 6:
                if (orientFace == BlockFace.East)
                {
                    return new UnityEngine.Vector3(0.5f, stepHeight2, 0f);
                }
                break;
            case 7:
                if (orientFace == BlockFace.South)
                {
                    return new UnityEngine.Vector3(0f, stepHeight2, -0.5f);
                }
                break;
        }
        // Second pass, only when facing directly away from the step face: the offset points half a
        // block toward the facing, on the side opposite the rotation's JumpFaces. Example:
        // rotation 4, stepping on West and facing East, gives (0.5, h, 0).
        if (orientFace == BlockFaceFlags.OppositeFace(stepFace))
        {
            switch (blockDef.rotation)
            {
                case 0:
                    if (orientFace == BlockFace.North)
                    {
                        return new UnityEngine.Vector3(0.15f, stepHeight2, 0.5f);
                    }
                    if (orientFace == BlockFace.East)
                    {
                        return new UnityEngine.Vector3(0.5f, stepHeight2, 0.15f);
                    }
                    break;
                case 1:
                    if (orientFace == BlockFace.South)
                    {
                        return new UnityEngine.Vector3(0.15f, stepHeight2, -0.5f);
                    }
                    if (orientFace == BlockFace.East)
                    {
                        return new UnityEngine.Vector3(0.5f, stepHeight2, 0.15f);
                    }
                    break;
                case 2:
                    if (orientFace == BlockFace.South)
                    {
                        return new UnityEngine.Vector3(-0.15f, stepHeight2, -0.5f);
                    }
                    if (orientFace == BlockFace.West)
                    {
                        return new UnityEngine.Vector3(-0.5f, stepHeight2, -0.15f);
                    }
                    break;
                case 3:
                    if (orientFace == BlockFace.North)
                    {
                        return new UnityEngine.Vector3(-0.15f, stepHeight2, 0.5f);
                    }
                    if (orientFace == BlockFace.West)
                    {
                        return new UnityEngine.Vector3(-0.5f, stepHeight2, 0.15f);
                    }
                    break;
                case 4:
                    if (orientFace == BlockFace.East)
                    {
                        return new UnityEngine.Vector3(0.5f, stepHeight2, 0f);
                    }
                    break;
                case 5:
                    if (orientFace == BlockFace.South)
                    {
                        return new UnityEngine.Vector3(0f, stepHeight2, -0.5f);
                    }
                    break;
                case 6:
                    if (orientFace == BlockFace.West)
                    {
                        return new UnityEngine.Vector3(-0.5f, stepHeight2, 0f);
                    }
                    break;
                case 7:
                    if (orientFace == BlockFace.North)
                    {
                        return new UnityEngine.Vector3(0f, stepHeight2, 0.5f);
                    }
                    break;
            }
        }
        // Any other combination of rotation, step face and facing gives no offset.
        return UnityEngine.Vector3.zero;
    }
}
