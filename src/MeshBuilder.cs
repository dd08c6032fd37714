using System.Collections.Generic;
using UnityEngine;

// The geometry of one chunk mesh as it is built: vertices with colours, texture coordinates and normals, and
// triangles, grouped into submeshes by the textures they use. Finished works out the normals.
public class MeshBuilder
{
	// Light factors of faces by the way they face: the top's is full light (tops, and faces of light-giving
	// blocks), then the -z (south) and +z (north) sides, the -x (west) and +x (east) sides, and bottoms.
	public const float cLightFactorSouth = 0.8f;

	public const float cLightFactorWest = 0.6f;

	public const float cLightFactorNorth = 0.8f;

	public const float cLightFactorEast = 0.6f;

	public const float cLightFactorTop = 1f;

	public const float cLightFactorBottom = 0.5f;

	public List<Vector3> Vertices = new List<Vector3>();

	public List<Color> Colors = new List<Color>();

	public List<Vector2> Uvs = new List<Vector2>();

	// Per vertex, where it lies in the damage overlay (BlockUvHelper.GetLightUvRect); nothing for undamaged blocks.
	public List<Vector2> Uvs2 = new List<Vector2>();

	public List<Vector3> Normals = new List<Vector3>();

	public List<int> triangles = new List<int>();

	// Per submesh: the texture ids it blends (up to three) and its triangles.
	private List<int[]> subMeshTextures = new List<int[]>();

	private List<List<int>> subMeshTriangles = new List<List<int>>();

	// Corner texture coordinates of a quad from its lower left round (both names are the shapes'), and of the
	// triangles of a corner piece's sides.
	public static readonly Vector2[] offsetUVCache = new Vector2[] { BlockShape.uvZero, BlockShape.uvRightBot, BlockShape.uvOne, BlockShape.uvLeftTop };

	public static readonly Vector2[] TextureAtlas = MeshBuilder.offsetUVCache;

	public static readonly Vector2[] uvsSouth = new Vector2[] { BlockShape.uvRightBot, BlockShape.uvLeftTop, BlockShape.uvZero };

	public static readonly Vector2[] uvsWest = new Vector2[] { BlockShape.uvZero, BlockShape.uvRightBot, BlockShape.uvOne };

	public static readonly Vector2[] uvsTop = new Vector2[] { BlockShape.uvLeftTop, BlockShape.uvZero, BlockShape.uvRightBot };

	public static readonly Vector2[] uvsBottom = new Vector2[] { BlockShape.uvLeftTop, BlockShape.uvRightBot, BlockShape.uvZero };

	public static readonly Vector3 NormalNorth = new Vector3(0f, 0f, 1f);

	public static readonly Vector3 NormalSouth = new Vector3(0f, 0f, -1f);

	public static readonly Vector3 NormalEast = new Vector3(1f, 0f, 0f);

	public static readonly Vector3 NormalWest = new Vector3(-1f, 0f, 0f);

	public static readonly Vector3 NormalBottom = new Vector3(0f, -1f, 0f);

	// _meshIndex is the MeshDescription slot built, -1 for none; the geometry does not depend on it.
	public MeshBuilder(int _meshIndex)
	{
	}

	public List<Vector3> vertices
	{
		get
		{
			return this.Vertices;
		}
	}

	// A submesh blending the three textures: the first that has them all, else a new one.
	public int FindOrCreateSubMesh(int _tex0, int _tex1, int _tex2)
	{
		for (int i = 0; i < this.subMeshTextures.Count; i++)
		{
			int[] array = this.subMeshTextures[i];
			if (System.Array.IndexOf(array, _tex0) >= 0 && System.Array.IndexOf(array, _tex1) >= 0 && System.Array.IndexOf(array, _tex2) >= 0)
			{
				return i;
			}
		}
		List<int> list = new List<int>();
		list.Add(_tex0);
		if (!list.Contains(_tex1))
		{
			list.Add(_tex1);
		}
		if (!list.Contains(_tex2))
		{
			list.Add(_tex2);
		}
		this.subMeshTextures.Add(list.ToArray());
		this.subMeshTriangles.Add(new List<int>());
		return this.subMeshTextures.Count - 1;
	}

