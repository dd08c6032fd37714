/*
 * Draws a cone: a flat eight-sided base cut from the corners of one quad, and eight triangles
 * rising from that ring to an apex. renderFull places the cube corners at _drawPos, calls
 * renderDecorations for the sloped sides, then calls renderFace for the base with one uniform
 * colour. Both helpers share the nine-entry vertices buffer. isRenderFace allows a face only
 * toward a Bottom neighbour.
 */
using UnityEngine;

public class BlockShapeCone : BlockShape
{
	private const float cone1 = 0.25f;

	private const float cone2 = 0.75f;

	private const float shrink = 0f;

	/// <summary>
	/// Scratch buffer shared by renderFace and renderDecorations. Each method fills all nine
	/// entries before reading them, so calling one after the other is fine, but the contents do not
	/// outlive a call.
	/// </summary>
	private Vector3[] vertices = new Vector3[9];

	public BlockShapeCone()
	{
		this.hasDecals = false;
		this.needsDecayCheck = false;
		this.modelOffsetY = 0f;
	}

	/// <summary>
	/// Only the Bottom face is drawn. It is skipped when the neighbour's shape has decals or is
	/// this same shape object.
	/// </summary>
	public override bool isRenderFace(BlockValue _blockValue, BlockFace _face, BlockValue _adjBlockValue)
	{
		if (_face != BlockFace.Bottom)
		{
			return false;
		}
		if (Block.BlocksById[(int)_adjBlockValue.type].Shape.hasDecals)
		{
			return false;
		}
		if ((object)Block.BlocksById[(int)_adjBlockValue.type].Shape == (object)this)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns an empty bitfield, so no face is reported as drawn in full.
	/// </summary>
	public override int getFacesDrawnFullBitfield(BlockValue _blockValue)
	{
		return 0;
	}

	/// <summary>
	/// Turns the four-corner face into an octagon, with points a quarter and three quarters along
	/// each edge. For example, edge (0,0,0)-(1,0,0) gives (0.25,0,0) and (0.75,0,0). Point 8 is
	/// halfway along the diagonal from corner 0 to corner 2, and each edge point takes the average
	/// colour of that edge's two corners.
	/// </summary>
	public override void renderFace(BlockValue _blockValue, Vector3 _worldPos, BlockFace _face, Vector3[] _v, Color[] _c, MeshBuilder[] _meshes, bool _bWaterLevelReached)
	{
		this.vertices[0] = _v[0] + (_v[1] - _v[0]) * 0.25f;
		this.vertices[1] = _v[0] + (_v[1] - _v[0]) * 0.75f;
		this.vertices[2] = _v[1] + (_v[2] - _v[1]) * 0.25f;
		this.vertices[3] = _v[1] + (_v[2] - _v[1]) * 0.75f;
		this.vertices[4] = _v[2] + (_v[3] - _v[2]) * 0.25f;
		this.vertices[5] = _v[2] + (_v[3] - _v[2]) * 0.75f;
		this.vertices[6] = _v[3] + (_v[0] - _v[3]) * 0.25f;
		this.vertices[7] = _v[3] + (_v[0] - _v[3]) * 0.75f;
		this.vertices[8] = _v[0] + (_v[2] - _v[0]) * 0.5f;
		Color[] lc = new Color[]
		{
			(_c[0] + _c[1]) / 2f,
			(_c[0] + _c[1]) / 2f,
			(_c[1] + _c[2]) / 2f,
			(_c[1] + _c[2]) / 2f,
			(_c[2] + _c[3]) / 2f,
			(_c[2] + _c[3]) / 2f,
			(_c[3] + _c[0]) / 2f,
			(_c[3] + _c[0]) / 2f,
			(_c[0] + _c[2]) / 2f
		};
		MeshBuilder meshDescription = _meshes[(int)this.meshIndex];
		Rect textureAtlas = this.block.GetUVRect(this.meshIndex, _face, _v, _blockValue);
		Rect textureAtlas2 = BlockUvHelper.GetLightUvRect(_blockValue);
		// Fan of eight triangles around point 8. The UVs put each octagon point on the matching
		// edge of the unit square at 0.25 or 0.75, so the texture is cropped at the corners rather
		// than stretched.
		meshDescription.AddTexturedTriangle(this.vertices[0], new Vector2(0.25f, 0f), lc[0], this.vertices[1], new Vector2(0.75f, 0f), lc[1], this.vertices[8], BlockShape.uvMiddle, lc[0], textureAtlas, textureAtlas2);
		meshDescription.AddTexturedTriangle(this.vertices[1], new Vector2(0.75f, 0f), lc[1], this.vertices[2], new Vector2(1f, 0.25f), lc[2], this.vertices[8], BlockShape.uvMiddle, lc[8], textureAtlas, textureAtlas2);
		meshDescription.AddTexturedTriangle(this.vertices[2], new Vector2(1f, 0.25f), lc[2], this.vertices[3], new Vector2(1f, 0.75f), lc[3], this.vertices[8], BlockShape.uvMiddle, lc[8], textureAtlas, textureAtlas2);
		meshDescription.AddTexturedTriangle(this.vertices[3], new Vector2(1f, 0.75f), lc[3], this.vertices[4], new Vector2(0.75f, 1f), lc[4], this.vertices[8], BlockShape.uvMiddle, lc[8], textureAtlas, textureAtlas2);
		meshDescription.AddTexturedTriangle(this.vertices[4], new Vector2(0.75f, 1f), lc[4], this.vertices[5], new Vector2(0.25f, 1f), lc[5], this.vertices[8], BlockShape.uvMiddle, lc[8], textureAtlas, textureAtlas2);
		meshDescription.AddTexturedTriangle(this.vertices[5], new Vector2(0.25f, 1f), lc[5], this.vertices[6], new Vector2(0f, 0.75f), lc[6], this.vertices[8], BlockShape.uvMiddle, lc[8], textureAtlas, textureAtlas2);
		meshDescription.AddTexturedTriangle(this.vertices[6], new Vector2(0f, 0.75f), lc[6], this.vertices[7], new Vector2(0f, 0.25f), lc[7], this.vertices[8], BlockShape.uvMiddle, lc[8], textureAtlas, textureAtlas2);
		meshDescription.AddTexturedTriangle(this.vertices[7], new Vector2(0f, 0.25f), lc[7], this.vertices[0], new Vector2(0.25f, 0f), lc[0], this.vertices[8], BlockShape.uvMiddle, lc[8], textureAtlas, textureAtlas2);
	}

	public override bool IsRenderDecoration()
	{
		return true;
	}

	/// <summary>
	/// Builds a ring from the quarter and three-quarter points of edges 0-3, 3-7, 7-4 and 4-0 of
	/// the eight corners. The apex sits above the midpoint of corners 1 and 6, at corner 1's
	/// height. Eight triangles join the ring to the apex, two per side texture, in North, West,
	/// South, East order.
	/// </summary>
	public override void renderDecorations(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _v, LightingAround _lightingAround, MeshBuilder[] _meshes)
	{
		MeshBuilder meshDescription = _meshes[(int)this.meshIndex];
		this.vertices[0] = new Vector3(_v[0].x + (_v[3].x - _v[0].x) * 0.25f, _v[0].y + (_v[3].y - _v[0].y) * 0.25f, _v[0].z + (_v[3].z - _v[0].z) * 0.25f);
		this.vertices[1] = new Vector3(_v[0].x + (_v[3].x - _v[0].x) * 0.75f, _v[0].y + (_v[3].y - _v[0].y) * 0.75f, _v[0].z + (_v[3].z - _v[0].z) * 0.75f);
		this.vertices[2] = new Vector3(_v[3].x + (_v[7].x - _v[3].x) * 0.25f, _v[3].y + (_v[7].y - _v[3].y) * 0.25f, _v[3].z + (_v[7].z - _v[3].z) * 0.25f);
		this.vertices[3] = new Vector3(_v[3].x + (_v[7].x - _v[3].x) * 0.75f, _v[3].y + (_v[7].y - _v[3].y) * 0.75f, _v[3].z + (_v[7].z - _v[3].z) * 0.75f);
		this.vertices[4] = new Vector3(_v[7].x + (_v[4].x - _v[7].x) * 0.25f, _v[7].y + (_v[4].y - _v[7].y) * 0.25f, _v[7].z + (_v[4].z - _v[7].z) * 0.25f);
		this.vertices[5] = new Vector3(_v[7].x + (_v[4].x - _v[7].x) * 0.75f, _v[7].y + (_v[4].y - _v[7].y) * 0.75f, _v[7].z + (_v[4].z - _v[7].z) * 0.75f);
		this.vertices[6] = new Vector3(_v[4].x + (_v[0].x - _v[4].x) * 0.25f, _v[4].y + (_v[0].y - _v[4].y) * 0.25f, _v[4].z + (_v[0].z - _v[4].z) * 0.25f);
		this.vertices[7] = new Vector3(_v[4].x + (_v[0].x - _v[4].x) * 0.75f, _v[4].y + (_v[0].y - _v[4].y) * 0.75f, _v[4].z + (_v[0].z - _v[4].z) * 0.75f);
		this.vertices[8] = new Vector3(_v[1].x + (_v[6].x - _v[1].x) * 0.5f, _v[1].y, _v[1].z + (_v[6].z - _v[1].z) * 0.5f);
		// Uses uniform light from the middle sample; corner colours are not blended for the sides.
		Color lc = _lightingAround[LightingAround.Pos.Middle].ToColor();
		Rect textureAtlas = this.block.GetUVRect(this.meshIndex, BlockFace.North, _v, _blockValue);
		Rect textureAtlas2 = this.block.GetUVRect(this.meshIndex, BlockFace.West, _v, _blockValue);
		Rect textureAtlas3 = this.block.GetUVRect(this.meshIndex, BlockFace.South, _v, _blockValue);
		Rect textureAtlas4 = this.block.GetUVRect(this.meshIndex, BlockFace.East, _v, _blockValue);
		Rect textureAtlas5 = BlockUvHelper.GetLightUvRect(_blockValue);
		meshDescription.AddTexturedTriangle(this.vertices[0], BlockShape.uvZero, lc, this.vertices[1], BlockShape.uvMidBot, lc, this.vertices[8], BlockShape.uvLeftTop, lc, textureAtlas, textureAtlas5);
		meshDescription.AddTexturedTriangle(this.vertices[1], BlockShape.uvMidBot, lc, this.vertices[2], BlockShape.uvRightBot, lc, this.vertices[8], BlockShape.uvOne, lc, textureAtlas, textureAtlas5);
		meshDescription.AddTexturedTriangle(this.vertices[2], BlockShape.uvZero, lc, this.vertices[3], BlockShape.uvMidBot, lc, this.vertices[8], BlockShape.uvMidTop, lc, textureAtlas2, textureAtlas5);
		meshDescription.AddTexturedTriangle(this.vertices[3], BlockShape.uvMidBot, lc, this.vertices[4], BlockShape.uvRightBot, lc, this.vertices[8], BlockShape.uvOne, lc, textureAtlas2, textureAtlas5);
		meshDescription.AddTexturedTriangle(this.vertices[4], BlockShape.uvZero, lc, this.vertices[5], BlockShape.uvMidBot, lc, this.vertices[8], BlockShape.uvMidTop, lc, textureAtlas3, textureAtlas5);
		meshDescription.AddTexturedTriangle(this.vertices[5], BlockShape.uvMidBot, lc, this.vertices[6], BlockShape.uvRightBot, lc, this.vertices[8], BlockShape.uvOne, lc, textureAtlas3, textureAtlas5);
		meshDescription.AddTexturedTriangle(this.vertices[6], BlockShape.uvZero, lc, this.vertices[7], BlockShape.uvMidBot, lc, this.vertices[8], BlockShape.uvMidTop, lc, textureAtlas4, textureAtlas5);
		meshDescription.AddTexturedTriangle(this.vertices[7], BlockShape.uvMidBot, lc, this.vertices[0], BlockShape.uvRightBot, lc, this.vertices[8], BlockShape.uvOne, lc, textureAtlas4, textureAtlas5);
	}

	/// <summary>
	/// When _vertices is given, its entries are treated as offsets, and Cube[i] plus _drawPos is
	/// added to each in place, so the caller's array is changed. It must not hold more entries than
	/// BlockShapeCube.Cube. When _vertices is null, a fresh eight-point cube at _drawPos is used.
	/// </summary>
	public override void renderFull(BlockValue _blockValue, Vector3 _drawPos, Vector3[] _vertices, LightingAround _lightingAround, MeshBuilder[] _meshes)
	{
		if (_vertices != null)
		{
			for (int i = 0; i < _vertices.Length; i++)
			{
				_vertices[i] += BlockShapeCube.Cube[i] + _drawPos;
			}
		}
		else
		{
			_vertices = new Vector3[8];
			for (int j = 0; j < _vertices.Length; j++)
			{
				_vertices[j] = BlockShapeCube.Cube[j] + _drawPos;
			}
		}
		Color color = _lightingAround[LightingAround.Pos.Middle].ToColor();
		this.renderDecorations(_blockValue, _drawPos, _vertices, _lightingAround, _meshes);
		// Corners 3, 0, 4 and 7 are the same corners the sloped sides ring around, so this face
		// closes the cone. Passing BlockFace.Top makes it use the Top texture.
		Vector3[] vrts = new Vector3[]
		{
			_vertices[3],
			_vertices[0],
			_vertices[4],
			_vertices[7]
		};
		Color[] rgba = new Color[]
		{
			color,
			color,
			color,
			color
		};
		this.renderFace(_blockValue, _drawPos, BlockFace.Top, vrts, rgba, _meshes, false);
	}
}
