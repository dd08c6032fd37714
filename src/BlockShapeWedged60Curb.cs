/*
 * A curb-shaped half block: its top slopes from 0.5 high at z = 0 to 0.2 at z = 1. Collision uses
 * two step boxes (0.4 high up to z = 0.25, 0.3 beyond), and it never blocks movement.
 */
using UnityEngine;

public class BlockShapeWedged60Curb : BlockShapeHalf
{
    protected override void createVertices()
    {
        vertices = new Vector3[8]
		{
			new Vector3( 0f, 0f, 0f),
			new Vector3( 0f, 0.5f, 0f),
			new Vector3( 1f, 0.5f, 0f),
			new Vector3( 1f, 0f, 0f),
			new Vector3( 0f, 0f, 1f),
			new Vector3( 0f, 0.2f, 1f),
			new Vector3( 1f, 0.2f, 1f),
			new Vector3( 1f, 0f, 1f)
		};
    }

    protected override void createBoundingBoxes()
    {
        boundsArr = new UnityEngine.Bounds[]
		{
			BoundsUtils.fromOriginCube( 0f, 0f, 0f, 1f, 0.4f, 0.25f),
            BoundsUtils.fromOriginCube(0f, 0f, 0.25f, 1f, 0.3f, 1f),
		};
    }

    public override bool IsMovementBlocked(BlockValue _blockValue, BlockFace crossingFace)
    {
        return false;
    }
}
