using System.Collections.Generic;
using UnityEngine;

// Tables for polygonizing density cells, and the scratch records MeshGeneratorMC2 fills. A regular cell's case is
// the bit pattern of its negative (inside) corners, corner i at x = bit 0, y = bit 1, z = bit 2 of i. Each case is
// its own class: RegularVertexData lists the edges the surface crosses and RegularCellData the triangles over
// them, wound so the surface faces the positive side. An edge code holds the corners (bits 0..7, lower corner
// in bits 4..7), the slot its vertex is cached in (8..11: 1 y, 2 x, 3 z edges) and the way back to the cell
// that owns the edge at its corner 7 (12..15: bits 1 x, 2 y, 4 z, or 8 for an edge of this cell).
// The tables are built from the cube's faces: on each face the surface line keeps the inside corners on its
// left as seen from outside, and where two inside corners sit diagonally each is cut off alone, so both cells
// sharing a face cut it alike and the surface closes. The transition and alternate-triangulation tables of the
// level-of-detail pass are left empty.
public class MeshTables
{
	public struct BuildVertex
	{
		public Vector3i position0;

		public Vector3i position1;

		public Vector3 normal;

		public byte material;

		public int nextIndex;

		public int texture;

		public Color color;

		public byte statusFlags;

		public ushort remapIndex;
	}

	public struct BuildTriangle
	{
		public ushort index0;

		public ushort index1;

		public ushort index2;

		public byte sun;

		public byte block;

		public bool inclusionFlag;

		public int submeshIdx;
	}

	public class CellTriangulation
	{
		// Vertex count in the high four bits, triangle count in the low four.
		public byte geometryCounts;

		// Three indices into the cell's vertex list per triangle.
		public byte[] vertexIndex = new byte[0];

		public int GetVertexCount()
		{
			return this.geometryCounts >> 4;
		}

		public int GetTriangleCount()
		{
			return this.geometryCounts & 15;
		}
	}

	public class TransitionCellData : MeshTables.CellTriangulation
	{
	}

	public class InternalEdgeData
	{
		public int edgeCount;

		public byte[,] vertexIndex = new byte[0, 4];
	}

	public static byte[] RegularCellClass = new byte[256];

	public static MeshTables.CellTriangulation[,] RegularCellData = new MeshTables.CellTriangulation[2, 256];

	public static ushort[][] RegularVertexData = new ushort[256][];

	public static MeshTables.InternalEdgeData[,] regularInternalEdgeData = new MeshTables.InternalEdgeData[2, 256];

	public static byte[] TransitionCellClass = new byte[512];

	public static MeshTables.TransitionCellData[] transitionCellData = new MeshTables.TransitionCellData[] { new MeshTables.TransitionCellData() };

	public static ushort[][] TransitionVertexData = new ushort[512][];

	public static byte[] TransitionCornerData = new byte[13];

	static MeshTables()
	{
		MeshTables.InternalEdgeData internalEdgeData = new MeshTables.InternalEdgeData();
		for (int i = 0; i < 256; i++)
		{
			MeshTables.RegularCellClass[i] = (byte)i;
			MeshTables.buildRegularCell(i);
			MeshTables.RegularCellData[1, i] = MeshTables.RegularCellData[0, i];
			MeshTables.regularInternalEdgeData[0, i] = internalEdgeData;
			MeshTables.regularInternalEdgeData[1, i] = internalEdgeData;
		}
		for (int j = 0; j < 512; j++)
		{
			MeshTables.TransitionVertexData[j] = new ushort[0];
		}
	}

