/*
 * Renders a full wedge with grass on top: the base class draws the wedge, then a grass billboard
 * is drawn over it. Init reads the GrassBlock1 and GrassBlock2 properties into _itemDrops and sets
 * up each billboard from the block with that type, so Init must run before renderFull. The
 * constructor puts the billboards in the terrain mesh, which is why GetMeshMask also reports that
 * mesh.
 */
using UnityEngine;

public class BlockShapeWedged60FullGrass : BlockShapeWedged60Full
{
	private readonly BlockShape[] _billboards =
		{ new BlockShapeBillboardGrass1(), new BlockShapeBillboardGrass1() };

	private BlockValue[] _itemDrops = new BlockValue[2];


	public BlockShapeWedged60FullGrass()
	{
		foreach (BlockShape billboard in _billboards)
		{
			billboard.meshIndex = MeshDescription.meshTerrain;
		}
	}
    
	public override void Init( Block _block )
	{
		base.Init( _block );
		for ( int i = 0; i < _billboards.Length; i++ )
		{
			_itemDrops[i] = _block.GetBlockValueFromProperty( "GrassBlock" + ( i + 1 ) );

			// search the right billboard block to use
			_billboards[i].Init( Block.BlocksById[ _itemDrops[i].type ] );  
		}
	}
  

	public override void renderFull( BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, MeshBuilder[] _meshes)
	{
		base.renderFull(_blockValue, _drawPos, _vertices, _lightingAround, _meshes);

		// Puts the light from the cell above into the middle slot before the grass is drawn.
		_lightingAround[LightingAround.Pos.Middle] = _lightingAround[LightingAround.Pos.YPlus];
		
		//the rotated vertices from the base class
		Vector3[] rotatedVertices = rotateVertices(vertices, _drawPos, _blockValue);

		if(_vertices != null)
		{
			_vertices[0] = rotatedVertices[1];
			_vertices[3] = rotatedVertices[2];
			_vertices[4] = rotatedVertices[5];
			_vertices[7] = rotatedVertices[6];
		}

		// Picks one of the two grass blocks from the position, giving 0 or 1 because of the & 1.
		// For example, x=3, z=4 gives 1+1=2, so 0. x=1, z=0 gives 1.
		int x = ( int ) _drawPos.x;
		int z = ( int ) _drawPos.z;
		int idx = ( x % 2 + z % 3 ) & 1;
		
		//draw the grass
		_billboards[ 0 ].renderFull( _itemDrops[ idx ], _drawPos, _vertices, _lightingAround, _meshes );
	}

	public override bool IsMovementBlocked(BlockValue _blockValue, BlockFace crossingFace)
	{
		return false;
	}

	public override int GetMeshMask()
	{
		return 1 << meshIndex | 1 << MeshDescription.meshTerrain;
	}
}
