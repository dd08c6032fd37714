/*
 * Renders a full cube with the top corner at x=1, z=1 cut off, which leaves a sloped triangle
 * across it. The top is drawn as two triangles, both with top lighting and top UV: the sloped cut
 * 6,5,2 and the flat remainder 5,1,2. Bottom, west and south are full quads, and east and north
 * are triangles. The vertices are rotated with the inherited rotateVertices.
 */
using UnityEngine;

public class BlockShapeWedgedCornerInverse : BlockShapeWedgedCornerFull
{
	protected override void createVertices()
	{
		// Seven corners of the unit cube; leaving out (1,1,1) makes the cut.
		vertices = new Vector3[] { new Vector3(0f, 0f, 0f), new Vector3(0f, 1f, 0f), new Vector3(1f, 1f, 0f), new Vector3(1f, 0f, 0f), new Vector3(0f, 0f, 1f), new Vector3(0f, 1f, 1f), new Vector3(1f, 0f, 1f) };
	}

	public override void renderFull(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, MeshBuilder[] _meshes)
	{
		byte rotation = _blockValue.rotation;
		Vector3[] rotatedVertices = rotateVertices( vertices, _drawPos, _blockValue );
		Rect dummy = BlockUvHelper.GetLightUvRect(_blockValue);
		MeshBuilder meshDesc = _meshes[meshIndex];
		
		Color color = lightTop(rotation, _lightingAround).ToColor();
		meshDesc.AddTriangle(rotatedVertices[6], color, rotatedVertices[5], color, rotatedVertices[2], color,
			BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.Top), dummy,
			false
		);
		meshDesc.AddTriangle(rotatedVertices[5], color, rotatedVertices[1], color, rotatedVertices[2], color,
			BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.Top), dummy,
			false
		);
		
		meshDesc.AddRectAsQuad(rotatedVertices[0], rotatedVertices[4], rotatedVertices[6], rotatedVertices[3],
			_blockValue, BlockFace.Bottom, lightBottom(rotation, _lightingAround), meshIndex);
		meshDesc.AddRectAsQuad(rotatedVertices[1], rotatedVertices[5], rotatedVertices[4], rotatedVertices[0],
			_blockValue, BlockFace.West, lightWest(rotation, _lightingAround), meshIndex);
		meshDesc.AddRectAsQuad(rotatedVertices[3], rotatedVertices[2], rotatedVertices[1], rotatedVertices[0],
			_blockValue, BlockFace.South, lightSouth(rotation, _lightingAround), meshIndex);
		
		color = lightEast(rotation, _lightingAround).ToColor();
		// East and north each lose their top corner at x=1, z=1, so each is a single triangle.
		meshDesc.AddTriangle(rotatedVertices[6], color, rotatedVertices[2], color, rotatedVertices[3], color,
			BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.East), dummy,
			false
		);
		
		color = lightNorth(rotation, _lightingAround).ToColor();
		meshDesc.AddTriangle(rotatedVertices[6], color, rotatedVertices[4], color, rotatedVertices[5], color,
			BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.North), dummy,
			false
		);
	}
	
	/// <summary>
	/// Turns the preview a quarter turn about the vertical axis.
	/// </summary>
	public override Quaternion GetPreviewRotation()
	{
		return Quaternion.AngleAxis(90f, Vector3.up);
	}
}
