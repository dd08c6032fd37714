/*
 * Builds the mesh of an octagonal tube that fills one block. renderFace turns any four-corner face
 * into an octagon cap, and renderDecorations joins two such octagons, cut from the block's eight
 * corners, with eight wall quads. renderFull sets up those corners from the shared cube table and
 * the draw position, then draws the walls, a top cap and a bottom cap. Each method writes its
 * points into an instance array before passing them to the mesh builder, so the points last only
 * until the next call on the same shape object.
 */
using UnityEngine;

public class BlockShapeTube : BlockShape {
	public BlockShapeTube() {
		isMultiBlock = false;
		isFacingEntity = false;
		NameId = 0;
	}

	/// <summary>
	/// Only the None and Bottom caps can be drawn, and only when the neighbour's shape is neither
	/// multi-block nor this same instance, so two tubes meeting at that face hide the cap between
	/// them. Every other face reports false, since the walls come from renderDecorations.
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
	/// An empty bitfield: no face of this shape counts as drawn full.
	/// </summary>
	public override int getFacesDrawnFullBitfield(BlockValue _blockValue) {
		return 0;
	}

	/// <summary>
	/// Octagon corners sit a quarter and three quarters of the way along each edge.
	/// </summary>
	private const float s1 = 0.25f;
	private const float s2 = 0.75f;
	/// <summary>
	/// Scratch buffer for the nine cap points, overwritten on every renderFace call.
	/// </summary>
	Vector3[] vs = new Vector3[9];
	/// <summary>
	/// Cuts the quad _v[0..3] into an octagon: two points per edge at s1 and s2, taken in the order
	/// 0→1→2→3→0, plus the centre vs[8] halfway along diagonal 0–2. For the square
	/// (0,0),(1,0),(1,1),(0,1) this gives
	/// (0.25,0),(0.75,0),(1,0.25),(1,0.75),(0.75,1),(0.25,1),(0,0.75),(0,0.25) and centre
	/// (0.5,0.5).
	/// </summary>
	public override void renderFace(BlockValue _blockValue, Vector3 _worldPos, BlockFace _face, Vector3[] _v, Color[] _c, MeshBuilder[] _meshes, bool _bWaterLevelReached) {
		vs[0] = _v[0] + (_v[1] - _v[0]) * s1;
		vs[1] = _v[0] + (_v[1] - _v[0]) * s2;
		vs[2] = _v[1] + (_v[2] - _v[1]) * s1;
		vs[3] = _v[1] + (_v[2] - _v[1]) * s2;
		vs[4] = _v[2] + (_v[3] - _v[2]) * s1;
		vs[5] = _v[2] + (_v[3] - _v[2]) * s2;
		vs[6] = _v[3] + (_v[0] - _v[3]) * s1;
		vs[7] = _v[3] + (_v[0] - _v[3]) * s2;
		vs[8] = _v[0] + (_v[2] - _v[0]) * 0.5f;
		// Each edge point takes the mean of its edge's two corner colours and the centre the mean
		// of corners 0 and 2, so _c needs at least four entries.
		Color[] colors = new Color[9] {
			(_c[0]+_c[1])/2, (_c[0]+_c[1])/2,
	 		(_c[1]+_c[2])/2, (_c[1]+_c[2])/2,
		 	(_c[2]+_c[3])/2, (_c[2]+_c[3])/2,
		 	(_c[3]+_c[0])/2, (_c[3]+_c[0])/2,
			(_c[0]+_c[2])/2,
		};
		MeshBuilder _md = _meshes[this.meshIndex];

		// The back rect comes from the owning block for the face being drawn, the front rect from
		// BlockUvHelper's light rect for this block value.
		Rect uvSideBack = block.GetUVRect(this.meshIndex, _face, _v, _blockValue);
		Rect uvSideFront = BlockUvHelper.GetLightUvRect(_blockValue);

		// Eight triangles fan from the centre, one per octagon edge in ring order. Their vertex
		// UVs repeat the octagon's layout on the unit square, such as (s1,0) and (s2,0) for this
		// first edge, so the texture is cut in the cap's shape.
		_md.AddFace(vs[0],
			new Vector2(s1, 0), colors[0],
			vs[1],
			new Vector2(s2, 0), colors[1],
			vs[8],
			uvMiddle, colors[8],
			uvSideBack, uvSideFront);
		_md.AddFace(vs[1],
			new Vector2(s2, 0), colors[1],
			vs[2],
			new Vector2(1, s1), colors[2],
			vs[8],
			uvMiddle, colors[8],
			uvSideBack, uvSideFront);
		_md.AddFace(vs[2],
			new Vector2(1, s1), colors[2],
			vs[3],
			new Vector2(1, s2), colors[3],
			vs[8],
			uvMiddle, colors[8],
			uvSideBack, uvSideFront);
		_md.AddFace(vs[3],
			new Vector2(1, s2), colors[3],
			vs[4],
			new Vector2(s2, 1), colors[4],
			vs[8],
			uvMiddle, colors[8],
			uvSideBack, uvSideFront);
		_md.AddFace(vs[4],
			new Vector2(s2, 1), colors[4],
			vs[5],
			new Vector2(s1, 1), colors[5],
			vs[8],
			uvMiddle, colors[8],
			uvSideBack, uvSideFront);
		_md.AddFace(vs[5],
			new Vector2(s1, 1), colors[5],
			vs[6],
			new Vector2(0, s2), colors[6],
			vs[8],
			uvMiddle, colors[8],
			uvSideBack, uvSideFront);
		_md.AddFace(vs[6],
			new Vector2(0, s2), colors[6],
			vs[7],
			new Vector2(0, s1), colors[7],
			vs[8],
			uvMiddle, colors[8],
			uvSideBack, uvSideFront);
		// Closes the ring with the edge from vs[7] back to vs[0].
		_md.AddFace(vs[7],
			new Vector2(0, s1), colors[7],
			vs[0],
			new Vector2(s1, 0), colors[0],
			vs[8],
			uvMiddle, colors[8],
			uvSideBack, uvSideFront);
	}