	// The vertex colour that selects _textureId in the submesh: its weight in the channel of its slot (red,
	// green, blue) and the light in alpha, sun in the high four bits and block light in the low four.
	public Color GetColorForTextureId(int _subMesh, int _textureId, byte _sun, byte _block)
	{
		int num = System.Array.IndexOf(this.subMeshTextures[_subMesh], _textureId);
		return new Color((num == 0) ? 1f : 0f, (num == 1) ? 1f : 0f, (num == 2) ? 1f : 0f, ((_sun << 4) | _block) / 256f);
	}

	public void AddIndices(int _i0, int _i1, int _i2, int _subMesh)
	{
		this.triangles.Add(_i0);
		this.triangles.Add(_i1);
		this.triangles.Add(_i2);
		this.subMeshTriangles[_subMesh].Add(_i0);
		this.subMeshTriangles[_subMesh].Add(_i1);
		this.subMeshTriangles[_subMesh].Add(_i2);
	}

	// A quad whose corners run round it as seen from the side it faces, the texture rectangle laid on from
	// corner 0 (its lower left) on; its triangles are wound to face that side.
	public void AddQuad(Vector3[] _vertices, Color[] _colors, Rect _uv, int _subMesh)
	{
		this.padUvs();
		int count = this.Vertices.Count;
		for (int i = 0; i < 4; i++)
		{
			this.Vertices.Add(_vertices[i]);
			this.Colors.Add(_colors[i]);
		}
		this.Uvs.Add(new Vector2(_uv.xMin, _uv.yMin));
		this.Uvs.Add(new Vector2(_uv.xMax, _uv.yMin));
		this.Uvs.Add(new Vector2(_uv.xMax, _uv.yMax));
		this.Uvs.Add(new Vector2(_uv.xMin, _uv.yMax));
		this.AddIndices(count, count + 2, count + 1, _subMesh);
		this.AddIndices(count, count + 3, count + 2, _subMesh);
	}

	// The light factor of a side facing _face.
	private static float sideFactor(BlockFace _face)
	{
		switch (_face)
		{
		case BlockFace.Bottom:
			return MeshBuilder.cLightFactorBottom;
		case BlockFace.North:
			return MeshBuilder.cLightFactorNorth;
		case BlockFace.South:
			return MeshBuilder.cLightFactorSouth;
		case BlockFace.West:
			return MeshBuilder.cLightFactorWest;
		case BlockFace.East:
			return MeshBuilder.cLightFactorEast;
		default:
			return MeshBuilder.cLightFactorTop;
		}
	}

	// A vertex whose texture coordinates _uv (0..1 over its face) are laid into the atlas rectangle _uvRect and the
	// damage overlay _uvRect2.
	private int addVertex(Vector3 _v, Vector2 _uv, Color _c, Rect _uvRect, Rect _uvRect2)
	{
		this.Vertices.Add(_v);
		this.Colors.Add(_c);
		this.Uvs.Add(new Vector2(_uvRect.x + _uv.x * _uvRect.width, _uvRect.y + _uv.y * _uvRect.height));
		this.Uvs2.Add(new Vector2(_uvRect2.x + _uv.x * _uvRect2.width, _uvRect2.y + _uv.y * _uvRect2.height));
		return this.Vertices.Count - 1;
	}

	// Shapes lay their faces on the slot's texture atlas by rectangles, so they share one submesh, of no single texture.
	private int atlasSubMesh()
	{
		return this.FindOrCreateSubMesh(-1, -1, -1);
	}

	// A triangle whose corners run round it as seen from the side it faces; its winding faces that side.
	public void AddTexturedTriangle(Vector3 _v0, Vector2 _uv0, Color _c0, Vector3 _v1, Vector2 _uv1, Color _c1, Vector3 _v2, Vector2 _uv2, Color _c2, Rect _uvRect, Rect _uvRect2)
	{
		this.padUvs();
		int num = this.addVertex(_v0, _uv0, _c0, _uvRect, _uvRect2);
		int num2 = this.addVertex(_v1, _uv1, _c1, _uvRect, _uvRect2);
		int num3 = this.addVertex(_v2, _uv2, _c2, _uvRect, _uvRect2);
		this.AddIndices(num, num3, num2, this.atlasSubMesh());
	}

