using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Zombies that come to the player of a local game that the client starts as its new-game window does, on the
/// ground that loads around him: hordes and air drops the console calls, a spawner of the shipped world, the
/// models of the zombies, and the blocks the player puts in.
/// </summary>
[Collection("Game")]
public class ZombieSpawnTests : IClassFixture<HudInventoryTests.LocalGame>
{
	private HudInventoryTests.LocalGame game;

	public ZombieSpawnTests(GameFixture _dedicated, HudInventoryTests.LocalGame _game)
	{
		this.game = _game;
		this.game.Dedicated = _dedicated;
	}

	private World world
	{
		get { return this.game.GameManager.World; }
	}

	// Runs the game 20 times as fast until the condition holds; the ground of the player's chunks loaded first, and
	// at least one frame, so that the chunks a player left in the test before are dropped.
	private void run(Func<bool> _until)
	{
		Time.timeScale = 20f;
		try
		{
			PlayerLoop.RunFrame();
			this.game.RunFrames(() => this.world.GetChunkFromWorldPos(this.game.Player.GetBlockPosition()) != null && _until());
		}
		finally
		{
			Time.timeScale = 1f;
		}
	}

	// The command as the telnet console and the control panel give it.
	private void command(string _line)
	{
		this.game.GameManager.m_GUIConsole.QueueCommand(_line);
	}

	private List<T> all<T>(Predicate<T> _match) where T : Entity2
	{
		List<T> list = new List<T>();
		foreach (Entity2 e in this.world.Entities)
		{
			if (e is T && _match((T)e))
			{
				list.Add((T)e);
			}
		}
		return list;
	}

	private void remove<T>(Predicate<T> _match) where T : Entity2
	{
		foreach (T e in this.all<T>(_match))
		{
			this.world.RemoveEntity(e.entityId);
			UnityEngine.Object.Destroy(e.gameObject);
		}
	}

	private bool onGround(Entity2 _e)
	{
		Vector3i below = World.worldToBlockPos(_e.position) - Vector3i.up;
		return this.world.GetBlock(below).type != 0 && _e.position.y - (below.y + 1) < 0.1f;
	}

	private static float flat(Vector3 _a, Vector3 _b)
	{
		return new Vector2(_a.x - _b.x, _a.z - _b.z).magnitude;
	}

	[Fact]
	public void AWanderingHordeComesFromTheGroundFarOffAndWalksToThePlayer()
	{
		EntityPlayer player = this.game.Player;
		try
		{
			this.run(() => true);
			this.command("spawnwanderinghorde");
			this.run(() => this.all<Zombie>(z => z.IsHordeZombie).Count > 0);
			EntitySpawnerClass esClass = EntitySpawnerClass.list[this.world.IsDaytime() ? "RoamingHordeSpawnDay" : "RoamingHordeSpawnNight"];
			List<Zombie> horde = this.all<Zombie>(z => z.IsHordeZombie);
			Assert.InRange(horde.Count, 1, esClass.totalPerWaveMax);
			// On the farthest loaded ground (the tests' players see only two chunks round them), going to the player.
			foreach (Zombie zombie in horde)
			{
				Assert.InRange(flat(zombie.position, player.position), 18f, AIDirector.kWanderingHordeSpawnDistance + 22);
				Assert.True(flat(zombie.InvestigatePosition, player.position) < 5f);
			}
			Zombie first = horde[0];
			float far = flat(first.position, player.position);
			this.run(() => this.onGround(first) && flat(first.position, player.position) < far - 5f);
		}
		finally
		{
			this.remove<Zombie>(z => true);
		}
	}

	[Fact]
	public void ShowNextHordeTimeShowsTheNextWanderingHordesDayAndTime()
	{
		ulong time = this.world.aiDirector.NextWanderingHordeTime;
		string shown = string.Format("Next wandering horde: day {0}, {1:D2}:{2:D2}", StaticDirectories.GetWorldDay(time), StaticDirectories.GetWorldHour(time), StaticDirectories.GetWorldMinute(time));
		Assert.Contains(LoginRoundTests.console(this.game.GameManager, "shownexthordetime"), _l => _l.EndsWith(shown));
	}

	[Fact]
	public void AZombiesModelAndHeadFollowItAsItWalks()
	{
		try
		{
			this.run(() => true);
			this.command("spawnwanderinghorde");
			this.run(() => this.all<Zombie>(z => z.IsHordeZombie).Count > 0);
			Zombie zombie = this.all<Zombie>(z => z.IsHordeZombie)[0];
			Vector3 start = zombie.position;
			this.run(() => flat(zombie.position, start) > 3f);
			PlayerLoop.RunFrame();
			Assert.True((zombie.transform.position - zombie.position).magnitude < 0.5f);
			Vector3 head = ((EModelRagdoll)zombie.emodel).bodyParts["Bip001 Head"].position;
			Assert.True(flat(head, zombie.position) < 1f);
		}
		finally
		{
			this.remove<Zombie>(z => true);
		}
	}

