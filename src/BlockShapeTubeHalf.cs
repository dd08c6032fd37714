/*
 * Builds a thinner octagonal tube standing in the middle of the block, its cross-section spanning
 * 0.3 to 0.7 on x and z. Every point is placed from _drawPos and the constants below, so the
 * corner array _v only feeds texture-rect lookups. renderFull draws the eight walls from the draw
 * height to one unit above, then a cap at each of those heights. renderFace's Bottom branch lifts
 * the cap one unit and traces the octagon in reverse. Points go into instance arrays that every
 * call overwrites.
 */
using UnityEngine;

public class BlockShapeTubeHalf : BlockShape {
	/// <summary>
	/// Cross-section layout in block units: s1 and s2 are where a flat side starts and ends, depth
	/// how far the flat sides stand in from the block's faces, so the tube is 1 - 2 × 0.3 = 0.4
	/// wide.
	/// </summary>
	public const float s1 = 0.415f;
	public const float s2 = 0.585f;
	public const float depth = 0.3f;
	public BlockShapeTubeHalf() {
		isMultiBlock = false;
		isFacingEntity = false;
		NameId = 0;
	}

	/// <summary>
	/// Same rule as the full tube: a None or Bottom cap is drawn unless the neighbour's shape is
	/// multi-block or this same instance; every other face returns false.
	/// </summary>
	public override bool isRenderFace(BlockValue _blockValue, BlockFace _face, BlockValue _adjBlockValue) {
		if (_face == BlockFace.None || _face == BlockFace.Bottom) {
			if (Block.BlocksById[_adjBlockValue.type].Shape.isMultiBlock)
				return false;
			if (Block.BlocksById[_adjBlockValue.type].Shape == this)
				return false;
			return true;
		}
		return false;
	}

	/// <summary>
	/// No face counts as drawn full.
	/// </summary>
	public override int getFacesDrawnFullBitfield(BlockValue _blockValue) {
		return 0; 
	}