	public void AddFace(Vector3 _v0, Vector2 _uv0, Color _c0, Vector3 _v1, Vector2 _uv1, Color _c1, Vector3 _v2, Vector2 _uv2, Color _c2, Rect _uvRect, Rect _uvRect2)
	{
		this.AddTexturedTriangle(_v0, _uv0, _c0, _v1, _uv1, _c1, _v2, _uv2, _c2, _uvRect, _uvRect2);
	}

	public void AddTriangleNormal(Vector3 _v0, Vector2 _uv0, Color _c0, Vector3 _v1, Vector2 _uv1, Color _c1, Vector3 _v2, Vector2 _uv2, Color _c2, Rect _uvRect, Rect _uvRect2)
	{
		this.AddTexturedTriangle(_v0, _uv0, _c0, _v1, _uv1, _c1, _v2, _uv2, _c2, _uvRect, _uvRect2);
	}

	// A triangle on the lower right half of its texture, mirrored left to right when _bMirror.
	public void AddTriangle(Vector3 _v0, Color _c0, Vector3 _v1, Color _c1, Vector3 _v2, Color _c2, Rect _uvRect, Rect _uvRect2, bool _bMirror)
	{
		float num = _bMirror ? 1f : 0f;
		this.AddTexturedTriangle(_v0, new Vector2(num, 0f), _c0, _v1, new Vector2(1f - num, 0f), _c1, _v2, new Vector2(1f - num, 1f), _c2, _uvRect, _uvRect2);
	}

	public void AddTexturedTriangle(Vector3 _v0, Color _c0, Vector3 _v1, Color _c1, Vector3 _v2, Color _c2, Rect _uvRect, Rect _uvRect2, bool _bMirror)
	{
		this.AddTriangle(_v0, _c0, _v1, _c1, _v2, _c2, _uvRect, _uvRect2, _bMirror);
	}

	public void AddColoredTriangle(Vector3 _v0, Color _c0, Vector3 _v1, Color _c1, Vector3 _v2, Color _c2, Rect _uvRect, Rect _uvRect2)
	{
		this.AddTriangle(_v0, _c0, _v1, _c1, _v2, _c2, _uvRect, _uvRect2, false);
	}

	// A side of a block with its texture _face, lit as a side facing _face: two base corners and the apex.
	public void AddTriangle(Vector3 _v0, Vector3 _v1, Vector3 _v2, int _meshIndex, BlockValue _blockValue, Vector3 _normal, BlockFace _face, byte _sun, byte _block)
	{
		Color color = Lighting.ToColor(_sun, _block, MeshBuilder.sideFactor(_face));
		this.AddTexturedTriangle(_v0, BlockShape.uvZero, color, _v1, BlockShape.uvRightBot, color, _v2, BlockShape.uvMidTop, color, BlockUvHelper.GetFaceUvRect(_meshIndex, _blockValue, _face), BlockUvHelper.GetLightUvRect(_blockValue));
	}

	public void AddTriangleShadowed(Vector3 _v0, Vector3 _v1, Vector3 _v2, int _meshIndex, BlockValue _blockValue, Vector2[] _uvs, BlockFace _face, byte _sun, byte _block)
	{
		Color color = Lighting.ToColor(_sun, _block, MeshBuilder.sideFactor(_face));
		this.AddTexturedTriangle(_v0, _uvs[0], color, _v1, _uvs[1], color, _v2, _uvs[2], color, BlockUvHelper.GetFaceUvRect(_meshIndex, _blockValue, _face), BlockUvHelper.GetLightUvRect(_blockValue));
	}

