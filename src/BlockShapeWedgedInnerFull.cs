/*
 * Has the same outline as the inverse corner shape and differs only in how the top is split into
 * triangles and textured. The four upper vertices 1, 2, 5 and 6 are not in one plane: vertex 6 is
 * at floor height, while the others are at y=1. Splitting along the 1-6 diagonal instead of 5-2
 * therefore gives a different surface. Every other face is drawn the same way as in that shape.
 */
using UnityEngine;

public class BlockShapeWedgedInnerFull : BlockShapeWedgedCornerFull
{
	protected override void createVertices()
	{
		vertices = new Vector3[] { new Vector3(0f, 0f, 0f), new Vector3(0f, 1f, 0f), new Vector3(1f, 1f, 0f), new Vector3(1f, 0f, 0f), new Vector3(0f, 0f, 1f), new Vector3(0f, 1f, 1f), new Vector3(1f, 0f, 1f) };
	}

	public override void renderFull(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, MeshBuilder[] _meshes)
	{
		byte rotation = _blockValue.rotation;
		Vector3[] rotatedVertices = rotateVertices( vertices, _drawPos, _blockValue );
		Rect dummy = BlockUvHelper.GetLightUvRect(_blockValue);
		MeshBuilder meshDesc = _meshes[meshIndex];
		
		Color color = lightTop(rotation, _lightingAround).ToColor();
		Rect topUV = BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.Top);
		// UVs for rotations below 12 and from 12 up are half a turn apart: each corner swaps
		// uvZero with uvOne and uvLeftTop with uvRightBot.
		if( _blockValue.rotation < 12 )
		{
			// Both triangles share vertex 6 and the 1-6 diagonal.
			meshDesc.AddTriangleNormal(rotatedVertices[6], BlockShape.uvZero, color,
				rotatedVertices[1], BlockShape.uvLeftTop, color,
				rotatedVertices[2], BlockShape.uvOne, color,
				topUV, dummy
			);
			meshDesc.AddTriangleNormal(rotatedVertices[6], BlockShape.uvZero, color,
				rotatedVertices[5], BlockShape.uvLeftTop, color,
				rotatedVertices[1], BlockShape.uvOne, color,
				topUV, dummy
			);
		}
		else
		{
			meshDesc.AddTriangleNormal(rotatedVertices[6], BlockShape.uvOne, color,
				rotatedVertices[1], BlockShape.uvRightBot, color,
				rotatedVertices[2], BlockShape.uvZero, color,
				topUV, dummy
			);
			meshDesc.AddTriangleNormal(rotatedVertices[6], BlockShape.uvOne, color,
				rotatedVertices[5], BlockShape.uvRightBot, color,
				rotatedVertices[1], BlockShape.uvZero, color,
				topUV, dummy
			);
		}
		
		meshDesc.AddRectAsQuad(rotatedVertices[0], rotatedVertices[4], rotatedVertices[6], rotatedVertices[3],
			_blockValue, BlockFace.Bottom, lightBottom(rotation, _lightingAround), meshIndex);
		meshDesc.AddRectAsQuad(rotatedVertices[1], rotatedVertices[5], rotatedVertices[4], rotatedVertices[0],
			_blockValue, BlockFace.West, lightWest(rotation, _lightingAround), meshIndex);
		meshDesc.AddRectAsQuad(rotatedVertices[3], rotatedVertices[2], rotatedVertices[1], rotatedVertices[0],
			_blockValue, BlockFace.South, lightSouth(rotation, _lightingAround), meshIndex);
		
		color = lightEast(rotation, _lightingAround).ToColor();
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
