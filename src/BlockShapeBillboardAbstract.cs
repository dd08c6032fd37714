/*
 * Base for billboard block shapes: single-block, no neighbour notify, zero light opacity,
 * rotatable, treated as decoration, and it never draws or reports any regular cube face.
 */
using UnityEngine;

public class BlockShapeBillboardAbstract : BlockShape
{
    public BlockShapeBillboardAbstract()
    {
		this.isMultiBlock = false;
		this.isNotify = false;
		this.lightOpacity = 0;
		this.isRotatable = true;
	}

	public override bool IsRenderDecoration()
	{
		return true;
	}

    public override bool isRenderFace(BlockValue _blockValue, BlockFace _face, BlockValue _adjBlockValue)
    {
        return false;
    }

    public override int getFacesDrawnFullBitfield(BlockValue _blockValue)
    {
        return 0;
    }

    public float yPosSubtract;
}