	[Fact]
	public void TheShippedWorldsSpawnerSendsAWaveOneByOneWhenThePlayerComesNear()
	{
		EntityPlayer player = this.game.Player;
		Vector3 start = player.position;
		Vector3 spawner = new Vector3(-24f, start.y, 8f);
		EntitySpawnerClass esClass = EntitySpawnerClass.list["ZombiesBuilding"];
		try
		{
			// Nothing comes while the player stands out of its trigger area, a wave once he is in it.
			this.run(() => this.world.GetChunkFromWorldPos(World.worldToBlockPos(spawner)) != null);
			PlayerLoop.RunFrame();
			// The director's own wandering hordes may come meanwhile: they are not the spawner's.
			Assert.Empty(this.all<Zombie>(z => !z.IsHordeZombie));
			player.SetPosition(spawner + new Vector3(6f, 0f, 0f));
			// One zombie comes at a time, the next one its class's delay between spawns later, each within its box of
			// 8 blocks (a spawn point's block less than 6 from its middle) as it comes, before it walks off.
			this.run(() => this.all<Zombie>(z => !z.IsHordeZombie).Count > 0);
			Zombie one = Assert.Single(this.all<Zombie>(z => !z.IsHordeZombie));
			Assert.True(flat(one.position, spawner) <= 6f);
			float first = Time.time;
			this.run(() => this.all<Zombie>(z => !z.IsHordeZombie).Count > 1);
			Assert.True(Time.time - first >= esClass.delayBetweenSpawns);
			Assert.True(flat(this.all<Zombie>(z => !z.IsHordeZombie && z != one)[0].position, spawner) <= 6f);
			this.run(() => this.all<Zombie>(z => !z.IsHordeZombie).Count >= esClass.totalPerWaveMin);
			Assert.InRange(this.all<Zombie>(z => !z.IsHordeZombie).Count, esClass.totalPerWaveMin, esClass.totalAlive);
		}
		finally
		{
			player.SetPosition(start);
			this.remove<Zombie>(z => true);
		}
	}

	[Fact]
	public void AnAirDropsCrateFallsToTheGroundOverThePlayer()
	{
		EntityPlayer player = this.game.Player;
		try
		{
			this.run(() => true);
			this.command("spawnairdrop");
			this.run(() => this.all<EntitySupplyCrate>(c => true).Count > 0);
			EntitySupplyCrate crate = this.all<EntitySupplyCrate>(c => true)[0];
			Assert.True(crate.position.y > player.position.y + 50f);
			this.run(() => this.onGround(crate));
			Assert.True(flat(crate.position, player.position) < 2f);
		}
		finally
		{
			this.remove<EntitySupplyCrate>(c => true);
		}
	}

	[Fact]
	public void TheDirectorsOldestCrateLeavesTheWorldWhenOneMoreThanItKeepsHasDropped()
	{
		try
		{
			List<EntitySupplyCrate> crates = new List<EntitySupplyCrate>();
			for (int i = 0; i <= AIDirector.kMaxSupplyCrates; i++)
			{
				this.command("spawnairdrop");
				this.run(() => this.all<EntitySupplyCrate>(c => !crates.Contains(c)).Count > 0);
				crates.AddRange(this.all<EntitySupplyCrate>(c => !crates.Contains(c)));
			}
			this.run(() => this.world.GetEntity(crates[0].entityId) == null);
			Assert.True(crates[0] == null);
			Assert.Equal(AIDirector.kMaxSupplyCrates, this.all<EntitySupplyCrate>(c => true).Count);
		}
		finally
		{
			this.remove<EntitySupplyCrate>(c => true);
		}
	}

	[Fact]
	public void ABlockPutInPlaceOfAPlantStandsOnTheGround()
	{
		// The player walks east till a plant that the world's generation put on the ground is loaded.
		EntityPlayer player = this.game.Player;
		Vector3 start = player.position;
		Vector3i plant = Vector3i.zero;
		try
		{
			this.run(() => (plant = this.findPlant()) != Vector3i.zero || this.walk(player, new Vector3(2f, 0f, 0f)));
			BlockValue stone = Block.GetBlockValueByName("stone");
			this.world.SetBlockRPC(plant, stone);
			this.world.SetBlockRPC(plant + Vector3i.up, stone);
			Assert.Equal(15, this.world.GetStability(plant.x, plant.y, plant.z));
			Assert.Equal(15, this.world.GetStability(plant.x, plant.y + 1, plant.z));
		}
		finally
		{
			player.SetPosition(start);
		}
	}

	// The player moves by _step; false, for the condition it serves.
	private bool walk(EntityPlayer _player, Vector3 _step)
	{
		_player.SetPosition(_player.position + _step);
		return false;
	}

	private Vector3i findPlant()
	{
		foreach (Chunk chunk in this.world.ChunkCache.GetChunkArrayCopySync())
		{
			for (int i = 0; i < 256; i++)
			{
				Vector3i pos = chunk.GetWorldPos() + new Vector3i(i & 15, chunk.GetHeight(i), i >> 4);
				if (Block.BlocksById[this.world.GetBlock(pos).type].GetBlockName() == "grassPlant")
				{
					return pos;
				}
			}
		}
		return Vector3i.zero;
	}
}
