/*
 * A curb with grass on top. It adds four grass anchors after the eight curb corners, draws the
 * curb through its base class, then passes the anchors and one of two grass block values to a
 * billboard grass shape. Init must run first, because it loads the GrassBlock1 and GrassBlock2
 * properties and initialises the grass shapes from those blocks.
 */
using UnityEngine;

public class BlockShapeWedged60CurbGrass : BlockShapeWedged60Curb
{
    private BlockShape[] shapesGrass = new BlockShape[] { new BlockShapeBillboardGrass3(), new BlockShapeBillboardGrass3() };
    private BlockValue[] blocksGrass = new BlockValue[2];

    public BlockShapeWedged60CurbGrass()
    {
        for (int i = 0; i < shapesGrass.Length; i++)
        {
            // Grass is built into the MESH_BLOCK mesh, which GetMeshMask therefore also reports.
            this.shapesGrass[i].textureId = MeshDescription.MESH_BLOCK;
        }
    }

    protected override void createVertices()
    {
        vertices = new Vector3[]
		{
			new Vector3( 0f, 0f, 0f),
			new Vector3( 0f, 0.5f, 0f),
			new Vector3( 1f, 0.5f, 0f),
			new Vector3( 1f, 0f, 0f),
			new Vector3( 0f, 0f, 1f),
			new Vector3( 0f, 0.2f, 1f),
			new Vector3( 1f, 0.2f, 1f),
			new Vector3( 1f, 0f, 1f),

            // Grass
		    new Vector3(0f, 0.5f, 0f),
		    new Vector3(1f, 0.5f, 0f),
		    new Vector3(0.2f, 0.2f, 0.8f),
		    new Vector3(0.8f, 0.2f, 0.8f),
		};
    }
    public override void Init(Block _block)
    {
        base.Init(_block);
        for (int j = 0; j < shapesGrass.Length; j++)
        {
            blocksGrass[j] = _block.GetBlockValueFromProperty("GrassBlock" + (j + 1));
            shapesGrass[j].Init(Block.BlocksById[blocksGrass[j].type]);
        }
    }
    public override void renderFull(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, MeshBuilder[] _meshes)
    {
        base.renderFull(_blockValue, _drawPos, _vertices, _lightingAround, _meshes);
        // Copies the light sample from above the block into the middle slot of the passed lighting
        // before the grass is drawn.
        _lightingAround[LightingAround.Pos.Middle] = _lightingAround[LightingAround.Pos.YPlus];
        Vector3[] array = rotateVertices(this.vertices, _drawPos, _blockValue);
        // Indices 8–11 are the grass anchors. They overwrite corners 0, 3, 4 and 7 of the caller's
        // array, which is then passed to the grass shape.
        if (_vertices != null)
        {
            _vertices[0] = array[8];
            _vertices[3] = array[9];
            _vertices[4] = array[10];
            _vertices[7] = array[11];
        }

        int x = (int)_drawPos.x;
        int z = (int)_drawPos.z;
        // Chooses the variant from position: x = 3, z = 4 gives (1 + 1) & 1 = 0, and x = 1, z = 0
        // gives 1. Negative remainders still give 0 or 1 after & 1, and only shapesGrass[0] draws.
        int i = (x % 2 + z % 3) & 1;
        shapesGrass[0].renderFull(this.blocksGrass[i], _drawPos, _vertices, _lightingAround, _meshes);
    }

    public override int GetMeshMask()
    {
        return 1 << this.textureId | 1 << MeshDescription.MESH_BLOCK;
    }
}
