using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The world loads around the player of a local game that the client starts as its new-game window does, in the
/// world the prefs name (the shipped one, generated as its chunks load).
/// </summary>
[Collection("Game")]
public class WorldLoadTests : IClassFixture<HudInventoryTests.LocalGame>
{
	private HudInventoryTests.LocalGame game;

	public WorldLoadTests(GameFixture _dedicated, HudInventoryTests.LocalGame _game)
	{
		this.game = _game;
		this.game.Dedicated = _dedicated;
	}

	// Whether every chunk within the view distance around the player is loaded.
	private bool allAround(Vector3 _pos)
	{
		int r = GamePrefs.GetInt(EnumGamePrefs.OptionsViewDistance) / 2;
		for (int x = -r; x <= r; x++)
		{
			for (int z = -r; z <= r; z++)
			{
				if (this.game.GameManager.World.GetChunkSync(World.toChunkXZ((int)_pos.x) + x, World.toChunkXZ((int)_pos.z) + z) == null)
				{
					return false;
				}
			}
		}
		return true;
	}

	[Fact]
	public void ThePlayerStartsOnTheGroundOfItsChunk()
	{
		Vector3 pos = this.game.Player.position;
		World world = this.game.GameManager.World;
		Assert.True(pos.y > 1f);
		Assert.Equal(0, world.GetBlock(World.worldToBlockPos(pos)).type);
		Assert.NotEqual(0, world.GetBlock(World.worldToBlockPos(pos) - new Vector3i(0, 1, 0)).type);
	}

	[Fact]
	public void ChunksLoadAroundThePlayerAsItMovesAndThoseLeftAreSavedAndDropped()
	{
		EntityPlayerLocal player = this.game.Player;
		World world = this.game.GameManager.World;
		Vector3 start = player.position;
		this.game.RunFrames(() => this.allAround(start));
		Vector3i block = World.worldToBlockPos(start) + new Vector3i(0, 1, 0);
		world.SetBlock(block, new BlockValue(1), true, false);
		player.SetPosition(start + new Vector3(400f, 0f, 0f));
		// The chunks left behind go, the one changed into the save's region files.
		this.game.RunFrames(() => this.allAround(player.position) && world.ChunkCache.chunks.Count == 25 && Directory.GetFiles(StaticDirectories.GetSaveGameRegionDir()).Length > 0);
		player.SetPosition(start);
		this.game.RunFrames(() => this.allAround(start));
		Assert.Equal(1, world.GetBlock(block).type);
	}
}
