/*
 * A corner curb piece on the same footprint: only the x = 0, z = 0 top corner rises to 0.5, the
 * other three top corners sit at 0.2, and it never blocks movement.
 */
using UnityEngine;

public class BlockShapeWedged60CurbCorner : BlockShapeHalf
{
    protected override void createVertices()
    {
        vertices = new Vector3[8]
		{
			new Vector3( 0f, 0f, 0f),
			new Vector3( 0f, 0.5f, 0f),
			new Vector3( 1f, 0.2f, 0f),
			new Vector3( 1f, 0f, 0f),
			new Vector3( 0f, 0f, 1f),
			new Vector3( 0f, 0.2f, 1f),
			new Vector3( 1f, 0.2f, 1f),           
			new Vector3( 1f, 0f, 1f)
		};
    }

    public override bool IsMovementBlocked(BlockValue _blockValue, BlockFace crossingFace)
    {
        return false;
    }
}
