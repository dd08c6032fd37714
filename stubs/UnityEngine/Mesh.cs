// Stand-in for the engine: a mesh asset; it holds the vertices, triangles, texture coordinates and skinning set on it, and merges meshes.
namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public BoneWeight[] boneWeights = new BoneWeight[0];
		public Matrix4x4[] bindposes = new Matrix4x4[0];
		public int subMeshCount = 1;
		public Bounds bounds;

		public int vertexCount
		{
			get { return this.vertices.Length; }
		}

		/// <summary>
		/// This mesh becomes the meshes given, one after the other, their vertices placed by their
		/// matrices; merged, it has one submesh, else one for each mesh.
		/// </summary>
		public void CombineMeshes(CombineInstance[] _combine, bool _mergeSubMeshes, bool _useMatrices)
		{
			System.Collections.Generic.List<Vector3> verts = new System.Collections.Generic.List<Vector3>();
			System.Collections.Generic.List<Vector2> uvs = new System.Collections.Generic.List<Vector2>();
			System.Collections.Generic.List<int> tris = new System.Collections.Generic.List<int>();
			foreach (CombineInstance ci in _combine)
			{
				int offset = verts.Count;
				foreach (Vector3 v in ci.mesh.vertices)
				{
					verts.Add(_useMatrices ? ci.transform.MultiplyVector(v) + new Vector3(ci.transform.m03, ci.transform.m13, ci.transform.m23) : v);
				}
				uvs.AddRange(ci.mesh.uv);
				foreach (int t in ci.mesh.triangles)
				{
					tris.Add(t + offset);
				}
			}
			this.vertices = verts.ToArray();
			this.uv = uvs.ToArray();
			this.triangles = tris.ToArray();
			this.subMeshCount = _mergeSubMeshes ? 1 : _combine.Length;
		}

		public void RecalculateBounds()
		{
			if (this.vertices.Length == 0)
			{
				this.bounds = default(Bounds);
				return;
			}
			Vector3 min = this.vertices[0];
			Vector3 max = this.vertices[0];
			foreach (Vector3 v in this.vertices)
			{
				min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
				max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
			}
			this.bounds.SetMinMax(min, max);
		}
	}
}
