/*
 * A corner piece: only the x = 0, z = 0 top corner reaches full height, the other three top
 * corners sit at 0.5, and movement is never blocked.
 */
using UnityEngine;

public class BlockShapeWedged60FullCorner : BlockShapeHalf
{
    protected override void createVertices()
    {
        vertices = new Vector3[8]
		{
			new Vector3( 0f, 0f, 0f),
			new Vector3( 0f, 1f, 0f),
			new Vector3( 1f, 0.5f, 0f),
			new Vector3( 1f, 0f, 0f),
			new Vector3( 0f, 0f, 1f),
			new Vector3( 0f, 0.5f, 1f),
			new Vector3( 1f, 0.5f, 1f),
			new Vector3( 1f, 0f, 1f)
		};
    }

    public override bool IsMovementBlocked(BlockValue _blockValue, BlockFace crossingFace)
    {
        return false;
    }
}