	private static void buildRegularCell(int _case)
	{
		// next[e] is the edge the surface line runs on to after crossing edge e, e = lower corner * 8 + upper.
		int[] next = new int[64];
		for (int i = 0; i < 64; i++)
		{
			next[i] = -1;
		}
		for (int face = 0; face < 6; face++)
		{
			int axis = face >> 1;
			int side = (face & 1) << axis;
			int u = 1 << (axis + 1) % 3;
			int v = 1 << (axis + 2) % 3;
			int[] corners = new int[] { side, side | u, side | u | v, side | v };
			for (int k = 0; k < 4; k++)
			{
				// A run of inside corners ending at corner k: the line enters through the edge before the run and
				// leaves through the edge after it.
				if (((_case >> corners[k]) & 1) == 0 || ((_case >> corners[(k + 1) % 4]) & 1) != 0)
				{
					continue;
				}
				int first = k;
				while (((_case >> corners[(first + 3) % 4]) & 1) != 0)
				{
					first = (first + 3) % 4;
				}
				int from = MeshTables.edgeOf(corners[(first + 3) % 4], corners[first]);
				int to = MeshTables.edgeOf(corners[k], corners[(k + 1) % 4]);
				float sign = ((face & 1) == 0) ? -1f : 1f;
				Vector3 normal = new Vector3((axis == 0) ? sign : 0f, (axis == 1) ? sign : 0f, (axis == 2) ? sign : 0f);
				Vector3 fromPos = MeshTables.edgeMiddle(from);
				if (Vector3.Dot(Vector3.Cross(MeshTables.edgeMiddle(to) - fromPos, MeshTables.cornerPos(corners[k]) - fromPos), normal) < 0f)
				{
					int num = from;
					from = to;
					to = num;
				}
				next[from] = to;
			}
		}
		List<ushort> edges = new List<ushort>();
		List<byte> indices = new List<byte>();
		for (int e = 0; e < 64; e++)
		{
			if (next[e] < 0)
			{
				continue;
			}
			// One closed loop round the cell: its edges become vertices and it is fanned into triangles, against the
			// loop's turn so they face the outside, from the vertex that puts the fewest inner lines along a cube
			// face (the neighbour cell could draw a line there too).
			List<int> loop = new List<int>();
			for (int cur = e; next[cur] >= 0; )
			{
				loop.Add(cur);
				int num2 = next[cur];
				next[cur] = -1;
				cur = num2;
			}
			int count = loop.Count;
			int first = 0;
			int fewest = int.MaxValue;
			for (int s = 0; s < count; s++)
			{
				int onFace = 0;
				for (int m = 2; m < count - 1; m++)
				{
					if (MeshTables.shareFace(loop[s], loop[(s + m) % count]))
					{
						onFace++;
					}
				}
				if (onFace < fewest)
				{
					fewest = onFace;
					first = s;
				}
			}
			int start = edges.Count;
			for (int n = 0; n < count; n++)
			{
				edges.Add(MeshTables.edgeCode(loop[(first + n) % count]));
			}
			for (int l = start + 1; l < edges.Count - 1; l++)
			{
				indices.Add((byte)start);
				indices.Add((byte)(l + 1));
				indices.Add((byte)l);
			}
		}
		MeshTables.CellTriangulation cellTriangulation = new MeshTables.CellTriangulation();
		cellTriangulation.geometryCounts = (byte)(edges.Count << 4 | indices.Count / 3);
		cellTriangulation.vertexIndex = indices.ToArray();
		MeshTables.RegularCellData[0, _case] = cellTriangulation;
		MeshTables.RegularVertexData[_case] = edges.ToArray();
	}

	private static int edgeOf(int _c0, int _c1)
	{
		return Mathf.Min(_c0, _c1) * 8 + Mathf.Max(_c0, _c1);
	}

	// Whether two edges lie on one face of the cell: one axis both run across with their corners on the same side.
	private static bool shareFace(int _edge0, int _edge1)
	{
		int along = ((_edge0 >> 3) ^ (_edge0 & 7)) | ((_edge1 >> 3) ^ (_edge1 & 7));
		for (int bit = 1; bit < 8; bit <<= 1)
		{
			if ((along & bit) == 0 && ((_edge0 >> 3) & bit) == ((_edge1 >> 3) & bit))
			{
				return true;
			}
		}
		return false;
	}

	private static Vector3 cornerPos(int _corner)
	{
		return new Vector3(_corner & 1, (_corner >> 1) & 1, (_corner >> 2) & 1);
	}

	private static Vector3 edgeMiddle(int _edge)
	{
		return (MeshTables.cornerPos(_edge >> 3) + MeshTables.cornerPos(_edge & 7)) * 0.5f;
	}

	private static ushort edgeCode(int _edge)
	{
		int c0 = _edge >> 3;
		int c1 = _edge & 7;
		int axis = c0 ^ c1;
		int slot = (axis == 2) ? 1 : ((axis == 1) ? 2 : 3);
		int dir = c1 ^ 7;
		return (ushort)(((dir == 0) ? 8 : dir) << 12 | slot << 8 | c0 << 4 | c1);
	}
}