	// A quad whose corners run round it as seen from the side it faces, with the texture coordinates given.
	public void AddTexturedQuad(Vector3 _v0, Vector2 _uv0, Color _c0, Vector3 _v1, Vector2 _uv1, Color _c1, Vector3 _v2, Vector2 _uv2, Color _c2, Vector3 _v3, Vector2 _uv3, Color _c3, Rect _uvRect, Rect _uvRect2)
	{
		this.padUvs();
		int num = this.addVertex(_v0, _uv0, _c0, _uvRect, _uvRect2);
		this.addVertex(_v1, _uv1, _c1, _uvRect, _uvRect2);
		this.addVertex(_v2, _uv2, _c2, _uvRect, _uvRect2);
		this.addVertex(_v3, _uv3, _c3, _uvRect, _uvRect2);
		int subMesh = this.atlasSubMesh();
		this.AddIndices(num, num + 2, num + 1, subMesh);
		this.AddIndices(num, num + 3, num + 2, subMesh);
	}

	public void AddQuad(Vector3 _v0, Vector2 _uv0, Color _c0, Vector3 _v1, Vector2 _uv1, Color _c1, Vector3 _v2, Vector2 _uv2, Color _c2, Vector3 _v3, Vector2 _uv3, Color _c3, Rect _uvRect, Rect _uvRect2)
	{
		this.AddTexturedQuad(_v0, _uv0, _c0, _v1, _uv1, _c1, _v2, _uv2, _c2, _v3, _uv3, _c3, _uvRect, _uvRect2);
	}

	public void AddQuadNormal(Vector3 _v0, Vector2 _uv0, Color _c0, Vector3 _v1, Vector2 _uv1, Color _c1, Vector3 _v2, Vector2 _uv2, Color _c2, Vector3 _v3, Vector2 _uv3, Color _c3, Rect _uvRect, Rect _uvRect2)
	{
		this.AddTexturedQuad(_v0, _uv0, _c0, _v1, _uv1, _c1, _v2, _uv2, _c2, _v3, _uv3, _c3, _uvRect, _uvRect2);
	}

	public void AddFace(Vector3 _v0, Vector2 _uv0, Color _c0, Vector3 _v1, Vector2 _uv1, Color _c1, Vector3 _v2, Vector2 _uv2, Color _c2, Vector3 _v3, Vector2 _uv3, Color _c3, Rect _uvRect, Rect _uvRect2)
	{
		this.AddTexturedQuad(_v0, _uv0, _c0, _v1, _uv1, _c1, _v2, _uv2, _c2, _v3, _uv3, _c3, _uvRect, _uvRect2);
	}

	// A quad with its whole texture from corner 0 on, mirrored left to right when _bMirror.
	public void AddQuad(Vector3 _v0, Color _c0, Vector3 _v1, Color _c1, Vector3 _v2, Color _c2, Vector3 _v3, Color _c3, Rect _uvRect, Rect _uvRect2, bool _bMirror)
	{
		float num = _bMirror ? 1f : 0f;
		this.AddTexturedQuad(_v0, new Vector2(num, 0f), _c0, _v1, new Vector2(1f - num, 0f), _c1, _v2, new Vector2(1f - num, 1f), _c2, _v3, new Vector2(num, 1f), _c3, _uvRect, _uvRect2);
	}

	// A quad with the block's texture of _face laid on by _uvs, in one colour.
	private void addBlockQuad(Vector3 _v0, Vector3 _v1, Vector3 _v2, Vector3 _v3, BlockValue _blockValue, Vector2[] _uvs, BlockFace _face, Color _c, int _meshIndex)
	{
		this.AddTexturedQuad(_v0, _uvs[0], _c, _v1, _uvs[1], _c, _v2, _uvs[2], _c, _v3, _uvs[3], _c, BlockUvHelper.GetFaceUvRect(_meshIndex, _blockValue, _face), BlockUvHelper.GetLightUvRect(_blockValue));
	}

	// A side of a block with its texture _face, in the light _light of the cell it faces.
	public void AddFace(Vector3 _v0, Vector3 _v1, Vector3 _v2, Vector3 _v3, BlockValue _blockValue, BlockFace _face, Lighting _light, int _meshIndex)
	{
		this.addBlockQuad(_v0, _v1, _v2, _v3, _blockValue, MeshBuilder.offsetUVCache, _face, _light.ToColor(), _meshIndex);
	}

	public void AddRectAsQuad(Vector3 _v0, Vector3 _v1, Vector3 _v2, Vector3 _v3, BlockValue _blockValue, BlockFace _face, Lighting _light, int _meshIndex)
	{
		this.AddFace(_v0, _v1, _v2, _v3, _blockValue, _face, _light, _meshIndex);
	}