	/// <summary>
	/// verts is filled by renderDecorations and vs2 by renderFace; each call overwrites them.
	/// </summary>
	Vector3[] verts = new Vector3[16];
	Vector3[] vs2 = new Vector3[9];
	/// <summary>
	/// Positions come only from _drawPos and _face; _v is used just to look up the texture rect.
	/// </summary>
	public override void renderFace(BlockValue _blockValue, Vector3 _drawPos, BlockFace _face, Vector3[] _v, Color[] _c, MeshBuilder[] _meshes, bool _bWaterLevelReached) {

		// For Bottom the cap is raised one unit and x and z offsets are swapped, tracing the same
		// octagon in the opposite direction: with _drawPos at the origin it starts (0.3,1,0.415),
		// (0.3,1,0.585), while the other branch starts (0.415,0,0.3), (0.585,0,0.3).
		if (_face == BlockFace.Bottom) {
			_drawPos += Vector3.up;
			vs2[0] = new Vector3(_drawPos.x + depth, _drawPos.y, _drawPos.z + s1);
			vs2[1] = new Vector3(_drawPos.x + depth, _drawPos.y, _drawPos.z + s2);
			vs2[2] = new Vector3(_drawPos.x + s1, _drawPos.y, _drawPos.z + 1f - depth);
			vs2[3] = new Vector3(_drawPos.x + s2, _drawPos.y, _drawPos.z + 1f - depth);
			vs2[4] = new Vector3(_drawPos.x + 1f - depth, _drawPos.y, _drawPos.z + s2);
			vs2[5] = new Vector3(_drawPos.x + 1f - depth, _drawPos.y, _drawPos.z + s1);
			vs2[6] = new Vector3(_drawPos.x + s2, _drawPos.y, _drawPos.z + depth);
			vs2[7] = new Vector3(_drawPos.x + s1, _drawPos.y, _drawPos.z + depth);
			vs2[8] = new Vector3(_drawPos.x + 0.5f, _drawPos.y, _drawPos.z + 0.5f);
		} else {
			// Any other face lays the octagon at _drawPos.y, in the same order as the lower wall
			// ring in renderDecorations.
			vs2[0] = new Vector3(_drawPos.x + s1, _drawPos.y, _drawPos.z + depth);
			vs2[1] = new Vector3(_drawPos.x + s2, _drawPos.y, _drawPos.z + depth);
			vs2[2] = new Vector3(_drawPos.x + 1f - depth, _drawPos.y, _drawPos.z + s1);
			vs2[3] = new Vector3(_drawPos.x + 1f - depth, _drawPos.y, _drawPos.z + s2);
			vs2[4] = new Vector3(_drawPos.x + s2, _drawPos.y, _drawPos.z + 1f - depth);
			vs2[5] = new Vector3(_drawPos.x + s1, _drawPos.y, _drawPos.z + 1f - depth);
			vs2[6] = new Vector3(_drawPos.x + depth, _drawPos.y, _drawPos.z + s2);
			vs2[7] = new Vector3(_drawPos.x + depth, _drawPos.y, _drawPos.z + s1);
			vs2[8] = new Vector3(_drawPos.x + 0.5f, _drawPos.y, _drawPos.z + 0.5f);
		}

		// As in the full tube, edge points average their edge's corner colours and the centre
		// averages corners 0 and 2; _c still needs four entries.
		Color[] colors = new Color[9] {
			(_c[0]+_c[1])/2, (_c[0]+_c[1])/2,
	 		(_c[1]+_c[2])/2, (_c[1]+_c[2])/2,
		 	(_c[2]+_c[3])/2, (_c[2]+_c[3])/2,
		 	(_c[3]+_c[0])/2, (_c[3]+_c[0])/2,
			(_c[0]+_c[2])/2,
		};
		MeshBuilder _md = _meshes[this.meshIndex];

		// The rect depends on the face passed in, so the Bottom and None caps look up their rects
		// separately.
		Rect uvSideBack = block.GetUVRect(this.meshIndex, _face, _v, _blockValue);
		Rect uvSideFront = BlockUvHelper.GetLightUvRect(_blockValue);

		// Eight triangles fan from the centre. Their UVs put s1 and s2 on the edges of the unit
		// square, such as (0.415,0) and (0.585,0), so the texture outline reaches the square's
		// edges while the cap itself spans only 0.3 to 0.7.
		_md.AddFace(vs2[0],
			new Vector2(s1, 0), colors[0],
			vs2[1],
			new Vector2(s2, 0), colors[1],
			vs2[8],
			uvMiddle, colors[8],
			uvSideBack, uvSideFront);
		_md.AddFace(vs2[1],
			new Vector2(s2, 0), colors[1],
			vs2[2],
			new Vector2(1, s1), colors[2],
			vs2[8],
			uvMiddle, colors[8],
			uvSideBack, uvSideFront);
		_md.AddFace(vs2[2],
			new Vector2(+1, s1), colors[2],
			vs2[3],
			new Vector2(1, s2), colors[3],
			vs2[8],
			uvMiddle, colors[8],
			uvSideBack, uvSideFront);
		_md.AddFace(vs2[3],
			new Vector2(1, s2), colors[3],
			vs2[4],
			new Vector2(s2, 1), colors[4],
			vs2[8],
			uvMiddle, colors[8],
			uvSideBack, uvSideFront);
		_md.AddFace(vs2[4],
			new Vector2(s2, 1), colors[4],
			vs2[5],
			new Vector2(s1, 1), colors[5],
			vs2[8],
			uvMiddle, colors[8],
			uvSideBack, uvSideFront);
		_md.AddFace(vs2[5],
			new Vector2(s1, 1), colors[5],
			vs2[6],
			new Vector2(0, s2), colors[6],
			vs2[8],
			uvMiddle, colors[8],
			uvSideBack, uvSideFront);
		_md.AddFace(vs2[6],
			new Vector2(0, s2), colors[6],
			vs2[7],
			new Vector2(0, s1), colors[7],
			vs2[8],
			uvMiddle, colors[8],
			uvSideBack, uvSideFront);
		// The last triangle closes the ring from vs2[7] back to vs2[0].
		_md.AddFace(vs2[7],
			new Vector2(0, s1), colors[7],
			vs2[0],
			new Vector2(s1, 0), colors[0],
			vs2[8],
			uvMiddle, colors[8],
			uvSideBack, uvSideFront);
	}

