using System.Collections.Generic;
using UnityEngine;

// The geometry of one chunk mesh as it is built: vertices with colours, texture coordinates and normals, and
// triangles, grouped into submeshes by the textures they use. Finished works out the normals.
public class MeshBuilder
{
	// Light factors of faces by the way they face: fd003e is full light (tops, and faces of light-giving
	// blocks), then the -z (fd003a) and +z (fd003c) sides, the -x (fd003b) and +x (fd003d) sides, and bottoms.
	public const float fd003a = 0.8f;

	public const float fd003b = 0.6f;

	public const float fd003c = 0.8f;

	public const float fd003d = 0.6f;

	public const float fd003e = 1f;

	public const float fd003f = 0.5f;

	public List<Vector3> Vertices = new List<Vector3>();

	public List<Color> Colors = new List<Color>();

	public List<Vector2> Uvs = new List<Vector2>();

	public List<Vector3> Normals = new List<Vector3>();

	public List<int> triangles = new List<int>();

	// Per submesh: the texture ids it blends (up to three) and its triangles.
	private List<int[]> subMeshTextures = new List<int[]>();

	private List<List<int>> subMeshTriangles = new List<List<int>>();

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
		return new Color((num == 0) ? 1f : 0f, (num == 1) ? 1f : 0f, (num == 2) ? 1f : 0f, (float)((_sun << 4) | _block) / 256f);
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
	// Uvs stays in step with Vertices.
	private void padUvs()
	{
		while (this.Uvs.Count < this.Vertices.Count)
		{
			this.Uvs.Add(Vector2.zero);
		}
	}
}
