/*
 * Extends the wedge shape so that chosen faces are also drawn from the back. isRenderFace picks
 * the faces to draw for each rotation and does not look at the neighbouring block. renderFace lets
 * the base class emit its geometry first, then adds one extra triangle or one extra quad over the
 * same vertices. renderDecorations adds the sloped top quad after the base decorations and chooses
 * its UV corners by rotation. No face is reported as drawn full.
 */
using UnityEngine;

public class BlockShapeWedgedBackFaces : BlockShapeWedged
{
	public override int getFacesDrawnFullBitfield(BlockValue _blockValue)
	{
		return 0;
	}

	public override bool isRenderFace(BlockValue _blockValue, BlockFace _face, BlockValue _adjBlockValue)
	{
		byte rotation = _blockValue.rotation;

		// Rotations 0-3 and 8-11 each accept four faces: a pair of opposite sides, one more side,
		// and Bottom (0-3) or Top (8-11). For example, rotation 0 accepts North, South, West and
		// Bottom. _adjBlockValue is never read.
		switch (rotation)
		{
			case 0:
				if (_face == BlockFace.North || _face == BlockFace.South)
				{
					return true;
				}
				if (_face == BlockFace.West || _face == BlockFace.Bottom)
				{
					return true;
				}
				break;
			case 1:
				if (_face == BlockFace.West || _face == BlockFace.East)
				{
					return true;
				}
				if (_face == BlockFace.North || _face == BlockFace.Bottom)
				{
					return true;
				}
				break;
			case 2:
				if (_face == BlockFace.North || _face == BlockFace.South)
				{
					return true;
				}

				if (_face == BlockFace.East || _face == BlockFace.Bottom)
				{
					return true;
				}
				break;
			case 3:
				if (_face == BlockFace.East || _face == BlockFace.West)
				{
					return true;
				}
				if (_face == BlockFace.South || _face == BlockFace.Bottom)
				{
					return true;
				}
				break;
			// Rotations 4-7 all accept North and Bottom. Rotation 4 adds West and South. Rotation
			// 5 adds only West, because North is tested twice. Rotation 6 adds only East, and
			// rotation 7 adds South and East.
			case 4:
				if (_face == BlockFace.North || _face == BlockFace.Bottom)
				{
					return true;
				}
				if (_face == BlockFace.West || _face == BlockFace.South)
				{
					return true;
				}
				break;
			case 5:
				if (_face == BlockFace.North || _face == BlockFace.Bottom)
				{
					return true;
				}
				if (_face == BlockFace.North || _face == BlockFace.West)
				{
					return true;
				}
				break;
			case 6:
				if (_face == BlockFace.North || _face == BlockFace.Bottom)
				{
					return true;
				}

				if (_face == BlockFace.East || _face == BlockFace.North)
				{
					return true;
				}
				break;
			case 7:
				if (_face == BlockFace.North || _face == BlockFace.Bottom)
				{
					return true;
				}
				if (_face == BlockFace.South || _face == BlockFace.East)
				{
					return true;
				}
				break;
			case 8:
				if (_face == BlockFace.North || _face == BlockFace.South)
				{
					return true;
				}
				if (_face == BlockFace.West || _face == BlockFace.Top)
				{
					return true;
				}
				break;
			case 9:
				if (_face == BlockFace.West || _face == BlockFace.East)
				{
					return true;
				}
				if (_face == BlockFace.North || _face == BlockFace.Top)
				{
					return true;
				}
				break;
			case 10:
				if (_face == BlockFace.North || _face == BlockFace.South)
				{
					return true;
				}

				if (_face == BlockFace.East || _face == BlockFace.Top)
				{
					return true;
				}
				break;
			case 11:
				if (_face == BlockFace.West || _face == BlockFace.East)
				{
					return true;
				}
				if (_face == BlockFace.South || _face == BlockFace.Top)
				{
					return true;
				}
				break;
			// Rotations 12-15 accept only West and Bottom.
			case 12:
				if (_face == BlockFace.West || _face == BlockFace.Bottom)
				{
					return true;
				}
				break;
			case 13:
				if (_face == BlockFace.West || _face == BlockFace.Bottom)
				{
					return true;
				}
				break;
			case 14:
				if (_face == BlockFace.West || _face == BlockFace.Bottom)
				{
					return true;
				}
				break;
			case 15:
				if (_face == BlockFace.West || _face == BlockFace.Bottom)
				{
					return true;
				}
				break;
		}
		// Rotations above 15, and every face not listed, draw nothing.
		return false;
	}