	public override bool IsRenderDecoration() {
		return true;
	}

	
	/// <summary>
	/// Builds the eight side walls from fixed offsets: verts[0..7] trace the octagon at _drawPos.y
	/// and verts[8..15] the same octagon one unit higher, so verts[i+8] sits directly above
	/// verts[i]. With _drawPos at the origin, verts[2] is (0.7,0,0.415) and verts[10] is
	/// (0.7,1,0.415). _v only reaches GetUVRect.
	/// </summary>
	public override void renderDecorations(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _v, LightingAround _lightingAround, MeshBuilder[] _meshes) {
		MeshBuilder meshDescription = _meshes[this.meshIndex];

		verts[0] = new Vector3(_drawPos.x + s1, _drawPos.y, _drawPos.z + depth);
		verts[1] = new Vector3(_drawPos.x + s2, _drawPos.y, _drawPos.z + depth);
		verts[2] = new Vector3(_drawPos.x + 1f - depth, _drawPos.y, _drawPos.z + s1);
		verts[3] = new Vector3(_drawPos.x + 1f - depth, _drawPos.y, _drawPos.z + s2);
		verts[4] = new Vector3(_drawPos.x + s2, _drawPos.y, _drawPos.z + 1f - depth);
		verts[5] = new Vector3(_drawPos.x + s1, _drawPos.y, _drawPos.z + 1f - depth);
		verts[6] = new Vector3(_drawPos.x + depth, _drawPos.y, _drawPos.z + s2);
		verts[7] = new Vector3(_drawPos.x + depth, _drawPos.y, _drawPos.z + s1);

		verts[8] = new Vector3(_drawPos.x + s1, _drawPos.y + 1f, _drawPos.z + depth);
		verts[9] = new Vector3(_drawPos.x + s2, _drawPos.y + 1f, _drawPos.z + depth);
		verts[10] = new Vector3(_drawPos.x + 1f - depth, _drawPos.y + 1f, _drawPos.z + s1);
		verts[11] = new Vector3(_drawPos.x + 1f - depth, _drawPos.y + 1f, _drawPos.z + s2);
		verts[12] = new Vector3(_drawPos.x + s2, _drawPos.y + 1f, _drawPos.z + 1f - depth);
		verts[13] = new Vector3(_drawPos.x + s1, _drawPos.y + 1f, _drawPos.z + 1f - depth);
		verts[14] = new Vector3(_drawPos.x + depth, _drawPos.y + 1f, _drawPos.z + s2);
		verts[15] = new Vector3(_drawPos.x + depth, _drawPos.y + 1f, _drawPos.z + s1);

		// All sixteen colours are the middle lighting value, so the walls are lit evenly.
		Color[] colors = new Color[16] {
			_lightingAround[LightingAround.Pos.Middle].ToColor(),
			_lightingAround[LightingAround.Pos.Middle].ToColor(),
			_lightingAround[LightingAround.Pos.Middle].ToColor(),
			_lightingAround[LightingAround.Pos.Middle].ToColor(),
			_lightingAround[LightingAround.Pos.Middle].ToColor(),
			_lightingAround[LightingAround.Pos.Middle].ToColor(),
			_lightingAround[LightingAround.Pos.Middle].ToColor(),
			_lightingAround[LightingAround.Pos.Middle].ToColor(),
			_lightingAround[LightingAround.Pos.Middle].ToColor(),
			_lightingAround[LightingAround.Pos.Middle].ToColor(),
			_lightingAround[LightingAround.Pos.Middle].ToColor(),
			_lightingAround[LightingAround.Pos.Middle].ToColor(),
			_lightingAround[LightingAround.Pos.Middle].ToColor(),
			_lightingAround[LightingAround.Pos.Middle].ToColor(),
			_lightingAround[LightingAround.Pos.Middle].ToColor(),
			_lightingAround[LightingAround.Pos.Middle].ToColor()
		};

		// Each direction's rect covers two neighbouring walls, the first from uvZero to the middle
		// and the second from the middle to uvRightBot and uvOne.
		Rect uvN = block.GetUVRect(this.meshIndex, BlockFace.North, _v, _blockValue);
		Rect uvW = block.GetUVRect(this.meshIndex, BlockFace.West, _v, _blockValue);
		Rect uvS = block.GetUVRect(this.meshIndex, BlockFace.South, _v, _blockValue);
		Rect uvE = block.GetUVRect(this.meshIndex, BlockFace.East, _v, _blockValue);
		Rect uvSideFront = BlockUvHelper.GetLightUvRect(_blockValue);

		// Each quad joins lower edge i→i+1 to upper edge i+9→i+8; this first one is the flat wall
		// along z = 0.3, from x = 0.415 to 0.585.
		meshDescription.AddFace(
			verts[0], uvZero, colors[0],
			verts[1], uvMidBot, colors[1],
			verts[9], uvMidTop, colors[9],
			verts[8], uvLeftTop, colors[8],
			uvN, uvSideFront);
		// The cut corner from (0.585, 0.3) to (0.7, 0.415) on x and z, sharing uvN with the flat
		// wall before it.
		meshDescription.AddFace(
			verts[1], uvMidBot, colors[1],
			verts[2], uvRightBot, colors[2],
			verts[10], uvOne, colors[10],
			verts[9], uvMidTop, colors[9],
			uvN, uvSideFront);
		meshDescription.AddFace(
			verts[2], uvZero, colors[2],
			verts[3], uvMidBot, colors[3],
			verts[11], uvMidTop, colors[11],
			verts[10], uvLeftTop, colors[10],
			uvW, uvSideFront);
		meshDescription.AddFace(
			verts[3], uvMidBot, colors[3],
			verts[4], uvRightBot, colors[4],
			verts[12], uvOne, colors[12],
			verts[11], uvMidTop, colors[11],
			uvW, uvSideFront);
		meshDescription.AddFace(
			verts[4], uvZero, colors[4],
			verts[5], uvMidBot, colors[5],
			verts[13], uvMidTop, colors[13],
			verts[12], uvLeftTop, colors[12],
			uvS, uvSideFront);
		meshDescription.AddFace(
			verts[5], uvMidBot, colors[5],
			verts[6], uvRightBot, colors[6],
			verts[14], uvOne, colors[14],
			verts[13], uvMidTop, colors[13],
			uvS, uvSideFront);
		meshDescription.AddFace(
			verts[6], uvZero, colors[6],
			verts[7], uvMidBot, colors[7],
			verts[15], uvMidTop, colors[15],
			verts[14], uvLeftTop, colors[14],
			uvE, uvSideFront);
		// The last wall wraps from verts[7] to verts[0], closing the ring.
		meshDescription.AddFace(
			verts[7], uvMidBot, colors[7],
			verts[0], uvRightBot, colors[0],
			verts[8], uvOne, colors[8],
			verts[15], uvMidTop, colors[15],
			uvE, uvSideFront);
	}

