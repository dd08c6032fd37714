/*
 * Describes a low wedge: a triangular prism that is half a block high at x=0 and slopes to the
 * floor at x=1. All geometry comes from renderFull, which renderDecorations also calls. The
 * per-face path is off, because no face is marked full and isRenderFace returns false. Collision
 * uses two stepped boxes, and movement through the shape is never blocked.
 */
using UnityEngine;

public class BlockShapeWedged60Tip : BlockShapeWedged
{

	protected override void createVertices()
	{
		// Vertices 0-2 form the end triangle at z=0 and 3-5 the same triangle at z=1. Indices 1
		// and 4 are the raised edge at height 0.5.
		vertices = new Vector3[] { new Vector3(0f, 0f, 0f), new Vector3(0f, 0.5f, 0f), new Vector3(1f, 0f, 0f), new Vector3(0f, 0f, 1f), new Vector3(0f, 0.5f, 1f), new Vector3(1f, 0f, 1f) };
	}

	protected override void createBoundingBoxes()
	{
		boundsArr = new Bounds[2];
		// The slope is approximated by two boxes: 0.25 high over the half nearest the raised edge,
		// and 0.1 high over the far half.
		boundsArr[0] = BoundsUtils.BoundsForMinMax(0, 0, 0, 0.5f, 0.25f, 1);
		boundsArr[1] = BoundsUtils.BoundsForMinMax(0.5f, 0, 0, 1, 0.1f, 1);
	}

	public override Quaternion GetRotation(BlockValue _blockValue)
	{
		Quaternion result = Quaternion.identity;
		// Rotations 4 to 7 tip the shape 90 degrees about the forward axis, then turn it about the
		// up axis by 90, 180, 270 and 0 degrees in that order. Any other value goes to the base
		// class.
		switch (_blockValue.rotation)
		{
			case 4:
				result = Quaternion.AngleAxis(90f, Vector3.up) * Quaternion.AngleAxis(90f, Vector3.forward);
				break;
			case 5:
				result = Quaternion.AngleAxis(180f, Vector3.up) * Quaternion.AngleAxis(90f, Vector3.forward);
				break;
			case 6:
				result = Quaternion.AngleAxis(270f, Vector3.up) * Quaternion.AngleAxis(90f, Vector3.forward);
				break;
			case 7:
				result = Quaternion.AngleAxis(90f, Vector3.forward);
				break;
			default:
				return base.GetRotation(_blockValue);
		}
		return result;
	}

	public override int getFacesDrawnFullBitfield(BlockValue _blockValue)
	{
		return 0;
	}

	public override bool isRenderFace(BlockValue _blockValue, BlockFace _face, BlockValue _adjBlockValue)
	{
		return false;
	}

	public override void renderDecorations( BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices,
		LightingAround _lightingAround, MeshBuilder[] _meshes)
	{
		renderFull(_blockValue, _drawPos, _vertices, _lightingAround, _meshes);
	}
	
	public override void renderFull(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, MeshBuilder[] _meshes)
	{
		byte rotation = _blockValue.rotation;
		Vector3[] rotatedVertices = rotateVertices(vertices, _drawPos, _blockValue);
		MeshBuilder meshDesc = _meshes[meshIndex];
		
		Rect dummy = BlockUvHelper.GetLightUvRect(_blockValue);

		Color color = lightSouth(rotation, _lightingAround).ToColor();
		// The raised vertex gets V=0.5, so the half-height end triangles use only half the
		// texture's height.
		meshDesc.AddTriangleNormal(
			rotatedVertices[1], new Vector2(0f, 0.5f), color,
			rotatedVertices[0], BlockShape.uvZero, color,
			rotatedVertices[2], BlockShape.uvRightBot, color,
			BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.South),
			dummy
		);

		color = lightNorth(rotation, _lightingAround).ToColor();
		meshDesc.AddTriangleNormal(
			rotatedVertices[5], BlockShape.uvRightBot, color,
			rotatedVertices[3], BlockShape.uvZero, color,
			rotatedVertices[4], new Vector2(0f, 0.5f), color,
			BlockUvHelper.GetFaceUvRect(meshIndex, _blockValue, BlockFace.North),
			dummy
		);

		color = lightTop(rotation, _lightingAround).ToColor();
		Rect uv = block.GetUVRect(meshIndex, BlockFace.Top, rotatedVertices, _blockValue);
		meshDesc.AddQuadNormal(rotatedVertices[1], BlockShape.uvLeftTop, color,
			rotatedVertices[2], BlockShape.uvZero, color,
			rotatedVertices[5], BlockShape.uvRightBot, color,
			rotatedVertices[4], BlockShape.uvOne, color, uv, dummy
		);
		
		meshDesc.AddRectAsQuad(rotatedVertices[2], rotatedVertices[0], rotatedVertices[3], rotatedVertices[5], _blockValue,
			BlockFace.Bottom, lightBottom(rotation, _lightingAround), meshIndex);

		meshDesc.AddRectAsQuad(rotatedVertices[0], rotatedVertices[1], rotatedVertices[4], rotatedVertices[3], _blockValue,
			BlockFace.West, lightWest(rotation, _lightingAround), meshIndex);
	}
	
	public override bool IsMovementBlocked(BlockValue _blockValue, BlockFace crossingFace)
	{
		return false;
	}
}