	public override bool IsRenderDecoration() {
		return true;
	}

	/// <summary>
	/// Scratch buffer for the two wall rings, eight points each, overwritten on every
	/// renderDecorations call.
	/// </summary>
	Vector3[] verts = new Vector3[16];
	/// <summary>
	/// Expects _v to hold the eight cube corners as renderFull builds them. verts[0..7] trace the
	/// octagon around corners 0→3→7→4 and verts[8..15] the one around 1→2→6→5; since the rings pair
	/// corner 0 with 1, 3 with 2, 7 with 6 and 4 with 5, verts[i+8] always matches verts[i].
	/// </summary>
	public override void renderDecorations(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _v, LightingAround _lightingAround, MeshBuilder[] _meshes) {
		MeshBuilder meshDescription = _meshes[this.meshIndex];

		verts[0] = _v[0] + (_v[3] - _v[0]) * s1;
		verts[1] = _v[0] + (_v[3] - _v[0]) * s2;
		verts[2] = _v[3] + (_v[7] - _v[3]) * s1;
		verts[3] = _v[3] + (_v[7] - _v[3]) * s2;
		verts[4] = _v[7] + (_v[4] - _v[7]) * s1;
		verts[5] = _v[7] + (_v[4] - _v[7]) * s2;
		verts[6] = _v[4] + (_v[0] - _v[4]) * s1;
		verts[7] = _v[4] + (_v[0] - _v[4]) * s2;

		verts[8] = _v[1] + (_v[2] - _v[1]) * s1;
		verts[9] = _v[1] + (_v[2] - _v[1]) * s2;
		verts[10] = _v[2] + (_v[6] - _v[2]) * s1;
		verts[11] = _v[2] + (_v[6] - _v[2]) * s2;
		verts[12] = _v[6] + (_v[5] - _v[6]) * s1;
		verts[13] = _v[6] + (_v[5] - _v[6]) * s2;
		verts[14] = _v[5] + (_v[1] - _v[5]) * s1;
		verts[15] = _v[5] + (_v[1] - _v[5]) * s2;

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

		// One texture rect per side direction, each shared by two neighbouring walls.
		Rect uvN = block.GetUVRect(this.meshIndex, BlockFace.North, _v, _blockValue);
		Rect uvW = block.GetUVRect(this.meshIndex, BlockFace.West, _v, _blockValue);
		Rect uvS = block.GetUVRect(this.meshIndex, BlockFace.South, _v, _blockValue);
		Rect uvE = block.GetUVRect(this.meshIndex, BlockFace.East, _v, _blockValue);
		Rect uvSideFront = BlockUvHelper.GetLightUvRect(_blockValue);

		// Each wall joins lower edge i→i+1 to upper edge i+9→i+8. Two walls sharing a rect split
		// it at uvMidBot and uvMidTop: the first spans uvZero to the middle, the second the middle
		// to uvRightBot and uvOne.
		meshDescription.AddFace(
			verts[0], uvZero, colors[0],
			verts[1], uvMidBot, colors[1],
			verts[9], uvMidTop, colors[9],
			verts[8], uvLeftTop, colors[8],
			uvN, uvSideFront);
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
		// The last wall wraps around, joining verts[7]→verts[0] to verts[8]→verts[15].
		meshDescription.AddFace(
			verts[7], uvMidBot, colors[7],
			verts[0], uvRightBot, colors[0],
			verts[8], uvOne, colors[8],
			verts[15], uvMidTop, colors[15],
			uvE, uvSideFront);
	}

	/// <summary>
	/// A given array is offset in place by the matching cube corner plus _drawPos, changing the
	/// caller's array, so Cube needs at least as many entries; with null, eight corners are built
	/// from Cube plus _drawPos.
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

		renderDecorations(_blockValue, _drawPos, _vertices, _lightingAround, _meshes);

		// Top cap over corners 1,2,6,5, the same ring as verts[8..15].
		renderFace(_blockValue, _drawPos, BlockFace.Top, new Vector3[] {
			_vertices[1],
			_vertices[2],
			_vertices[6],
			_vertices[5]
		}, new Color[] { color, color, color, color }, _meshes, false);
		// Bottom cap over corners 3,0,4,7, the lower ring traced in the reverse turning direction
		// of the top cap, passed as BlockFace.None for the texture rect lookup.
		renderFace(_blockValue, _drawPos, BlockFace.None, new Vector3[] {
			_vertices[3],
			_vertices[0],
			_vertices[4],
			_vertices[7]
		}, new Color[] { color, color, color, color }, _meshes, false);
	}
}