	/// <summary>
	/// _vertices and _colors are indexed up to 3, so each call needs four entries in both.
	/// </summary>
	public override void renderFace(BlockValue _blockValue, Vector3 _drawPos, BlockFace _face, Vector3[] _vertices, Color[] _colors, MeshBuilder[] _meshes, bool _bWaterLevelReached)
	{
		// The base geometry for this face is emitted first. Every branch below that matches
		// returns, so each call adds at most one triangle or the closing quad.
		base.renderFace(_blockValue, _drawPos, _face, _vertices, _colors, _meshes, _bWaterLevelReached);
		byte rotation = _blockValue.rotation;
		// This light UV rect is computed once and shared by every triangle branch. The closing
		// quad calls GetLightUvRect again.
		Rect dummy = BlockUvHelper.GetLightUvRect(_blockValue);

		switch (rotation)
		{
			// The extra triangles use the passed vertices and colours in fixed index patterns.
			// Rotations 0-4 and 7 use 0,2,1 with the North UV rect and flag true, or 3,1,0 with
			// the South rect and flag false. Rotations 5 and 6 use 1,3,2 and 2,0,3, and 8-11 use
			// 2,1,3 and 0,3,2, with the same pairing of UV rect and flag.
			case 0:
				if (_face == BlockFace.North)
				{
					_meshes[meshIndex].AddTriangle(_vertices[0], _colors[0], _vertices[2], _colors[2], _vertices[1], _colors[1],
						BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.North), dummy, true);
					return;
				}
				else if (_face == BlockFace.South)
				{
					_meshes[meshIndex].AddTriangle(_vertices[3], _colors[3], _vertices[1], _colors[1], _vertices[0], _colors[0],
						BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.South), dummy, false);
					return;
				}
				break;
			case 1:
				if (_face == BlockFace.West)
				{
					// The UV rect follows the index pattern, not the face: here the West face
					// takes the South rect.
					_meshes[meshIndex].AddTriangle(_vertices[3], _colors[3], _vertices[1], _colors[1], _vertices[0], _colors[0],
						BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.South), dummy, false);
					return;
				}
				else if (_face == BlockFace.East)
				{
					_meshes[meshIndex].AddTriangle(_vertices[0], _colors[0], _vertices[2], _colors[2], _vertices[1], _colors[1],
						BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.North), dummy, true);
					return;
				}
				break;
			case 2:
				if (_face == BlockFace.North)
				{
					_meshes[meshIndex].AddTriangle(_vertices[3], _colors[3], _vertices[1], _colors[1], _vertices[0], _colors[0],
						BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.South), dummy, false);
					return;
				}
				else if (_face == BlockFace.South)
				{
					_meshes[meshIndex].AddTriangle(_vertices[0], _colors[0], _vertices[2], _colors[2], _vertices[1], _colors[1],
						BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.North), dummy, true);
					return;
				}
				break;
			case 3:
				if (_face == BlockFace.West)
				{
					_meshes[meshIndex].AddTriangle(_vertices[0], _colors[0], _vertices[2], _colors[2], _vertices[1], _colors[1],
						BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.North), dummy, true);
					return;
				}
				else if (_face == BlockFace.East)
				{
					_meshes[meshIndex].AddTriangle(_vertices[3], _colors[3], _vertices[1], _colors[1], _vertices[0], _colors[0],
						BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.South), dummy, false);
					return;
				}
				break;
			case 4:
				if (_face == BlockFace.North)
				{
					_meshes[meshIndex].AddTriangle(_vertices[3], _colors[3], _vertices[1], _colors[1], _vertices[0], _colors[0],
						BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.South), dummy, false);
					return;
				}
				else if (_face == BlockFace.Bottom)
				{
					_meshes[meshIndex].AddTriangle(_vertices[0], _colors[0], _vertices[2], _colors[2], _vertices[1], _colors[1],
						BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.North), dummy, true);
					return;
				}
				break;
			case 5:
				if (_face == BlockFace.North)
				{
					_meshes[meshIndex].AddTriangle(_vertices[2], _colors[2], _vertices[0], _colors[0], _vertices[3], _colors[3],
						BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.South), dummy, false);
					return;
				}
				else if (_face == BlockFace.Bottom)
				{
					_meshes[meshIndex].AddTriangle(_vertices[1], _colors[1], _vertices[3], _colors[3], _vertices[2], _colors[2],
						BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.North), dummy, true);
					return;
				}
				break;
			case 6:
				if (_face == BlockFace.North)
				{
					_meshes[meshIndex].AddTriangle(_vertices[1], _colors[1], _vertices[3], _colors[3], _vertices[2], _colors[2],
						BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.North), dummy, true);
					return;
				}
				else if (_face == BlockFace.Bottom)
				{
					_meshes[meshIndex].AddTriangle(_vertices[2], _colors[2], _vertices[0], _colors[0], _vertices[3], _colors[3],
						BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.South), dummy, false);
					return;
				}
				break;
			case 7:
				if (_face == BlockFace.North)
				{
					_meshes[meshIndex].AddTriangle(_vertices[0], _colors[0], _vertices[2], _colors[2], _vertices[1], _colors[1],
						BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.North), dummy, true);
					return;
				}
				else if (_face == BlockFace.Bottom)
				{
					_meshes[meshIndex].AddTriangle(_vertices[3], _colors[3], _vertices[1], _colors[1], _vertices[0], _colors[0],
						BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.South), dummy, false);
					return;
				}
				break;
			case 8:
				if (_face == BlockFace.North)
				{
					_meshes[meshIndex].AddTriangle(_vertices[2], _colors[2], _vertices[1], _colors[1], _vertices[3], _colors[3],
						BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.North), dummy, true);
					return;
				}
				else if (_face == BlockFace.South)
				{
					_meshes[meshIndex].AddTriangle(_vertices[0], _colors[0], _vertices[3], _colors[3], _vertices[2], _colors[2],
						BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.South), dummy, false);
					return;
				}
				break;
			case 9:
				if (_face == BlockFace.West)
				{
					_meshes[meshIndex].AddTriangle(_vertices[0], _colors[0], _vertices[3], _colors[3], _vertices[2], _colors[2],
						BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.South), dummy, false);
					return;
				}
				else if (_face == BlockFace.East)
				{
					_meshes[meshIndex].AddTriangle(_vertices[2], _colors[2], _vertices[1], _colors[1], _vertices[3], _colors[3],
						BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.North), dummy, true);
					return;
				}
				break;
			case 10:
				if (_face == BlockFace.North)
				{
					_meshes[meshIndex].AddTriangle(_vertices[0], _colors[0], _vertices[3], _colors[3], _vertices[2], _colors[2],
						BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.South), dummy, false);
					return;
				}
				else if (_face == BlockFace.South)
				{
					_meshes[meshIndex].AddTriangle(_vertices[2], _colors[2], _vertices[1], _colors[1], _vertices[3], _colors[3],
						BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.North), dummy, true);
					return;
				}
				break;
			case 11:
				if (_face == BlockFace.West)
				{
					_meshes[meshIndex].AddTriangle(_vertices[2], _colors[2], _vertices[1], _colors[1], _vertices[3], _colors[3],
						BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.North), dummy, true);
					return;
				}
				else if (_face == BlockFace.East)
				{
					_meshes[meshIndex].AddTriangle(_vertices[0], _colors[0], _vertices[3], _colors[3], _vertices[2], _colors[2],
						BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.South), dummy, false);
					return;
				}
				break;
		}

		// Faces that no case above matched end here, including every face for rotations 12 and up.
		// They get a quad over the four passed vertices in the order 0,3,2,1, textured with the
		// block's UV rect for this face.
		Rect uv = block.GetUVRect(meshIndex, _face, _vertices, _blockValue);
		_meshes[meshIndex].AddQuad(_vertices[0], _colors[0], _vertices[3], _colors[3], _vertices[2], _colors[2], _vertices[1], _colors[1],
			uv, BlockUvHelper.GetLightUvRect(_blockValue), false);
	}
	
	public override void renderDecorations(
		BlockValue _blockValue,
		Vector3 _drawPos,
		Vector3[] _v,
		LightingAround _lightingAround,
		MeshBuilder[] _meshes)
	{
		// Base decorations come first. This then adds one quad over rotated vertices 1, 4, 5 and
		// 2, using top lighting and the top UV rect.
		base.renderDecorations(_blockValue, _drawPos, _v, _lightingAround, _meshes);
		MeshBuilder meshDesc = _meshes[meshIndex];
		Rect dummy = BlockUvHelper.GetLightUvRect(_blockValue);
		
		// Uses the shape's own vertex set, rotated and placed at _drawPos, and not the _v array
		// passed in.
		Vector3[] rotatedVertices = rotateVertices( vertices, _drawPos, _blockValue );
		Color color = lightTop(_blockValue.rotation, _lightingAround).ToColor();
		Rect uv = block.GetUVRect(meshIndex, BlockFace.Top, rotatedVertices, _blockValue);
		// Only the UV corners change with rotation. Vertex 1 gets uvZero at rotation 0, uvLeftTop
		// at 1, uvOne at 2 and uvRightBot otherwise. The other three corners follow in the same
		// cycle, so each step shifts the mapping by one corner. Every rotation other than 0, 1 and
		// 2, including 4-15, uses the last mapping.
		if(_blockValue.rotation == 0 )
		{
			meshDesc.AddQuadNormal(rotatedVertices[1], BlockShape.uvZero, color,
				rotatedVertices[4], BlockShape.uvLeftTop, color,
				rotatedVertices[5], BlockShape.uvOne, color,
				rotatedVertices[2], BlockShape.uvRightBot, color,
				uv, dummy);
		}
		else if(_blockValue.rotation == 2 )
		{
			meshDesc.AddQuadNormal(rotatedVertices[1], BlockShape.uvOne, color,
				rotatedVertices[4], BlockShape.uvRightBot, color,
				rotatedVertices[5], BlockShape.uvZero, color,
				rotatedVertices[2], BlockShape.uvLeftTop, color,
				uv, dummy);
		} 
		else if(_blockValue.rotation == 1 )
		{
			meshDesc.AddQuadNormal(rotatedVertices[1], BlockShape.uvLeftTop, color,
				rotatedVertices[4], BlockShape.uvOne, color,
				rotatedVertices[5], BlockShape.uvRightBot, color,
				rotatedVertices[2], BlockShape.uvZero, color,
				uv, dummy);
		}
		else
		{
			meshDesc.AddQuadNormal(rotatedVertices[1], BlockShape.uvRightBot, color,
				rotatedVertices[4], BlockShape.uvZero, color,
				rotatedVertices[5], BlockShape.uvLeftTop, color,
				rotatedVertices[2], BlockShape.uvOne, color,
				uv, dummy);
		}
	}
}
