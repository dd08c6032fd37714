using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The block shapes of blocks.xml as the running world meshes the chunk they stand in: chunk 20,20,
/// high in the air, one shape to a cell three blocks apart.
/// </summary>
[Collection("Game")]
public class BlockShapeTests
{
	private GameFixture game;

	public BlockShapeTests(GameFixture _game)
	{
		this.game = _game;
	}

	/// <summary>
	/// Loads the chunks round chunk _cx,_cz that the world does not have yet, as its provider gives them.
	/// </summary>
	public static Chunk LoadArea(GameFixture _game, int _cx, int _cz)
	{
		for (int x = _cx - 1; x <= _cx + 1; x++)
		{
			for (int z = _cz - 1; z <= _cz + 1; z++)
			{
				if (_game.World.ChunkCache.GetChunkSync(x, z) == null)
				{
					_game.GameManager.ChunkProvider.GetChunk(x, z);
				}
			}
		}
		return _game.World.ChunkCache.GetChunkSync(_cx, _cz);
	}

	private static Vector3 round(Vector3 _v)
	{
		return new Vector3((float)System.Math.Round(_v.x, 2), (float)System.Math.Round(_v.y, 2), (float)System.Math.Round(_v.z, 2));
	}

	// The mesh's vertex positions (all slots) within a cell's reach, from the cell's corner, rounded.
	private static HashSet<Vector3> cellVertices(Chunk _chunk, Vector3i _local)
	{
		HashSet<Vector3> set = new HashSet<Vector3>();
		foreach (MeshBuilder mesh in _chunk.Meshes)
		{
			foreach (Vector3 v in mesh.Vertices)
			{
				Vector3 d = v - _local.ToVector3();
				if (d.x > -0.95f && d.x < 1.95f && d.y > -0.95f && d.y < 1.95f && d.z > -0.95f && d.z < 1.95f)
				{
					set.Add(BlockShapeTests.round(d));
				}
			}
		}
		return set;
	}

	[Fact]
	public void EachShapeIsMeshedInItsChunkTurnedByItsRotation()
	{
		World world = this.game.World;
		Chunk chunk = BlockShapeTests.LoadArea(this.game, 20, 20);
		List<string> names = new List<string>();
		for (int i = 0; i < Block.BlocksById.Length; i++)
		{
			string name = Block.BlocksById[i].GetBlockName();
			if (name != null && name.StartsWith("shape"))
			{
				names.Add(name);
			}
		}
		Assert.True(names.Count >= 33);
		// The wedge and the corner once more, turned a quarter.
		names.Add("shapeWedged");
		names.Add("shapeWedgedCorner");
		List<Vector3i> cells = new List<Vector3i>();
		for (int i = 0; i < names.Count; i++)
		{
			Vector3i local = new Vector3i(1 + i % 5 * 3, 100 + i / 25 * 4, 1 + i / 5 % 5 * 3);
			BlockValue bv = Block.GetBlockValueByName(names[i]);
			bv.rotation = (byte)((i >= names.Count - 2) ? 1 : 0);
			world.SetBlockRPC(chunk.GetWorldPos() + local, bv);
			cells.Add(local);
		}
		this.game.RunFrames(null, () => !chunk.NeedsRegeneration);
		try
		{
			List<string> unmeshed = new List<string>();
			for (int i = 0; i < names.Count; i++)
			{
				if (BlockShapeTests.cellVertices(chunk, cells[i]).Count == 0)
				{
					unmeshed.Add(names[i]);
				}
			}
			Assert.Empty(unmeshed);
			foreach (MeshBuilder mesh in chunk.Meshes)
			{
				Assert.Equal(mesh.Vertices.Count, mesh.Colors.Count);
				Assert.Equal(mesh.Vertices.Count, mesh.Uvs.Count);
				Assert.Equal(mesh.Vertices.Count, mesh.Normals.Count);
			}
			// Turned a quarter about the vertical through the cell's centre, the unturned piece is the turned one.
			Quaternion quarter = Quaternion.AngleAxis(90f, Vector3.up);
			Vector3 centre = new Vector3(0.5f, 0.5f, 0.5f);
			foreach (string name in new string[] { "shapeWedged", "shapeWedgedCorner" })
			{
				HashSet<Vector3> turned = new HashSet<Vector3>();
				foreach (Vector3 v in BlockShapeTests.cellVertices(chunk, cells[names.IndexOf(name)]))
				{
					turned.Add(BlockShapeTests.round(quarter * (v - centre) + centre));
				}
				Assert.True(turned.SetEquals(BlockShapeTests.cellVertices(chunk, cells[names.LastIndexOf(name)])), name);
			}
		}
		finally
		{
			foreach (Vector3i local in cells)
			{
				world.SetBlockRPC(chunk.GetWorldPos() + local, BlockValue.Air);
			}
		}
	}
}
