/*
 * Describes a corner tetrahedron: the right-angle corner sits at the origin, with edges one block
 * long along each axis. There are eight rotations: Rotate steps through them and GetRotation maps
 * each one to a quaternion. renderFull draws the four triangles with a single light level. The
 * shape never blocks movement.
 */
using UnityEngine;

public class BlockShapeWedgedCorner : BlockShapeRotatedAbstract
{
	public BlockShapeWedgedCorner()
	{
		attachOnSolidFaceOnly = false;  
		outerEdgesOnly = false;
		rotBeforePlacement = 0;
	}

	protected override void createVertices()
	{
		// Vertex 0 is the corner. Vertices 1, 2 and 3 lie one block up, along x, and along z.
		vertices = new Vector3[] { new Vector3(0f, 0f, 0f), new Vector3(0f, 1f, 0f), new Vector3(1f, 0f, 0f), new Vector3(0f, 0f, 1f) };
	}

	public override Quaternion GetRotation(BlockValue _blockValue)
	{
		byte rotation = _blockValue.rotation;
		Quaternion result = Quaternion.identity;
		// Rotations 0-3 turn about the up axis in 90-degree steps. Rotations 4-7 first tip 90
		// degrees about the x axis, then apply the same turns. Values above 7 keep the identity.
		switch (rotation)
		{
			case 0:
				break;
			case 1:
				result = Quaternion.AngleAxis(90f, Vector3.up);
				break;
			case 2:
				result = Quaternion.AngleAxis(180f, Vector3.up);
				break;
			case 3:
				result = Quaternion.AngleAxis(270f, Vector3.up);
				break;
			case 4:
				result = Quaternion.AngleAxis(90f, Vector3.right);
				break;
			case 5:
				result = Quaternion.AngleAxis(90f, Vector3.up) * Quaternion.AngleAxis(90f, Vector3.right);
				break;
			case 6:
				result = Quaternion.AngleAxis(180f, Vector3.up) * Quaternion.AngleAxis(90f, Vector3.right);
				break;
			case 7:
				result = Quaternion.AngleAxis(270f, Vector3.up) * Quaternion.AngleAxis(90f, Vector3.right);
				break;
		}
		return result;
	}

	public override void renderFull(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, MeshBuilder[] _meshes)
	{
		// Sun and block light come only from the middle cell, so every face gets the same level.
		byte sun = _lightingAround[LightingAround.Pos.Middle].sun;
		byte b = _lightingAround[LightingAround.Pos.Middle].block;
		
		Vector3[] rotatedVertices = rotateVertices( vertices, _drawPos, _blockValue );
		MeshBuilder meshDesc = _meshes[meshIndex];
		
		meshDesc.AddTriangleShadowed(
			rotatedVertices[2], rotatedVertices[1], rotatedVertices[0],
			meshIndex, _blockValue, MeshBuilder.uvsSouth, BlockFace.South,
			sun, b
		);
		
		meshDesc.AddTriangleShadowed(
			rotatedVertices[3], rotatedVertices[0], rotatedVertices[1],
			meshIndex, _blockValue, MeshBuilder.uvsWest, BlockFace.West,
			sun, b
		);
		
		// The Top triangle is the sloped face through the three outer vertices.
		meshDesc.AddTriangleShadowed(
			rotatedVertices[3], rotatedVertices[1], rotatedVertices[2],
			meshIndex, _blockValue, MeshBuilder.uvsTop, BlockFace.Top,
			sun, b
		);
		
		meshDesc.AddTriangleShadowed(
			rotatedVertices[3], rotatedVertices[2], rotatedVertices[0],
			meshIndex, _blockValue, MeshBuilder.uvsBottom, BlockFace.Bottom,
			sun, b
		);
	}

	public override byte Rotate(bool _bLeft, int _rotation)
	{
		// Moves one step and wraps within 0-7: 7 turned right becomes 0, and 0 turned left becomes
		// 7. A value above 7 also wraps to 0, for example 9 turned either way.
		_rotation += ( _bLeft ? - 1 : 1 );
		if (_rotation > 7)
		{
			_rotation = 0;
		}
		if (_rotation < 0)
		{
			_rotation = 7;
		}
		return ( byte ) _rotation;
	}

	public override bool IsMovementBlocked(BlockValue _blockValue, BlockFace crossingFace)
	{
		return false;
	}
}
