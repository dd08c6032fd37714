// A see-through panel shape built from its own vertices and turned by the block's rotation: it hides no neighbour
// face, lets the light through and does not stop walking.
public abstract class BlockShapeBillboardRotatedAbstract : BlockShapeRotatedAbstract
{
	public BlockShapeBillboardRotatedAbstract()
	{
		this.lightOpacity = 0;
		this.isRotatable = true;
	}
}