	/// <summary>
	/// Same corner setup as the full tube, offsetting a given array in place or building eight
	/// corners from Cube; here the corners only reach the texture lookups.
	/// </summary>
	public override void renderFull(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, MeshBuilder[] _meshes) {
		if (_vertices != null) {
			for (int i = 0; i < _vertices.Length; i++) {
				_vertices[i] += BlockShapeCube.Cube[i] + _drawPos;
			}
		} else {
			_vertices = new Vector3[8];
			for (int i = 0; i < _vertices.Length; i++) {
				_vertices[i] = BlockShapeCube.Cube[i] + _drawPos;
			}
		}

		Color color = _lightingAround[LightingAround.Pos.Middle].ToColor();

		// Walls first, spanning _drawPos.y to _drawPos.y + 1.
		renderDecorations(_blockValue, _drawPos, _vertices, _lightingAround, _meshes);

		// Passing _drawPos - up cancels the lift in renderFace's Bottom branch, so this cap lands
		// at the wall base: for _drawPos.y = 10 it is passed 9 and drawn at 10, wound opposite to
		// the top cap.
		renderFace(_blockValue, _drawPos - Vector3.up, BlockFace.Bottom, new Vector3[] {
			_vertices[1],
			_vertices[2],
			_vertices[6],
			_vertices[5]
		}, new Color[] { color, color, color, color }, _meshes, false);
		// Passing _drawPos + up puts this cap at the wall tops, y = 11 in the same example, since
		// the non-Bottom branch adds no lift.
		renderFace(_blockValue, _drawPos + Vector3.up, BlockFace.None, new Vector3[] {
			_vertices[3],
			_vertices[0],
			_vertices[4],
			_vertices[7]
		}, new Color[] { color, color, color, color }, _meshes, false);
	}
}
