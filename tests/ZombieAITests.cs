/*
 * Spawns zombies, players and test-made entity classes into the shared game's world and drives its
 * frame loop until each expected behaviour shows. Every test loads flat chunks at its own chunk
 * coordinates through ground before spawning, so entities land on loaded ground, and spawns
 * through spawn, which records each entity. The run helper raises Time.timeScale to 20 and leaves
 * it there. The cleanup helper, called from every test's finally, removes the recorded entities
 * and sets the scale back to 1. Tests that register blocks, entity classes or smells, or change
 * game stats and time, undo those in the same finally blocks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Zombie AI, pathing, models, animation and damage in the running game: entities spawned into the
/// world as its spawners spawn them, on flat ground (solid up to y 61) in chunks of each test's own,
/// with game time sped up 20 times while the game runs.
/// </summary>
[Collection("Game")]
public class ZombieAITests
{
	/// <summary>
	/// Fixture shared by the "Game" collection; its World is where every entity goes and its
	/// RunFrames steps the game.
	/// </summary>
	private GameFixture game;

	/// <summary>
	/// Entities that cleanup removes and destroys; spawn adds each one, and a test may add entities
	/// it found in the world, such as horde zombies and crates.
	/// </summary>
	private List<Entity2> spawned = new List<Entity2>();

	public ZombieAITests(GameFixture _game)
	{
		this.game = _game;
	}

	private World world
	{
		get { return this.game.World; }
	}

	/// <summary>
	/// Loads the flat chunk at chunk coordinates (_cx, _cz) and returns the middle of its top: with
	/// 16 blocks a chunk, chunk 120, 120 gives x and z 120 * 16 + 8.5 = 1928.5, with y 62 just
	/// above the solid ground.
	/// </summary>
	private Vector3 ground(int _cx, int _cz)
	{
		WorldBlockTests.LoadFlatChunks(this.world, _cx, _cz);
		return new Vector3(_cx * 16 + 8.5f, 62f, _cz * 16 + 8.5f);
	}

	/// <summary>
	/// Creates the entity with _yaw as its rotation about y, puts it in the world and records it,
	/// so cleanup can remove it even when an assertion fails later.
	/// </summary>
	private EntityAlive spawn(int _classId, Vector3 _pos, float _yaw)
	{
		EntityAlive entity = (EntityAlive)EntityFactory.CreateEntity(_classId, _pos, new Vector3(0f, _yaw, 0f));
		this.world.SpawnEntityInWorld(entity, true);
		this.spawned.Add(entity);
		return entity;
	}

	/// <summary>
	/// Resolves the class name to its id and spawns as the overload above does.
	/// </summary>
	private EntityAlive spawn(string _class, Vector3 _pos, float _yaw)
	{
		return this.spawn(EntityClass.FromString(_class), _pos, _yaw);
	}

	/// <summary>
	/// An entity class of the test's, read from its properties as entityclasses.xml's are; "Name|p"
	/// gives the property the param1 p.
	/// </summary>
	private int testClass(int _id, string _class, params string[] _props)
	{
		// _props holds name and value pairs, so its length must be even; an odd count sends
		// _props[i + 1] past the end.
		DynamicProperties properties = new DynamicProperties();
		for (int i = 0; i < _props.Length; i += 2)
		{
			// A value "a|b" stores a as the property's value and b as its param1; a value without
			// '|' sets only the value.
			string[] value = _props[i + 1].Split('|');
			properties.Values[_props[i]] = value[0];
			if (value.Length > 1)
			{
				properties.Params1[_props[i]] = value[1];
			}
		}
		// Each test class gets its own name from its id, and its type is looked up by name in the
		// assembly that holds EntityAlive.
		EntityClass ec = new EntityClass { entityClassName = "aiTest" + _id, classname = typeof(EntityAlive).Assembly.GetType(_class) };
		ec.Init(properties);
		// Registering overwrites any class already under _id; the tests take theirs out of the
		// list again in finally.
		EntityClass.list[_id] = ec;
		return _id;
	}

	/// <summary>
	/// Removes every recorded entity from the world, destroys its game object, and resets the time
	/// scale that run raised, so the next test starts at normal speed with an empty list.
	/// </summary>
	private void cleanup()
	{
		foreach (Entity2 entity in this.spawned)
		{
			this.world.RemoveEntity(entity.entityId);
			UnityEngine.Object.Destroy(entity.gameObject);
		}
		this.spawned.Clear();
		Time.timeScale = 1f;
	}

	// Runs the game sped up until the condition holds, at most ten seconds.
	private void run(Func<bool> _until)
	{
		// The scale stays at 20 after the run returns; only cleanup sets it back.
		Time.timeScale = 20f;
		this.game.RunFrames(null, _until);
	}

	/// <summary>
	/// Sets every block of the box, inclusive on all three axes: from (-1, 0, -1) to (1, 1, 1) is 3
	/// × 2 × 3 = 18 blocks. Each of _from's coordinates must not exceed _to's, or nothing is set on
	/// that axis.
	/// </summary>
	private void fill(Vector3i _from, Vector3i _to, BlockValue _block)
	{
		for (int x = _from.x; x <= _to.x; x++)
		{
			for (int y = _from.y; y <= _to.y; y++)
			{
				for (int z = _from.z; z <= _to.z; z++)
				{
					this.world.SetBlockRPC(new Vector3i(x, y, z), _block);
				}
			}
		}
	}

	/// <summary>
	/// Distance in the x–z plane only: (0, 62, 0) and (3, 70, 4) are 5 apart, so height differences
	/// do not count.
	/// </summary>
	private static float flat(Vector3 _a, Vector3 _b)
	{
		return new Vector2(_a.x - _b.x, _a.z - _b.z).magnitude;
	}

	/// <summary>
	/// True when any task the manager is executing at this moment is a T.
	/// </summary>
	private static bool running<T>(TaskManager _tasks)
	{
		return _tasks.GetExecutingTasks().Exists(e => e.Task is T);
	}

	[Fact]
	public void AZombieOfTheWorldRunsTheTasksItsClassNamesAndWanders()
	{
		Vector3 pos = this.ground(120, 120);
		try
		{
			EntityAlive zombie = this.spawn("zombie01", pos, 0f);
			// A player too far to be seen, but near enough that the zombie does not idle.
			this.spawn("playerMale", pos + new Vector3(0f, 0f, -40f), 0f);
			Assert.IsType<LivingMovementController>(zombie);
			Assert.Equal("handZombie", zombie.inventory.holdingItem.name);
			// The two runs go in order: first until a WanderTask is executing, then until the
			// zombie has moved more than one block horizontally from its spawn point; it must
			// still have no target after that.
			this.run(() => running<WanderTask>(zombie.aiManager));
			this.run(() => flat(zombie.position, pos) > 1f);
			Assert.Null(zombie.GetAttackTarget());
		}
		finally
		{
			this.cleanup();
		}
	}

	[Fact]
	public void AZombieSeesAPlayerHuntsHimDownAndHitsHim()
	{
		Vector3 pos = this.ground(120, 124);
		try
		{
			EntityAlive zombie = this.spawn("zombie01", pos, 0f);
			// The player stands 7 along +z and 1 to the side, turned 180 degrees from the zombie's
			// yaw.
			EntityAlive player = this.spawn("playerMale", pos + new Vector3(1f, 0f, 7f), 180f);
			int health = player.Health;
			// Health is read before the run, which ends at the first frame the player has lost
			// any; target, task and distance are then checked at that moment.
			this.run(() => player.Health < health);
			Assert.Same(player, zombie.GetAttackTarget());
			Assert.True(running<SeekTargetTask>(zombie.targetManager));
			Assert.True(flat(zombie.position, player.position) < 2.5f);
		}
		finally
		{
			this.cleanup();
		}
	}

	[Fact]
	public void TheDirectorSendsZombiesToANoiseAndASmellAndSendsHordesAndAirDropsOnTime()
	{
		Vector3 pos = this.ground(120, 128);
		// Stats, game time and the keys of the loaded chunks are saved first, so finally can
		// restore the stats and time and unload only chunks this test loaded.
		bool hordeMeter = GameStats.GetBool(EnumGameStats.ZombieHordeMeter);
		int airDrops = GameStats.GetInt(EnumGameStats.AirDropFrequency);
		int difficulty = GameStats.GetInt(EnumGameStats.EnemyDifficulty);
		ulong time = this.world.gameTime;
		AIDirector director = this.world.aiDirector;
		// A test smell reaching 5 blocks, removed from the table in finally.
		AIDirectorData.smells["aiTestSmell"] = new AIDirectorData.Smell { range = 5, strength = 1, duration = 30 };
		HashSet<long> chunks = new HashSet<long>(this.world.ChunkCache.chunks.Keys);
		try
		{
			EntityAlive hearing = this.spawn("zombie01", pos + new Vector3(-8f, 0f, 8f), 0f);
			EntityAlive smelling = this.spawn("zombie01", pos + new Vector3(8f, 0f, 8f), 0f);
			// The hearing zombie is 8 from the noise, the smelling one 4 from the smell, inside
			// its range of 5.
			Vector3 noise = pos + new Vector3(-8f, 0f, 0f);
			Vector3 smell = pos + new Vector3(8f, 0f, 4f);
			PlayerLoop.RunFrame();
			director.OnSoundPlayedAtPosition(Entity2.InvalidEntityId, noise, "UseActions/open_door_wood");
			director.EmitSmell(null, smell, "aiTestSmell");
			// Each goes to look where its marker points, till it is within 3 of it.
			bool heard = false;
			bool smelt = false;
			// Each flag is sticky through |=, so a zombie that reached its spot and walked off
			// still counts; the & does not short-circuit, so both distances are checked every
			// frame and the run ends once both flags hold.
			this.run(() => (heard |= flat(hearing.position, noise) < 3f) & (smelt |= flat(smelling.position, smell) < 3f));
			// A horde and an air drop come once their time has come, for the players there are.
			this.cleanup();
			EntityAlive player = this.spawn("playerMale", pos, 0f);
			// The ground where a horde comes from, 110 to 120 away (unloaded after).
			for (int i = 0; i < 16; i++)
			{
				// Sixteen points 22.5 degrees apart go once round a circle of radius 115, and each
				// point's chunk is loaded flat.
				Vector3 ring = pos + Quaternion.Euler(0f, i * 22.5f, 0f) * new Vector3(0f, 0f, 115f);
				WorldBlockTests.LoadFlatChunks(this.world, World.toChunkXZ((int)ring.x), World.toChunkXZ((int)ring.z));
			}
			GameStats.Set(EnumGameStats.ZombieHordeMeter, true);
			GameStats.Set(EnumGameStats.AirDropFrequency, 1);
			// Both times are set one tick ahead, so the horde and the air drop fall due together
			// in the run below, which waits until a horde zombie and a supply crate both exist.
			director.NextWanderingHordeTime = this.world.gameTime + 1;
			director.NextAirDropTime = this.world.gameTime + 1;
			this.run(() => this.world.Entities.Exists(e => e is Zombie && ((Zombie)e).IsHordeZombie) && this.world.Entities.Exists(e => e is EntitySupplyCrate));
			Zombie horde = (Zombie)this.world.Entities.Find(e => e is Zombie && ((Zombie)e).IsHordeZombie);
			// The horde's investigate position must lie within 5 of the player, and the next air
			// drop must have been moved more than 500 ticks on.
			Assert.True(flat(horde.InvestigatePosition, player.position) < 5f);
			Assert.True(director.NextAirDropTime > this.world.gameTime + 500);
			// At feral difficulty a feral horde comes once its time of the day has come, and the next is rolled after
			// the moment it came: late in the evening of each other day, the one then due comes and no other.
			GameStats.Set(EnumGameStats.EnemyDifficulty, 1);
			// Normal speed here: game time is set directly and three frames run per trial.
			Time.timeScale = 1f;
			int feral = 0;
			// Twelve trials, every other day, starting two days after the current one.
			for (int day = StaticDirectories.GetWorldDay(this.world.gameTime) + 2, trial = 0; trial < 12; day += 2, trial++)
			{
				// Clearing the log first means each trial counts only the lines its own three
				// frames wrote.
				this.game.GameManager.m_GUIConsole.ClearLogEntries();
				// Day d is set to tick (d - 1) * 24000 + 15950; for day 5 that is 4 * 24000 +
				// 15950 = 111950.
				this.world.gameTime = (ulong)(day - 1) * 24000UL + 15950UL;
				for (int i = 0; i < 3; i++)
				{
					PlayerLoop.RunFrame();
				}
				// A trial may show no feral horde or one, and over all twelve trials at least
				// eleven must come.
				int came = LoginRoundTests.ConsoleLines(this.game.GameManager.m_GUIConsole).FindAll(_l => _l.EndsWith("Spawning Feral Horde.")).Count;
				Assert.InRange(came, 0, 1);
				feral += came;
			}
			Assert.InRange(feral, 11, 12);
		}
		finally
		{
			// Puts back the saved time and stats and removes the test smell.
			this.world.gameTime = time;
			GameStats.Set(EnumGameStats.EnemyDifficulty, difficulty);
			GameStats.Set(EnumGameStats.ZombieHordeMeter, hordeMeter);
			GameStats.Set(EnumGameStats.AirDropFrequency, airDrops);
			AIDirectorData.smells.Remove("aiTestSmell");
			// The keys are copied into a list first because entries are removed inside the loop;
			// chunks loaded before the test are kept.
			foreach (long key in new List<long>(this.world.ChunkCache.chunks.Keys))
			{
				if (!chunks.Contains(key))
				{
					this.world.ChunkCache.chunks.Remove(key);
				}
			}
			// Horde zombies and crates the director made are added to spawned, so cleanup removes
			// them too.
			foreach (Entity2 e in this.world.Entities.ToArray())
			{
				if ((e is Zombie && ((Zombie)e).IsHordeZombie) || e is EntitySupplyCrate)
				{
					this.spawned.Add(e);
				}
			}
			this.cleanup();
		}
	}

	[Fact]
	public void AZombieBreaksTheBlockAndTheDoorInItsWay()
	{
		Vector3 pos = this.ground(124, 120);
		BlockValue stone = Block.GetBlockValueByName("stone");
		// Block id 3950 is registered for this test, tagged as a door and given Flag2 among its
		// behaviour flags.
		BlockValue door = WorldBlockTests.RegisterBlock<BlockMetadataUtils>(3950);
		Block.BlocksById[3950].Tags = BlockTags.Door;
		Block.BlocksById[3950].BehaviorFlags |= Block.Flag2;
		Vector3i cell = World.worldToBlockPos(pos);
		// The pen lies 6 blocks along +x from the walled zombie's cell.
		Vector3i pen = cell + new Vector3i(6, 0, 0);
		// One zombie walled in, one in a pen whose way out is a door.
		this.fill(cell + new Vector3i(-1, 0, -1), cell + new Vector3i(1, 1, 1), stone);
		this.fill(cell, cell + Vector3i.up, BlockValue.Air);
		this.fill(pen + new Vector3i(-1, 0, -1), pen + new Vector3i(1, 1, 1), stone);
		this.fill(pen, pen + Vector3i.up, BlockValue.Air);
		// The door takes the place of the stone on the pen's +z side, two high.
		this.fill(pen + new Vector3i(0, 0, 1), pen + new Vector3i(0, 1, 1), door);
		try
		{
			EntityAlive walled = this.spawn("zombie01", pos, 0f);
			EntityAlive penned = this.spawn("zombie01", pos + new Vector3(6f, 0f, 0f), 0f);
			// Both are sent 6 blocks along +z, through the +z wall or door.
			walled.SetInvestigatePosition(pos + new Vector3(0f, 0f, 6f), 4000);
			penned.SetInvestigatePosition(penned.position + new Vector3(0f, 0f, 6f), 4000);
			// Each breaks out toward where it goes and walks on.
			this.run(() => walled.position.z > cell.z + 3 && penned.position.z > pen.z + 3);
			// The upper block at +z is gone in both: the walled zombie broke stone, the penned one
			// the door. The stone behind, at -z, still stands, so breaking went toward the goal
			// only.
			Assert.Equal(0, this.world.GetBlock(cell + new Vector3i(0, 1, 1)).type);
			Assert.Equal(0, this.world.GetBlock(pen + new Vector3i(0, 1, 1)).type);
			Assert.Equal(stone.type, this.world.GetBlock(cell + new Vector3i(0, 0, -1)).type);
		}
		finally
		{
			// One air fill covers both boxes, from the walled box's low corner to the pen's high
			// corner.
			this.fill(cell + new Vector3i(-1, 0, -1), pen + new Vector3i(1, 1, 1), BlockValue.Air);
			this.cleanup();
		}
	}

	[Fact]
	public void AZombieSwimsUpAHitAnimalFleesAndAHitZombieTurnsOnItsAttacker()
	{
		Vector3 pos = this.ground(124, 124);
		// A well of still water (a block of water's material that does not flow).
		Vector3i well = World.worldToBlockPos(pos) + new Vector3i(0, -4, -8);
		BlockValue water = WorldBlockTests.RegisterBlock<Block>(3951);
		Block.BlocksById[3951].Material = BlockMaterial.WaterMaterial;
		this.fill(well, well + new Vector3i(0, 3, 0), water);
		// The rabbit class has a single AI task, fleeing its attacker.
		int rabbit = this.testClass(9301, "EntityAnimalRabbit", "AITask-1", "FleeFromAttackerTask");
		try
		{
			// The swimmer starts in the middle of the well's bottom block.
			EntityAlive swimmer = this.spawn("zombie01", well.ToVector3() + new Vector3(0.5f, 0f, 0.5f), 0f);
			EntityAlive animal = this.spawn(rabbit, pos + new Vector3(6f, 0f, 0f), 0f);
			EntityAlive zombie = this.spawn("zombie01", pos + new Vector3(-6f, 0f, 0f), 0f);
			// The players stand behind the zombie, out of its sight, and next to the animal.
			EntityAlive hunter = this.spawn("playerMale", pos + new Vector3(-6f, 0f, -3f), 0f);
			EntityAlive other = this.spawn("playerMale", pos + new Vector3(7f, 0f, 0f), 0f);
			// Each hit of 1 names a player as source: other hits the animal, hunter the zombie.
			animal.DamageEntity(new HitDamageSource(EnumDamageSourceType.Melee, other.entityId, Vector3.right), 1);
			zombie.DamageEntity(new HitDamageSource(EnumDamageSourceType.Melee, hunter.entityId, Vector3.forward), 1);
			bool swum = false;
			bool fled = false;
			bool turned = false;
			// Sticky flags as above: swum once the swimmer rises above the water's top block, fled
			// once the animal is over 8 from other, turned once the zombie targets hunter while
			// AssistAttackTask runs.
			this.run(() => (swum |= swimmer.position.y > well.y + 3) & (fled |= flat(animal.position, other.position) > 8f) & (turned |= zombie.GetAttackTarget() == hunter && running<AssistAttackTask>(zombie.targetManager)));
		}
		finally
		{
			this.fill(well, well + new Vector3i(0, 3, 0), Block.GetBlockValueByName("stone"));
			EntityClass.list.Remove(rabbit);
			this.cleanup();
		}
	}

	[Fact]
	public void PathFinderFindsTheWayRoundAWallTheNavigatorWalksItAndPositionsAreFound()
	{
		Vector3 pos = this.ground(128, 120);
		Vector3i start = World.worldToBlockPos(pos);
		BlockValue stone = Block.GetBlockValueByName("stone");
		// A wall across the way with a gap four to the side.
		this.fill(start + new Vector3i(-6, 0, 3), start + new Vector3i(6, 1, 3), stone);
		this.fill(start + new Vector3i(4, 0, 3), start + new Vector3i(4, 1, 3), BlockValue.Air);
		int walker = this.testClass(9302, "LivingMovementController", "AITask-1", "NoSuchTask", "AITask-2", "SwimTask");
		try
		{
			// An AI task the class names wrongly is left out.
			EntityAlive entity = this.spawn(walker, pos, 0f);
			// Paths are asked for only once the entity stands on the ground.
			this.run(() => entity.onGround);
			Vector3 target = pos + new Vector3(0f, 0f, 6f);
			// Two requests for the same target must give equal paths; the second is destructed and
			// the first kept for SetPath.
			Legacy.PathEntity path = entity.getNavigator().GetPathToXYZ(target, false);
			Legacy.PathEntity again = entity.getNavigator().GetPathToXYZ(target, false);
			Assert.True(path.Equals(again));
			again.Destruct();
			bool gap = false;
			// Every point of the path must be air, and one must be the gap's block, so the path
			// goes round the wall.
			for (int i = 0; i < path.getCurrentPathLength(); i++)
			{
				PathPoint point = path.getPathPointFromIndex(i);
				Assert.Equal(0, this.world.GetBlock(point.x, point.y, point.z).type);
				gap |= point.z == start.z + 3 && point.x == start.x + 4;
			}
			Assert.True(gap);
			// The last point is the target's own block.
			Assert.Equal(World.worldToBlockPos(target), new Vector3i(path.getFinalPathPoint().x, path.getFinalPathPoint().y, path.getFinalPathPoint().z));
			entity.getNavigator().SetPath(path, 1f);
			this.run(() => flat(entity.position, target) < 1f);
			// A random position within 10 must lie no more than 11 from the entity on x and z and
			// must not be the zero vector.
			Vector3 random = EntityPositionFinder.FindRandomPosition(entity, 10, 3);
			Assert.True(Mathf.Abs(random.x - entity.position.x) <= 11f && Mathf.Abs(random.z - entity.position.z) <= 11f && random != Vector3.zero);
			// An alert zombie's wander goes toward where its target was: positions on that side alone (zero: none found).
			for (int i = 0; i < 10; i++)
			{
				// Toward a point 20 along +x, each result must be zero or not behind the entity's
				// block on x.
				Vector3 towards = EntityPositionFinder.FindPositionTowards(entity, 10, 3, entity.position + new Vector3(20f, 0f, 0f));
				Assert.True(towards == Vector3.zero || towards.x >= GameUtils.FloorToInt(entity.position.x));
			}
			// Eight blocks along -x from the entity, the position found rests at y 62, on the
			// ground, more than 7 away.
			Vector3 ahead = EntityPositionFinder.CalcPositionInDirection(entity.position, new Vector2(-1f, 0f), 8, 0f, this.world);
			Assert.Equal(62f, ahead.y);
			Assert.True(ahead.x < entity.position.x - 7f);
		}
		finally
		{
			this.fill(start + new Vector3i(-6, 0, 3), start + new Vector3i(6, 1, 3), BlockValue.Air);
			EntityClass.list.Remove(walker);
			this.cleanup();
		}
	}

	[Fact]
	public void AHitOnAPartOfTheBodyDealsItsBonusAndTheDeadFallAsARagdoll()
	{
		Vector3 pos = this.ground(128, 124);
		try
		{
			EntityAlive zombie = this.spawn("zombie01", pos, 0f);
			EntityAlive attacker = this.spawn("zombie01", pos + new Vector3(0f, 0f, -2f), 0f);
			EModelRagdoll model = (EModelRagdoll)zombie.emodel;
			Transform head = model.bodyParts["Bip001 Head"];
			int health = zombie.Health;
			// The attacker's hand deals twice on the head, the plain damage elsewhere.
			zombie.DamageEntity(new HitDamageSource(EnumDamageSourceType.Melee, attacker.entityId, Vector3.forward, "Bip001 Head", pos, Vector2.zero), 10);
			Assert.Equal(health - 20, zombie.Health);
			zombie.DamageEntity(new HitDamageSource(EnumDamageSourceType.Melee, attacker.entityId, Vector3.forward, "Bip001 Spine1", pos, Vector2.zero), 10);
			Assert.Equal(health - 30, zombie.Health);
			// While the zombie lives its bones are kinematic; the killing blow turns off the
			// animator and hands the head to physics.
			Assert.True(head.rigidbody.isKinematic);
			zombie.DamageEntity(new HitDamageSource(EnumDamageSourceType.Melee, attacker.entityId, Vector3.forward, "Bip001 Head", pos, Vector2.zero), 100);
			Assert.True(zombie.IsDead());
			Assert.False(model.bodyParts["biped"].GetComponent<Animator>().enabled);
			Assert.False(head.rigidbody.isKinematic);
			// The hit pushes the head; a while later the body lies still in the pose it fell into.
			this.run(() => head.rigidbody.isKinematic);
			Assert.True(head.rigidbody.velocity.z > 0f);
			Assert.False(model.bodyParts["biped"].GetComponent<Animator>().enabled);
		}
		finally
		{
			this.cleanup();
		}
	}

	[Fact]
	public void TheModelsBuildTheirBodiesAndTheAvatarsAnimateWhatTheEntitiesDo()
	{
		Vector3 pos = this.ground(128, 128);
		// Three test classes: a dog with the zombie model and its own avatar, and two custom
		// models driven by the legacy biped controllers, each with only InvestigateTask; the
		// figure also holds handZombie.
		int dog = this.testClass(9303, "LivingMovementController", "Model", "EModelZombie01", "Mesh", "zombieDog", "AvatarController", "AvatarZombieDogController", "AITask-1", "InvestigateTask");
		int figure = this.testClass(9304, "LivingMovementController", "Model", "EModelCustom", "Mesh", "figur", "AvatarController", "GameObjectBipedAnimation", "AITask-1", "InvestigateTask", "HandItem", "handZombie");
		int animal = this.testClass(9305, "LivingMovementController", "Model", "EModelCustom", "Mesh", "stag", "AvatarController", "GameObjectBipedAnimationNew", "AITask-1", "InvestigateTask");
		try
		{
			EntityAlive zombie = this.spawn("zombie01", pos, 0f);
			EntityAlive hound = this.spawn(dog, pos + new Vector3(3f, 0f, 0f), 0f);
			EntityAlive walker = this.spawn(figure, pos + new Vector3(-3f, 0f, 0f), 0f);
			EntityAlive stag = this.spawn(animal, pos + new Vector3(-6f, 0f, 0f), 0f);
			EModelPlayer player = (EModelPlayer)this.spawn("playerMale", pos + new Vector3(0f, 0f, -40f), 0f).emodel;
			// The bones of each skeleton, with the ragdoll's colliders on them.
			EModelZombie body = (EModelZombie)zombie.emodel;
			Assert.Equal("E_BP_Head", body.bodyParts["Bip001 Head"].tag);
			Assert.NotNull(body.bodyParts["Bip001 L Forearm"].GetComponent<CapsuleCollider>());
			Assert.NotNull(((EModelZombie01)hound.emodel).bodyParts["LeftForeArm"]);
			Assert.Equal("Bip001 HeadNub", player.GetHeadTransform().name);
			Assert.NotNull(player.bodyParts["Bip001 Spine1"].GetComponent<BoxCollider>());
			Assert.IsType<EModelCustom>(walker.emodel);
			// The legacy models: the figure's parts merged, shown once visible.
			GameObjectBipedAnimation figur = (GameObjectBipedAnimation)walker.emodel.avatarController;
			Transform figurModel = walker.transform.Find("Graphics/Model/figur");
			Assert.NotNull(figurModel.GetComponent<SkinnedMeshRenderer>());
			// The figure's parts are merged into one renderer on figur, with the part named Body
			// left disabled.
			Assert.False(figurModel.Find("Body").GetComponent<SkinnedMeshRenderer>().enabled);
			// Both legacy avatars are made visible before any walking is checked.
			figur.SetVisible(true);
			stag.emodel.avatarController.SetVisible(true);
			Animator zombieAnim = body.bodyParts["biped"].GetComponent<Animator>();
			Animator houndAnim = ((EModelZombie01)hound.emodel).bodyParts["biped"].GetComponent<Animator>();
			foreach (EntityAlive e in new EntityAlive[] { zombie, hound, walker, stag })
			{
				// All four are sent 8 blocks along +z.
				e.SetInvestigatePosition(e.position + new Vector3(0f, 0f, 8f), 2000);
			}
			bool walked = false;
			bool ran = false;
			// walked needs the zombie and hound to report a positive Forward and figur's Laufen
			// clip to be enabled in the same frame; ran needs the stag's Walk or Run clip enabled.
			this.run(() => (walked |= zombieAnim.GetFloat("Forward") > 0f && houndAnim.GetFloat("Forward") > 0f && figurModel.animation["Laufen"].enabled) & (ran |= stag.transform.Find("Graphics/Model/stag").animation["Walk"].enabled || stag.transform.Find("Graphics/Model/stag").animation["Run"].enabled));
			// An attack starts the zombie's swing, the figure's blow; a hit shows on the zombie.
			zombie.Attack(false);
			walker.Attack(false);
			// Attack(false) sets ZombieAttack to 1 or 2 at once, with no frame run in between.
			Assert.InRange(zombieAnim.GetInteger("ZombieAttack"), 1, 2);
			Assert.True(figur.IsAnimationAttackPlaying());
			zombie.DamageEntity(new HitDamageSource(EnumDamageSourceType.Melee, hound.entityId, Vector3.forward, "Bip001 Head", pos, Vector2.zero), 1);
			// A hit naming the head bone sets HitBodyPart to EnumBodyPartHit.Head.
			Assert.Equal((int)EnumBodyPartHit.Head, zombieAnim.GetInteger("HitBodyPart"));
		}
		finally
		{
			EntityClass.list.Remove(dog);
			EntityClass.list.Remove(figure);
			EntityClass.list.Remove(animal);
			this.cleanup();
		}
	}

	[Fact]
	public void TheSceneScriptsDoWhatTheySayWhenTheFrameLoopRunsThem()
	{
		// The physics step is saved since clstimemanager changes it to 0.01; finally restores it.
		float fixedStep = Time.fixedDeltaTime;
		GameObject go = new GameObject("aiTestScripts");
		GameObject ragdoll = new GameObject("aiTestRagdoll");
		Vector3 pos = this.ground(132, 120);
		try
		{
			// Loops its animation in step with physics; sets the physics step.
			go.AddComponent<Animation>();
			go.AddComponent<clsurgent>();
			go.AddComponent<clstimemanager>();
			Assert.Equal(WrapMode.Loop, go.GetComponent<Animation>().wrapMode);
			Assert.True(go.GetComponent<Animation>().animatePhysics);
			Assert.Equal(0.01f, Time.fixedDeltaTime);
			// Only a bumper's touch hands the body to physics.
			Rigidbody part = new GameObject("arm").AddComponent<Rigidbody>();
			part.transform.parent = go.transform;
			part.isKinematic = true;
			go.AddComponent<clskinetify>();
			go.AddComponent<clstrigger>();
			// A collider named wall leaves the arm kinematic; one named bumper frees it.
			go.SendMessage("OnTriggerEnter", new GameObject("wall").AddComponent<BoxCollider>());
			Assert.True(part.isKinematic);
			go.SendMessage("OnTriggerEnter", new GameObject("bumper").AddComponent<BoxCollider>());
			Assert.False(part.isKinematic);
			// A ragdoll stands up in the body's pose.
			new GameObject("arm").transform.parent = ragdoll.transform;
			go.transform.position = new Vector3(5f, 1f, 2f);
			// The body stands at (5, 1, 2) with its arm 1 above, so the arm is at (5, 2, 2); the
			// ragdoll's copy must place its own arm, found by the same name, there.
			part.transform.localPosition = new Vector3(0f, 1f, 0f);
			clsragdollifyfree free = go.AddComponent<clsragdollifyfree>();
			free.vargamragdoll = ragdoll.transform;
			free.metgoragdoll();
			// The copy is found by the name Unity gives clones, "aiTestRagdoll(Clone)", which
			// finally also destroys.
			Assert.Equal(new Vector3(5f, 2f, 2f), GameObject.Find("aiTestRagdoll(Clone)").transform.Find("arm").position);
			// What the character controller ran into goes to the entity.
			EntityAlive zombie = this.spawn("zombie01", pos, 0f);
			ColliderHitCallForward forward = go.AddComponent<ColliderHitCallForward>();
			forward.Receiver = zombie;
			// A hit with a sideways normal must mark the receiving zombie as collided
			// horizontally.
			go.SendMessage("OnControllerColliderHit", new ControllerColliderHit { normal = Vector3.right });
			Assert.True(zombie.isCollidedHorizontally);
			Assert.Same(this.game.GameManager, ScriptBase.FindSingleInstance2<GameManager>());
			// Two skinned meshes become one, their textures one atlas.
			GameObject skin = new GameObject("aiTestSkin");
			skin.transform.parent = go.transform;
			for (int i = 0; i < 2; i++)
			{
				// Each part is a single triangle of 3 vertices, with one bone on its own transform
				// and a 4 × 4 texture.
				SkinnedMeshRenderer smr = new GameObject("part" + i).AddComponent<SkinnedMeshRenderer>();
				smr.transform.parent = skin.transform;
				smr.sharedMesh.vertices = new Vector3[] { Vector3.zero, Vector3.up, Vector3.right };
				smr.sharedMesh.uv = new Vector2[] { Vector2.zero, new Vector2(0f, 1f), new Vector2(1f, 0f) };
				smr.sharedMesh.boneWeights = new BoneWeight[3];
				smr.bones = new Transform[] { smr.transform };
				smr.material.mainTexture = new Texture2D(4, 4);
			}
			skin.AddComponent<SkinnedMeshCombiner>();
			// One frame lets the combiner run.
			PlayerLoop.RunFrame();
			SkinnedMeshRenderer merged = skin.GetComponent<SkinnedMeshRenderer>();
			// Merged: 2 × 3 = 6 vertices and one bone per part. The two textures lie side by side
			// in the atlas, so u becomes u / 2 for the first part and 0.5 + u / 2 for the second:
			// index 1 keeps 0, index 3 (u 0) becomes 0.5, index 5 (u 1) becomes 1.
			Assert.Equal(6, merged.sharedMesh.vertexCount);
			Assert.Equal(2, merged.bones.Length);
			Assert.Equal(0f, merged.sharedMesh.uv[1].x);
			Assert.Equal(0.5f, merged.sharedMesh.uv[3].x);
			Assert.Equal(1f, merged.sharedMesh.uv[5].x);
		}
		finally
		{
			// Restores the physics step and destroys the objects and the ragdoll copy made above.
			Time.fixedDeltaTime = fixedStep;
			UnityEngine.Object.Destroy(go);
			UnityEngine.Object.Destroy(ragdoll);
			GameObject clone = GameObject.Find("aiTestRagdoll(Clone)");
			if (clone != null)
			{
				UnityEngine.Object.Destroy(clone);
			}
			this.cleanup();
		}
	}
}
