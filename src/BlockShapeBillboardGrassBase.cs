/*
 * Grass billboard base: forces rotation on and holds extend and height.
 */
using UnityEngine;

public abstract class BlockShapeBillboardGrassBase : BlockShapeBillboardAbstract
{
    public BlockShapeBillboardGrassBase()
    {
		this.isRotatable = true;
	}

    public float extend;
    public float height = 1f;
}
