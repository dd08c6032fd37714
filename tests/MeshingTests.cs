using UnityEngine;
using Xunit;

[Collection("Game")]
public class MeshingTests
{
	private GameFixture game;

	public MeshingTests(GameFixture _game)
	{
		this.game = _game;
	}

	/// <summary>
	/// Meshes the 16-high slice _yIdx of chunk (_x, _z) of the running world as the game does, one builder per mesh slot.
	/// </summary>
	private MeshBuilder[] meshSlice(int _x, int _z, int _yIdx)
	{
		ChunkCluster cluster = this.game.World.ChunkCache;
		ChunkCacheNeighborChunks nChunks = new ChunkCacheNeighborChunks(cluster);
		Chunk chunk = cluster.GetChunkSync(_x, _z);
		Assert.True(nChunks.Init(chunk));
		MeshBuilder[] meshes = new MeshBuilder[MeshDescription.meshes.Length];
		for (int i = 0; i < meshes.Length; i++)
		{
			meshes[i] = new MeshBuilder(i);
		}
		new MeshGeneratorMC2(new ChunkCacheNeighborBlocks(nChunks), nChunks).GenerateMesh(chunk.GetWorldPos(), _yIdx, meshes);
		return meshes;
	}

	[Fact]
	public void ASingleCubeMeshesToSixFacesWithOutwardNormals()
	{
		BlockValue stone = WorldBlockTests.RegisterBlock<Block>(3901);
		Chunk chunk = WorldBlockTests.LoadFlatChunks(this.game.World, 80, 80);
		Vector3i pos = chunk.GetWorldPos() + new Vector3i(7, 100, 4);
		this.game.World.SetBlockRPC(pos, stone);
		MeshBuilder[] meshes = this.meshSlice(80, 80, 6);
		this.game.World.SetBlockRPC(pos, BlockValue.Air);
		MeshBuilder mesh = meshes[0];
		Assert.Equal(24, mesh.Vertices.Count);
		Assert.Equal(36, mesh.triangles.Count);
		Assert.Empty(meshes[MeshDescription.TerrainMeshIndex].Vertices);
		Vector3 centre = new Vector3(7.5f, 100.5f, 4.5f);
		int[] faces = new int[6];
		for (int i = 0; i < mesh.Vertices.Count; i++)
		{
			Vector3 n = mesh.Normals[i];
			Vector3 d = mesh.Vertices[i] - centre;
			// Each corner sits half a block out along its face's normal, which is one unit axis.
			Assert.Equal(1f, Mathf.Abs(n.x) + Mathf.Abs(n.y) + Mathf.Abs(n.z), 3);
			Assert.Equal(0.5f, Vector3.Dot(n, d), 3);
			faces[(n.x != 0f) ? ((n.x > 0f) ? 0 : 1) : ((n.y != 0f) ? ((n.y > 0f) ? 2 : 3) : ((n.z > 0f) ? 4 : 5))]++;
		}
		Assert.Equal(new int[] { 4, 4, 4, 4, 4, 4 }, faces);
	}

	[Fact]
	public void FlatTerrainDensitiesMeshToOneUpwardSurface()
	{
		Chunk chunk = WorldBlockTests.LoadFlatChunks(this.game.World, 80, 84);
		WorldBlockTests.RegisterBlock<Block>(3901);
		MeshBuilder terrain = this.meshSlice(80, 84, 3)[MeshDescription.TerrainMeshIndex];
		// Two triangles over each of the chunk's 16 x 16 cells, level with the ground's top at 62.
		Assert.Equal(3 * 2 * 16 * 16, terrain.triangles.Count);
		for (int i = 0; i < terrain.Vertices.Count; i++)
		{
			Assert.Equal(62f, terrain.Vertices[i].y, 1);
			Assert.Equal(1f, terrain.Normals[i].y, 3);
		}
	}

	[Fact]
	public void FacesBetweenTouchingBlocksAreLeftOut()
	{
		BlockValue stone = WorldBlockTests.RegisterBlock<Block>(3901);
		Chunk chunk = WorldBlockTests.LoadFlatChunks(this.game.World, 80, 80);
		Vector3i pos = chunk.GetWorldPos() + new Vector3i(3, 100, 3);
		Vector3i east = pos + new Vector3i(1, 0, 0);
		this.game.World.SetBlockRPC(pos, stone);
		this.game.World.SetBlockRPC(east, stone);
		MeshBuilder mesh = this.meshSlice(80, 80, 6)[0];
		this.game.World.SetBlockRPC(pos, BlockValue.Air);
		this.game.World.SetBlockRPC(east, BlockValue.Air);
		// Each block shows five sides: the two that touch are left out.
		Assert.Equal(4 * 2 * 5, mesh.Vertices.Count);
	}
}