	public void AddQuadWithLight(Vector3 _v0, Vector3 _v1, Vector3 _v2, Vector3 _v3, BlockValue _blockValue, BlockFace _face, Lighting _light, int _meshIndex)
	{
		this.AddFace(_v0, _v1, _v2, _v3, _blockValue, _face, _light, _meshIndex);
	}

	// A side of a block with its texture _face, lit as a side facing _face.
	public void AddQuad(Vector3 _v0, Vector3 _v1, Vector3 _v2, Vector3 _v3, BlockValue _blockValue, Vector3 _normal, BlockFace _face, byte _sun, byte _block, int _meshIndex)
	{
		this.addBlockQuad(_v0, _v1, _v2, _v3, _blockValue, MeshBuilder.offsetUVCache, _face, Lighting.ToColor(_sun, _block, MeshBuilder.sideFactor(_face)), _meshIndex);
	}

	// A panel of a plant or bush with the block's texture _face, lit alike from every side.
	public void AddXQuad(Vector3 _v0, Vector3 _v1, Vector3 _v2, Vector3 _v3, BlockValue _blockValue, Vector2[] _uvs, BlockFace _face, byte _sun, byte _block, int _meshIndex)
	{
		this.addBlockQuad(_v0, _v1, _v2, _v3, _blockValue, _uvs, _face, Lighting.ToColor(_sun, _block, MeshBuilder.cLightFactorTop), _meshIndex);
	}

	public void AddDoubleQuadMirrored(Vector3 _v0, Vector3 _v1, Vector3 _v2, Vector3 _v3, BlockValue _blockValue, Vector2[] _uvs, BlockFace _face, byte _sun, byte _block, int _meshIndex)
	{
		this.AddXQuad(_v0, _v1, _v2, _v3, _blockValue, _uvs, _face, _sun, _block, _meshIndex);
	}

	// A panel of grass or leaves on the texture rectangle _uvRect, lit alike from every side; its normal comes from
	// its triangles, as every vertex's does.
	public void AddDoubleQuad(Vector3 _v0, Vector2 _uv0, Vector3 _v1, Vector2 _uv1, Vector3 _v2, Vector2 _uv2, Vector3 _v3, Vector2 _uv3, Vector3 _normal, Vector3 _tangent, Rect _uvRect, byte _sun, byte _block)
	{
		Color color = Lighting.ToColor(_sun, _block, MeshBuilder.cLightFactorTop);
		this.AddTexturedQuad(_v0, _uv0, color, _v1, _uv1, color, _v2, _uv2, color, _v3, _uv3, color, _uvRect, BlockUvHelper.EmptyUvRect);
	}

	// Gives every vertex the normalized sum of the normals of the triangles it belongs to.
	public void Finished()
	{
		this.padUvs();
		this.Normals.Clear();
		for (int i = 0; i < this.Vertices.Count; i++)
		{
			this.Normals.Add(Vector3.zero);
		}
		for (int j = 0; j < this.triangles.Count; j += 3)
		{
			int num = this.triangles[j];
			int num2 = this.triangles[j + 1];
			int num3 = this.triangles[j + 2];
			Vector3 vector = Vector3.Cross(this.Vertices[num2] - this.Vertices[num], this.Vertices[num3] - this.Vertices[num]);
			this.Normals[num] += vector;
			this.Normals[num2] += vector;
			this.Normals[num3] += vector;
		}
		for (int k = 0; k < this.Normals.Count; k++)
		{
			this.Normals[k] = this.Normals[k].normalized;
		}
	}

	// Vertices added straight to Vertices (smooth terrain) carry no texture coordinates; they get zero ones so
	// Uvs and Uvs2 stay in step with Vertices.
	private void padUvs()
	{
		while (this.Uvs.Count < this.Vertices.Count)
		{
			this.Uvs.Add(Vector2.zero);
		}
		while (this.Uvs2.Count < this.Vertices.Count)
		{
			this.Uvs2.Add(Vector2.zero);
		}
	}
}
