/*
 * Turns player noise, smell and visibility into stimulus markers that zombies investigate, keeps a
 * per-player horde meter that can trigger dynamic horde spawns, and schedules wandering hordes,
 * feral hordes and air drops from world time. Tick is the single driver: it ages markers, updates
 * players and then zombies, sends stealth changes, advances the spawners, and then checks the
 * horde and air-drop timers. Markers live in one shared list and are reference counted, so a
 * zombie that is following a marker keeps it alive after the list drops it. Player and zombie
 * state objects come from memory pools and are keyed by entity id. The timers and supply-crate ids
 * persist through Save and Load, which must keep the same field order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public partial class AIDirector
{
	/// <summary>
	/// Written first by Save; Load reads feral horde time only when the stored version is above 1.
	/// </summary>
	public const int kFileVersion = 2;

	/// <summary>
	/// Cap on tracked supply crates; when it is reached, SpawnSupplyCrate unloads the oldest crate
	/// before adding a new one.
	/// </summary>
	public const int kMaxSupplyCrates = 12;

	public const float kStealthSightDistanceMultiplier = 0.8f;

	public const float kStealthNighttimeSightDistanceMultiplier = 0.5f;

	public const float kHordeMeterWarn1Threshold = 0.5f;

	public const float kHordeMeterWarn2Threshold = 0.8f;

	public const float kHordeMeterWarnResetThreshold = 0.2f;

	public const int kHordeDaySpawnRangeMin = 30;

	public const int kHordeDaySpawnRangeMax = 40;

	public const int kHordeNightSpawnRangeMin = 55;

	public const int kHordeNightSpawnRangeMax = 70;

	public const float kHordeMeterDecayDelay = 8f;

	public const float kHordeMeterDecayRate = 4f;

	/// <summary>
	/// World time at which RandomizeTimers schedules the first wandering horde and air drop, and
	/// before which Tick does not reschedule a cleared wandering horde.
	/// </summary>
	public const int kWanderingHordeGlobalStartTime = 28000;

	/// <summary>
	/// Bounds of the random offset added to game time for the next wandering horde; the upper bound
	/// is exclusive and also caps the feral horde offset.
	/// </summary>
	public const int kSpawnWanderingHordeMin = 2000;

	public const int kSpawnWanderingHordeMax = 18000;

	public const int kWanderingHordeGroupSize = 6;

	public const int kWanderingHordeSpawnDistance = 110;

	public const float kWanderingHordePlayerClusterSize = 30f;

	public const double kPlayerClusterRange = 10.0;

	/// <summary>
	/// Priority given to smell markers; TickZombie reads priority 0 as Smelled and any other
	/// priority as Heard.
	/// </summary>
	public const int kSmellPriority = 0;

	/// <summary>
	/// Sound marker priority is kSoundPriorityRange - noise priority + kSoundPriorityStart, so a
	/// noise priority of 30 gives 80 and lower noise priorities rank higher.
	/// </summary>
	public const int kSoundPriorityStart = 10;

	public const int kSoundPriorityRange = 100;

	/// <summary>
	/// Scratch array of the players reached by the current AddHordeMeter call; it grows on demand
	/// and is reused, and only the first hordeTrackingIndex entries are current.
	/// </summary>
	private AIDirector.PlayerDirectorState[] hordeTrackingCache;

	private int hordeTrackingIndex;

	private AIAirDrop airDrop;

	private World world;

	/// <summary>
	/// Game time of the next feral horde; 0 means none is scheduled, and Tick then picks a time
	/// when difficulty is 1.
	/// </summary>
	private ulong feralHordeTime;

	/// <summary>
	/// Game time of the next wandering horde; 0 means none is scheduled, which SpawnWanderingHorde
	/// sets after a successful spawn so that Tick picks a new time.
	/// </summary>
	private ulong nextWanderingHordeTime;

	private ulong nextAirDropTime;

	/// <summary>
	/// Tracked players by entity id; the dict view serves lookups and the list view serves ordered
	/// iteration, and both are updated through Add and Remove.
	/// </summary>
	private DictionaryList<int, AIDirector.PlayerDirectorState> players = new DictionaryList<int, AIDirector.PlayerDirectorState>();

	private DictionaryList<int, AIDirector.ZombieTracker> zombies = new DictionaryList<int, AIDirector.ZombieTracker>();

	private MemoryPooledObject<AIDirector.PlayerDirectorState> playerStatePool = new MemoryPooledObject<AIDirector.PlayerDirectorState>(32);

	private MemoryPooledObject<AIDirector.ZombieTracker> zombieStatePool = new MemoryPooledObject<AIDirector.ZombieTracker>(256);

	/// <summary>
	/// Every live stimulus marker; TickMarkers removes expired ones, and each zombie's current
	/// marker is chosen from this list.
	/// </summary>
	private List<AIDirector.IMarker> markers = new List<AIDirector.IMarker>(256);

	private List<AIHordeSpawner> dynamicSpawners = new List<AIHordeSpawner>();

	private List<AIWanderingHordeSpawner> wanderingHordeSpawners = new List<AIWanderingHordeSpawner>();

	/// <summary>
	/// Entity ids of spawned supply crates, oldest first.
	/// </summary>
	private List<int> supplyCrates = new List<int>();

	/// <summary>
	/// Horde meter value at which a dynamic horde spawns; the warnings fire at 50% and 80% of it,
	/// and it is re-rolled in 100–200 after each spawn.
	/// </summary>
	private float nextHordeMeterWaveMeter = 100f;

	private string[] supplyCrateDrops = new string[] { "sc_General" };

	public static bool DebugOutput = false;

	/// <summary>
	/// Reads the fields in the order Save writes them; the leading int is the saved file version.
	/// </summary>
	public void Load(BinaryReader stream)
	{
		int itemCount = stream.ReadInt32();
		this.nextWanderingHordeTime = stream.ReadUInt64();
		this.nextAirDropTime = stream.ReadUInt64();
		this.supplyCrates.Clear();
		int suppliesCount = stream.ReadInt32();
		for (int i = 0; i < suppliesCount; i++)
		{
			this.supplyCrates.Add(stream.ReadInt32());
		}

		// Version 1 data carries no feral horde time, so the field keeps its current value.
		if (itemCount > 1)
		{
			this.feralHordeTime = stream.ReadUInt64();
		}

		// In a world with no elapsed time, the timers are rerolled, which replaces the values just
		// read.
		if (this.world.gameTime == 0UL)
		{
			this.RandomizeTimers();
		}
	}

	/// <summary>
	/// Rolls a new horde threshold, schedules both the first wandering horde and the first air drop
	/// at kWanderingHordeGlobalStartTime, and forgets supply crates. It leaves feralHordeTime
	/// unchanged.
	/// </summary>
	private void RandomizeTimers()
	{
		this.nextHordeMeterWaveMeter = UnityEngine.Random.Range(100f, 200f);
		this.nextWanderingHordeTime = AIDirector.kWanderingHordeGlobalStartTime;
		this.nextAirDropTime = AIDirector.kWanderingHordeGlobalStartTime;
		this.supplyCrates.Clear();
	}

	public void Save(BinaryWriter stream)
	{
		// Writes the version first so that Load knows whether feralHordeTime follows the crate
		// list.
		stream.Write(AIDirector.kFileVersion);

		stream.Write(this.nextWanderingHordeTime);
		stream.Write(this.nextAirDropTime);
		stream.Write(this.supplyCrates.Count);
		foreach (int crateId in this.supplyCrates)
		{
			stream.Write(crateId);
		}

		stream.Write(this.feralHordeTime);
	}

	public AIDirector(World world)
	{
		this.world = world;
		this.RandomizeTimers();
	}

	/// <summary>
	/// Spawns a randomly chosen supply crate entity with a random rotation and records its id. Once
	/// 12 ids are tracked, the oldest is unloaded (if it still exists) and dropped, so the list
	/// behaves as a FIFO. The return value is null when the spawned entity is not an
	/// EntitySupplyCrate, but its id is still tracked.
	/// </summary>
	public EntitySupplyCrate SpawnSupplyCrate(Vector3 spawnPos)
	{
		if (this.supplyCrates.Count >= kMaxSupplyCrates)
		{
			Entity2 crate = this.world.GetEntity(this.supplyCrates[0]);
			if (crate != null)
			{
				crate.MarkToUnload();
			}
			this.supplyCrates.RemoveAt(0);
		}

		// Random.Range with int arguments excludes the upper bound, so any index into
		// supplyCrateDrops can come out, and none past it.
		string entityToRead = this.supplyCrateDrops[UnityEngine.Random.Range(0, this.supplyCrateDrops.Length)];
		int type = EntityClass.FromString(entityToRead);
		Entity2 entity = EntityFactory.CreateEntity(type, spawnPos, new Vector3(UnityEngine.Random.value * 360f, 0f, 0f));
		this.world.SpawnEntityInWorld(entity, true);
		this.supplyCrates.Add(entity.entityId);
		return entity as EntitySupplyCrate;
	}

	/// <summary>
	/// The local player's horde meter, or 0 when there is no local player or it is not tracked.
	/// </summary>
	public float HordeMeter
	{
		get
		{
			EntityPlayerLocal local = this.world.GetLocalPlayer();
			AIDirector.PlayerDirectorState state;
			if (local != null && this.players.dict.TryGetValue(local.entityId, out state))
			{
				return state.HordeMeter;
			}

			return 0f;
		}
	}

	/// <summary>
	/// Entry point for horde-meter noise from an entity id. It does nothing unless both the horde
	/// meter and enemy spawning are enabled. An untracked id gives a null instigator, so only
	/// players within distance of pos are affected.
	/// </summary>
	public void AddHordeMeter(int instigatorId, Vector3 pos, float distance, float amount)
	{
		if (!GameStats.GetBool(EnumGameStats.ZombieHordeMeter) || !GameStats.GetBool(EnumGameStats.IsSpawnEnemies))
		{
			return;
		}

		AIDirector.PlayerDirectorState instigator = null;
		this.players.dict.TryGetValue(instigatorId, out instigator);

		this.AddHordeMeter(instigator, pos, distance, amount);
	}

	/// <summary>
	/// Markers age first, so expired ones are gone before zombies choose. Players are reset to
	/// Hidden before zombies raise their stealth, and packets go out last, so each player sends
	/// only the final stealth state of the tick.
	/// </summary>
	public void Tick(double dt)
	{
		this.TickMarkers(dt);
		this.TickPlayers(dt);
		this.TickZombies(dt);


		this.SendStealthChangePackets();

		this.TickHordeSpawners((float) dt);

		if (GameStats.GetBool(EnumGameStats.ZombieHordeMeter) && GameStats.GetBool(EnumGameStats.IsSpawnEnemies))
		{
			// A wandering horde time of 0 is rescheduled only after the global start time has
			// passed.
			if (this.nextWanderingHordeTime == 0UL && (this.world.gameTime > AIDirector.kWanderingHordeGlobalStartTime))
			{
				this.RandomizeWanderingHordeTime();
			}

				// Feral hordes are scheduled only when enemy difficulty is 1; each one that fires
				// schedules the next.
				if (GameStats.GetInt(EnumGameStats.EnemyDifficulty) == 1)
				{
					if (this.feralHordeTime == 0)
				{
					this.RandomizeFeralHordeTime();
				}

					if (this.feralHordeTime > 0 && this.world.gameTime >= this.feralHordeTime)
				{
					Log.Out("Spawning Feral Horde.");

					// SpawnWanderingHorde clears any active wandering spawner first, and it may
					// set nextWanderingHordeTime to a retry time.
					this.SpawnWanderingHorde(true);
					this.RandomizeFeralHordeTime();
				}
			}

			if (this.nextWanderingHordeTime > 0
			    &&
			    this.world.gameTime >= this.nextWanderingHordeTime)
			{
				Log.Out("Spawning Wandering Horde.");

				this.SpawnWanderingHorde(false);
			}
		}
		else
		{
			// While hordes are disabled, both schedules are cleared; they are re-rolled once the
			// settings allow spawning again.
			this.nextWanderingHordeTime = 0;
			this.feralHordeTime = 0;
		}

		// Only one air drop runs at a time; its Tick returns true when it is finished, which frees
		// the slot.
		if (this.airDrop != null)
		{
			if (this.airDrop.Tick((float) dt))
			{
				this.airDrop = null;
			}
		}
		else if (GameStats.GetInt(EnumGameStats.AirDropFrequency) > 0
			&& this.world.gameTime >= this.nextAirDropTime)
		{
			this.SpawnAirDrop();
			if (this.airDrop != null)
			{
				// The next drop is AirDropFrequency × 1000 time units away; a frequency of 24
				// schedules it 24000 later. No reschedule happens here if SpawnAirDrop created
				// nothing, because SpawnAirDrop has already postponed the drop in that case.
				this.nextAirDropTime = this.world.gameTime + ((ulong) GameStats.GetInt(EnumGameStats.AirDropFrequency) * 1000);
			}
		}
	}

	/// <summary>
	/// Starts an air drop over the tracked players who are alive. It does nothing while one is
	/// running. With no living player, it postpones the drop by one frequency period instead.
	/// </summary>
	public void SpawnAirDrop()
	{
		if (this.airDrop != null)
		{
			return;
		}

		List<EntityPlayer> alivePlayers = new List<EntityPlayer>();
		for (int index = 0; index < this.players.list.Count; index++)
		{
			AIDirector.PlayerDirectorState state = this.players.list[index];
			if (!state.Player.IsDead())
			{
				alivePlayers.Add(state.Player);
			}
		}

		if (!alivePlayers.IsEmpty())
		{
			this.airDrop = new AIAirDrop(this, this.world, alivePlayers.ToArray());
		}
		else if (GameStats.GetInt(EnumGameStats.AirDropFrequency) > 0)
		{
			this.nextAirDropTime = this.world.gameTime + ((ulong) GameStats.GetInt(EnumGameStats.AirDropFrequency) * 1000);
		}
	}

	/// <summary>
	/// Schedules the next wandering horde between 2000 and 17999 time units from now and logs it.
	/// </summary>
	void RandomizeWanderingHordeTime()
	{
		this.nextWanderingHordeTime =
			this.world.gameTime + (ulong) UnityEngine.Random.Range(AIDirector.kSpawnWanderingHordeMin, AIDirector.kSpawnWanderingHordeMax);

		this.DisplayWanderingHordeTime();
	}

	void RandomizeFeralHordeTime()
	{
		// Feral hordes are placed on the current day, 14000 to 17999 after (d - 1) * 24000 for day
		// d. A moment that has already passed moves to the next day.
		this.feralHordeTime = (ulong)(StaticDirectories.GetWorldDay(this.world.gameTime) - 1)*24000UL  + (ulong) UnityEngine.Random.Range(14000, AIDirector.kSpawnWanderingHordeMax);
		// Example: if the rolled moment lands at or before the current game time, the horde moves
		// to the same moment one 24000-unit day later.
		if (this.feralHordeTime <= this.world.gameTime)
		{
			this.feralHordeTime += 24000UL;
		}

		this.DisplayWanderingHordeTime();
	}

	/// <summary>
	/// Logs the wandering horde time as day and zero-padded hour and minute; an hour of 7 prints as
	/// "07".
	/// </summary>
	public void DisplayWanderingHordeTime()
	{
		Log.Out(string.Format("Next wandering horde: day {0}, {1}:{2}", StaticDirectories.GetWorldDay(this.nextWanderingHordeTime), StaticDirectories.GetWorldHour(this.nextWanderingHordeTime).ToString("D2"), StaticDirectories.GetWorldMinute(this.nextWanderingHordeTime).ToString("D2")));
	}

	public ulong NextWanderingHordeTime
	{
		get { return this.nextWanderingHordeTime; }
		set { this.nextWanderingHordeTime = value; }
	}

	public ulong NextAirDropTime
	{
		get { return this.nextAirDropTime; }
		set { this.nextAirDropTime = value; }
	}

	/// <summary>
	/// Converts a played sound into a stimulus marker and possibly horde-meter gain. Clips with no
	/// noise data are ignored. The state is non-null only when the instigator is a tracked player.
	/// </summary>
	public void NotifyNoise(Entity2 instigator, Vector3 position, string clipName)
	{
		AIDirectorData.Noise noiseData;
		if (!AIDirectorData.FindNoise(clipName, out noiseData))
		{
			return;
		}

		AIDirector.PlayerDirectorState player = null;
		if (instigator != null)
		{
			this.players.dict.TryGetValue(instigator.entityId, out player);
		}
		
		if (player == null && noiseData.playerOnly)
			return;

		// The sound blip appears only for the local player's own sounds, and its crouch flag comes
		// from that player.
		if (instigator != null && this.world.GetLocalPlayer() == instigator)
		{
			this.world.Blips.DisplaySoundBlip(noiseData, position, ((EntityAlive) instigator).Crouching);
		}

		// The early return sits after the blip, so a zombie noise is still shown but never becomes
		// a marker.
		if (player == null && instigator is Zombie)
			return; // don't pay attention to other zombie noises

		// Noise from a dropped or thrown item entity becomes a distraction marker when its item
		// class is a throwable decoy.
		bool throwableDecoy = false;
		if (instigator is EntityItem)
		{
			throwableDecoy = ItemBase.list[(instigator as EntityItem).itemStack.itemValue.type].IsThrowableDecoy;
		}

		this.AddMarkersForPlayersInHearingDistance(player, position, noiseData, throwableDecoy);
	}

	/// <summary>
	/// Shows a smell blip and adds a smell marker with no owning player at the given position. A
	/// smell name with no data is ignored. Because the speed is 0, the marker reaches its full
	/// range on its first Tick.
	/// </summary>
	public void EmitSmell(Entity2 instigator, Vector3 position, string smellName)
	{
		AIDirectorData.Smell smellData;
		if (!AIDirectorData.FindSmell(smellName, out smellData))
		{
			return;
		}
		this.world.Blips.DisplaySmellBlip(position, (float) smellData.range, (float) smellData.speed, (float) smellData.duration);
		
		// Allocate returns null when the marker pool yields no object; in that case the smell is
		// shown but no marker is added.
		var marker = AIDirector.StimulusMarker.Allocate(null, position, position, smellData.range, smellData.strength, 0.0, kSmellPriority, smellData.duration, false, false);
		if (marker != null)
		{
			this.markers.Add(marker);
		}
	}

	/// <summary>
	/// Stores an inventory snapshot that CreatePlayerSmellMarker reads on the next smell emission;
	/// ids that are not tracked are ignored.
	/// </summary>
	public void UpdatePlayerInventory(int entityId, AIDirector.SerializedPlayerInventory inventory)
	{
		AIDirector.PlayerDirectorState state;
		if (this.players.dict.TryGetValue(entityId, out state))
		{
			state.Inventory = inventory;
		}
	}

	public void UpdatePlayerInventory(EntityPlayerLocal player)
	{
		this.UpdatePlayerInventory(player.entityId, SerializedPlayerInventory.FromEntity(player));
	}

	/// <summary>
	/// When the horde systems are enabled, adds a short marker at the zombie pointing at the
	/// player's position: radius 60, strength 1, ttl 1, priority kSoundPriorityStart. It has no
	/// owning player, so it never raises anyone's stealth state.
	/// </summary>
	public void NotifyIntentToAttack(Zombie zombie, EntityPlayer player)
	{
		if (!GameStats.GetBool(EnumGameStats.ZombieHordeMeter) || !GameStats.GetBool(EnumGameStats.IsSpawnEnemies))
			return;

		var marker = AIDirector.StimulusMarker.Allocate(null, zombie.GetPosition(), player.GetPosition(), 60.0, 1.0, 0.0, kSoundPriorityStart, 1f, true, false);
		AIDirector.StimulusMarker smellMarker = marker;
		if (smellMarker != null)
		{
			this.markers.Add(smellMarker);
		}
	}

	/// <summary>
	/// An id of -1 means there is no source entity, and NotifyNoise then gets a null instigator.
	/// </summary>
	public void OnSoundPlayedAtPosition(int _entityThatCausedSound, Vector3 _position, string clipName)
	{
		Entity2 entity = null;
		if (_entityThatCausedSound != -1)
		{
			entity = this.world.GetEntity(_entityThatCausedSound);
		}

		this.NotifyNoise(entity, _position, clipName);
	}

	/// <summary>
	/// Only players and zombies are tracked; the player check comes first, and other entity types
	/// are ignored.
	/// </summary>
	public void AddEntity(Entity2 entity)
	{
		if (entity is EntityPlayer)
		{
			this.AddPlayer(entity as EntityPlayer);
		}
		else if (entity is Zombie)
		{
			this.AddZombie(entity as Zombie);
		}
	}

	public void RemoveEntity(Entity2 entity)
	{
		if (entity is EntityPlayer)
		{
			this.RemovePlayer(entity as EntityPlayer);
		}
		else if (entity is Zombie)
		{
			this.RemoveZombie(entity as Zombie);
		}
	}

	/// <summary>
	/// A duplicate add is ignored, and a player is left untracked if the pool returns no state.
	/// </summary>
	void AddPlayer(EntityPlayer _player)
	{
		if (!this.players.dict.ContainsKey(_player.entityId))
		{
			AIDirector.PlayerDirectorState state = this.playerStatePool.Alloc(false);
			if (state != null)
			{
				this.players.Add(_player.entityId, state.Construct(_player));
			}
		}
	}

	/// <summary>
	/// Resets the state before returning it to the pool.
	/// </summary>
	void RemovePlayer(EntityPlayer _player)
	{
		AIDirector.PlayerDirectorState state;
		if (this.players.dict.TryGetValue(_player.entityId, out state))
		{
			this.players.Remove(_player.entityId);
			state.Reset();
			this.playerStatePool.Free(state);
		}
	}

	void AddZombie(Zombie _zombie)
	{
		if (!this.zombies.dict.ContainsKey(_zombie.entityId))
		{
			AIDirector.ZombieTracker state = this.zombieStatePool.Alloc(false);
			if (state != null)
			{
				this.zombies.Add(_zombie.entityId, state.Construct(_zombie));
			}
		}
	}

	/// <summary>
	/// Reset releases the tracker's hold on its marker before the tracker goes back to the pool.
	/// </summary>
	void RemoveZombie(Zombie _zombie)
	{
		AIDirector.ZombieTracker state;
		if (this.zombies.dict.TryGetValue(_zombie.entityId, out state) && state != null)
		{
			this.zombies.Remove(_zombie.entityId);
			state.Reset();
			this.zombieStatePool.Free(state);
		}
	}

	/// <summary>
	/// Every player starts the tick as Hidden with no reason; TickZombie and AlertNearbyPlayers
	/// then raise the state from what zombies see or follow.
	/// </summary>
	void TickPlayers(double dt)
	{
		for (int index = 0; index < this.players.list.Count; index++)
		{
			AIDirector.PlayerDirectorState state = this.players.list[index];

			// Reset stealth state back to Hidden (it will be put into a higher state by visibility tests)
			state.StealthState = AIDirector.StealthState.Hidden;
			state.StealthReason = AIDirector.StealthReason.None;
		}

		for (int index = 0; index < this.players.list.Count; index++)
		{
			AIDirector.PlayerDirectorState state = this.players.list[index];
			this.TickPlayer(state, dt);
		}
	}

	/// <summary>
	/// Iterates backwards so that RemoveAt does not skip the next marker. A marker is dropped when
	/// its lifetime ends or its owner is dead. Release gives up only the list's reference, so a
	/// zombie still holding the marker keeps it out of the pool.
	/// </summary>
	void TickMarkers(double dt)
	{
		for (int index = this.markers.Count - 1; index >= 0; index--)
		{
			AIDirector.IMarker marker = this.markers[index];
			marker.Tick(dt);
			if (marker.TimeToLive <= 0f
				|| (marker.Player != null && marker.Player.IsDead()))
			{
				this.markers.RemoveAt(index);
				marker.Release();
			}
		}
	}

	void TickZombies(double dt)
	{
		for (int index = 0; index < this.zombies.list.Count; index++)
		{
			AIDirector.ZombieTracker state = this.zombies.list[index];
			this.TickZombie(state, dt);
		}
	}

	/// <summary>
	/// Updates the Dead flag first, so that a revive delays the next smell. Dead players emit no
	/// smell, and their horde meter and underground check are frozen.
	/// </summary>
	void TickPlayer(AIDirector.PlayerDirectorState player, double dt)
	{
		player.Dead = player.Player.IsDead();
		if (player.Player.IsDead())
		{
			return;
		}

		this.TickPlayerSmellMarkers(player, dt);
		player.DecayHordeMeter((float) dt);

		player.CheckUnderground((float) dt);
	}

	/// <summary>
	/// Chooses a zombie's marker and updates the stealth state of the player it targets or follows.
	/// Dead zombies are skipped and keep whatever marker they hold.
	/// </summary>
	void TickZombie(AIDirector.ZombieTracker zombie, double dt)
	{
		if (zombie.Zombie.IsDead())
		{
			return;
		}

		Vector3 position = zombie.Zombie.GetPosition();

		EntityAlive attackTarget = zombie.Zombie.GetAttackTarget();
		AIDirector.PlayerDirectorState playerState;
		// A zombie attacking a tracked player marks that player Attack/Seen, drops its marker, and
		// raises other players within 10 units to Alert.
		if (attackTarget != null && this.players.dict.TryGetValue(attackTarget.entityId, out playerState))
		{
			playerState.StealthState = AIDirector.StealthState.Attack;
			playerState.StealthReason |= AIDirector.StealthReason.Seen;

			zombie.SetMarker(null, 0);

			// wake nearby players - "hey, ZombieGuy saw you!"
			this.AlertNearbyPlayers(attackTarget.GetPosition(), kPlayerClusterRange, AIDirector.StealthState.Alert, attackTarget.entityId);

			return;
		}

		double markerIntensity = 0;
		if (zombie.Marker != null)
		{
			// A still-valid current marker is scored 10% above its raw intensity. An invalid
			// marker that has not yet expired is kept with no score, and an expired one is
			// dropped.
			if (zombie.Marker.Valid)
			{
				markerIntensity = zombie.Marker.IntensityForPosition(position) * 1.1; // slight preference to sticking with the current marker
			}
			else if (zombie.Marker.TimeToLive <= 0 || (zombie.Marker.Player != null && zombie.Marker.Player.IsDead()))
			{
				zombie.SetMarker(null, 0);
			}
		}

		// A new marker replaces the current one only when some marker gives a positive intensity
		// here; otherwise the current marker stays.
		var newMarker = this.GetStrongestMarkerForPosition(position, ref markerIntensity);
		if (newMarker != null)
		{
			zombie.SetMarker(newMarker, markerIntensity);
		}

		// The zombie is commanded only when its chosen marker changes by reference; a change to
		// null is sent as well.
		if (!object.ReferenceEquals(zombie.Marker, zombie.Zombie.CurrentDirectorMarker))
		{
			zombie.Zombie.DirectorCommandInvestigateMarker(zombie.Marker);
		}

		AIDirector.PlayerDirectorState state;
		// Only markers owned by a player and not a distraction raise that player's stealth, and
		// never above Alert if a zombie has already set Attack.
		if ((zombie.Marker != null) &&
			!zombie.Marker.IsDistraction &&
			(zombie.Marker.Player != null) &&
			this.players.dict.TryGetValue(zombie.Marker.Player.entityId, out state))
		{
			if (state.StealthState < AIDirector.StealthState.Alert)
			{
				state.StealthState = AIDirector.StealthState.Alert;
			}

			if (zombie.Marker.Priority == kSmellPriority)
			{
				state.StealthReason |= AIDirector.StealthReason.Smelled;
			}
			else
			{
				state.StealthReason |= AIDirector.StealthReason.Heard;
			}
		}
	}

	/// <summary>
	/// Returns the marker with the highest priority among those with positive intensity at the
	/// position, breaking ties by intensity, and writes the winner's intensity into indensity. With
	/// no candidate it returns null and leaves indensity unchanged. Because highestPriority starts
	/// at -1, the first positive marker always wins over the value passed in.
	/// </summary>
	AIDirector.IMarker GetStrongestMarkerForPosition(Vector3 position, ref double indensity)
	{
		AIDirector.IMarker result = null;
		int highestPriority = -1;

		for (int index = 0; index < this.markers.Count; index++)
		{
			AIDirector.IMarker marker = this.markers[index];
			double markerIntensity = marker.IntensityForPosition(position);

			if (markerIntensity > 0.0)
			{
				if (marker.Priority > highestPriority)
				{
					highestPriority = marker.Priority;
					result = marker;

					indensity = markerIntensity;
				}
				else if (marker.Priority == highestPriority
						 && markerIntensity > indensity)
				{
					// Priority is equal, so go for the stronger of the two
					indensity = markerIntensity;
					result = marker;
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Raises every other tracked player within distance to the given stealth state, and never
	/// lowers anyone. The distance is squared once, so a range of 10 compares against a squared
	/// magnitude of 100.
	/// </summary>
	void AlertNearbyPlayers(Vector3 position, double distance, AIDirector.StealthState alertness, int excludePlayer)
	{
		distance *= distance;

		for (int i = 0; i < this.players.list.Count; i++)
		{
			AIDirector.PlayerDirectorState state = this.players.list[i];
			if (state.Player.entityId == excludePlayer)
				continue;

			if (alertness <= state.StealthState)
				continue;

			Vector3 to = state.Player.GetPosition();
			double magnitude = (to - position).sqrMagnitude;
			if (magnitude <= distance)
			{
				state.StealthState = alertness;
			}
		}
	}

	/// <summary>
	/// Adds the player's smell marker when its emit timer fires and the inventory carries something
	/// that smells.
	/// </summary>
	void TickPlayerSmellMarkers(AIDirector.PlayerDirectorState playerState, double dt)
	{
		AIDirector.StimulusMarker marker = playerState.EmitSmell(dt);
		if (marker != null)
		{
			this.markers.Add(marker);
		}
	}

	/// <summary>
	/// Adds one sound marker for a noise and, when allowed, feeds the horde meter. A crouching
	/// sender scales both range and horde amount by muffledWhenCrouched; a factor of 0.5 halves a
	/// range of 40 to 20.
	/// </summary>
	void AddMarkersForPlayersInHearingDistance(AIDirector.PlayerDirectorState sender, Vector3 position, AIDirectorData.Noise noiseData, bool throwableDecoy)
	{
		float muffled = 1;
		if (sender != null && sender.Player.Crouching)
		{
			muffled = (float) noiseData.muffledWhenCrouched;
		}

		// Decoy noises become distraction markers that do not interrupt non-player attacks; all
		// other noises do interrupt them.
		var marker = AIDirector.StimulusMarker.Allocate(sender, position, position, noiseData.range * muffled, 1.0, 0.0, kSoundPriorityRange - noiseData.priority + kSoundPriorityStart, noiseData.ttl, !throwableDecoy, throwableDecoy);
		if (marker != null)
		{
			this.markers.Add(marker);
		}

		// Noises flagged hordeMeterPlayerOnly feed the meter only when a tracked player made them.
		if (sender != null || !noiseData.hordeMeterPlayerOnly)
		{
			if (noiseData.hordeMeter > 0.0 && GameStats.GetBool(EnumGameStats.ZombieHordeMeter) && GameStats.GetBool(EnumGameStats.IsSpawnEnemies))
			{
				this.AddHordeMeter(sender, position, (float) noiseData.range * muffled, (float) noiseData.hordeMeter * muffled);
			}
		}
	}

	/// <summary>
	/// Adds amount to every player within distance of position, and always to the instigator, then
	/// applies the strongest event that resulted. Nothing happens while a wandering horde spawner
	/// is active.
	/// </summary>
	void AddHordeMeter(AIDirector.PlayerDirectorState player, Vector3 position, float distance, float amount)
	{
		if (!this.wanderingHordeSpawners.IsEmpty())
		{
			return;
		}

		AIDirector.HordeEvent warning = AIDirector.HordeEvent.None;
		float highestHordeMeter = 0f;

		this.ClearHordeTickTracking();
		for (int index = 0; index < this.players.list.Count; index++)
		{
			AIDirector.PlayerDirectorState state = this.players.list[index];
			bool closeToEvent = (state == player);
			if (!closeToEvent)
			{
				var diff = state.Player.GetPosition() - position;
				closeToEvent = (diff.sqrMagnitude <= distance * distance);
			}

			// Each affected player is recorded in the tracking cache so that a warning can later
			// be applied to exactly this group.
			if (closeToEvent)
			{
				this.EnqueueHordeTickPlayerState(state);

				var newWarning = this.UpdateHordeMeter(state, amount);
				if (state.HordeMeter > highestHordeMeter)
				{
					highestHordeMeter = state.HordeMeter;
				}

				if (newWarning > warning)
				{
					warning = newWarning;
				}
			}
		}


		if (warning != AIDirector.HordeEvent.None)
		{
			// On a spawn, the threshold is re-rolled and players within four times the noise
			// distance are reset and get a 600 timeout. With a distance of 20, the reset reaches
			// 80 units, and UpdateHordeMeter ignores those players until the timeout runs out.
			if (warning == AIDirector.HordeEvent.Spawn)
			{
				this.nextHordeMeterWaveMeter = UnityEngine.Random.Range(100f, 200f);

				// Reset near meters
				for (int index = 0; index < this.players.list.Count; index++)
				{
					AIDirector.PlayerDirectorState state = this.players.list[index];
					bool closeToEvent = (state == player);
					if (!closeToEvent)
					{
						var diff = state.Player.GetPosition() - position;
						closeToEvent = (diff.sqrMagnitude <= distance * distance * 4.0f * 4.0f);
					}

					if (closeToEvent)
					{
						state.HordeMeter = 0f;
						state.HordeMeterDecayDelay = 0f;
						state.HordeTimeout = 600f;
						state.HordeWarned = AIDirector.HordeEvent.None;
					}
				}
			}
			else
			{
				// A warning syncs the group: each affected player gets the warning and the highest
				// meter among them. If A reaches 40 and B reaches 70, both are left at 70.
				for (int index = 0; index < this.hordeTrackingIndex; index++)
				{
					var state = this.hordeTrackingCache[index];
					state.HordeWarned = warning;
					state.HordeMeter = highestHordeMeter;
				}
			}

			if (warning == AIDirector.HordeEvent.Spawn)
			{
				this.SpawnDynamicHorde(position);
			}
		}
	}

	/// <summary>
	/// Adds amount unless the player is in a post-spawn timeout, restarts the 8-unit decay delay,
	/// and reports an event only when a band boundary is crossed. With a threshold of 150, the
	/// bands start at 75 (Warn1), 120 (Warn2) and 150 (Spawn). Going from 70 to 130 returns Warn2,
	/// because the highest band is tested first. Staying inside a band returns None.
	/// </summary>
	AIDirector.HordeEvent UpdateHordeMeter(AIDirector.PlayerDirectorState state, float amount)
	{
		if (state.HordeTimeout <= 0)
		{
			var previous = state.HordeMeter;

			state.HordeMeter += amount;
			state.HordeMeterDecayDelay = 8f;

			if (state.HordeMeter >= this.nextHordeMeterWaveMeter)
			{
				if (previous < this.nextHordeMeterWaveMeter)
				{
					return AIDirector.HordeEvent.Spawn;
				}
			}
			else if (state.HordeMeter >= this.nextHordeMeterWaveMeter * kHordeMeterWarn2Threshold)
			{
				if (previous < this.nextHordeMeterWaveMeter * kHordeMeterWarn2Threshold)
				{
					return AIDirector.HordeEvent.Warn2;
				}
			}
			else if (state.HordeMeter >= this.nextHordeMeterWaveMeter * kHordeMeterWarn1Threshold)
			{
				if (previous < this.nextHordeMeterWaveMeter * kHordeMeterWarn1Threshold)
				{
					return AIDirector.HordeEvent.Warn1;
				}
			}
		}

		return AIDirector.HordeEvent.None;
	}

	/// <summary>
	/// Spawners report completion from Update and are removed then; both loops run backwards so
	/// removal does not skip entries.
	/// </summary>
	void TickHordeSpawners(float dt)
	{
		for (int i = this.dynamicSpawners.Count - 1; i >= 0; i--)
		{
			if (this.dynamicSpawners[i].Update(this.world))
			{
				this.dynamicSpawners.RemoveAt(i);
			}
		}

		for (int i = this.wanderingHordeSpawners.Count - 1; i >= 0; i--)
		{
			if (this.wanderingHordeSpawners[i].Update(this.world, dt))
			{
				this.wanderingHordeSpawners.RemoveAt(i);
			}
		}

		// Wandering horde resets all meters
		if (!this.wanderingHordeSpawners.IsEmpty())
		{
			for (int index = 0; index < this.players.list.Count; index++)
			{
				AIDirector.PlayerDirectorState state = this.players.list[index];
				state.HordeMeter = 0f;
				state.HordeMeterDecayDelay = 0f;
				state.HordeTimeout = 600f;
				state.HordeWarned = AIDirector.HordeEvent.None;
			}
		}
	}

	/// <summary>
	/// Cleans up every active wandering spawner before discarding it, so each new wandering horde
	/// replaces any current one.
	/// </summary>
	void CleanupWanderingSpawner()
	{
		foreach (var spawner in this.wanderingHordeSpawners)
		{
			spawner.Cleanup();
		}

		this.wanderingHordeSpawners.Clear();
	}

	/// <summary>
	/// Starts a wandering or feral horde near the players. It retries 4000 units later when no
	/// tracked player is alive, and 1000 units later when no spawn positions are found. It uses the
	/// Dead flag that TickPlayer updated.
	/// </summary>
	public void SpawnWanderingHorde(bool feral)
	{
		this.CleanupWanderingSpawner();

		bool hasAlivePlayers = false;
		for (int index = 0; index < this.players.list.Count; index++)
		{
			AIDirector.PlayerDirectorState state = this.players.list[index];
			if (!state.Dead)
			{
				hasAlivePlayers = true;
			}
		}

		if (!hasAlivePlayers)
		{
			this.nextWanderingHordeTime = this.world.gameTime + 4000;
			return;
		}

		Vector3 clusterPos;
		Vector3 playerPos;
		Vector3 spawnPos;

		if (!this.FindWanderingHordeSpawnPositions(out clusterPos, out playerPos, out spawnPos))
		{
			this.nextWanderingHordeTime = this.world.gameTime + 1000;
			return;
		}
		this.wanderingHordeSpawners.Add(new AIWanderingHordeSpawner(this.CreateWanderingHordeSpawner(),
			clusterPos, playerPos, spawnPos, this.players.list.Count, feral));

		// Clearing the time lets Tick schedule the next wandering horde once the global start time
		// has passed.
		this.nextWanderingHordeTime = 0;
	}

	void SpawnDynamicHorde(Vector3 position)
	{
		this.dynamicSpawners.Add(new AIHordeSpawner(this.CreateHordeMeterSpawner(), position));
	}

	/// <summary>
	/// The spawner group is picked by time of day when the horde is created.
	/// </summary>
	EntitySpawner CreateHordeMeterSpawner()
	{
		if (this.world.IsDaytime())
		{
			return new EntitySpawner("HordeMeterDynamicSpawnDay", Vector3i.zero, Vector3i.zero, 0);
		}

		return new EntitySpawner("HordeMeterDynamicSpawnNight", Vector3i.zero, Vector3i.zero, 0);
	}

	EntitySpawner CreateWanderingHordeSpawner()
	{
		if (this.world.IsDaytime())
		{
			return new EntitySpawner("RoamingHordeSpawnDay", Vector3i.zero, Vector3i.zero, 0);
		}

		return new EntitySpawner("RoamingHordeSpawnNight", Vector3i.zero, Vector3i.zero, 0);
	}

	/// <summary>
	/// Marks the tracking cache empty without clearing it; older entries past the index are
	/// overwritten before they are read again.
	/// </summary>
	void ClearHordeTickTracking()
	{
		this.hordeTrackingIndex = 0;
	}

	/// <summary>
	/// When the cache is full it grows to the current count + 16 and keeps the existing entries.
	/// For example, a full 16-entry cache becomes 32.
	/// </summary>
	void EnqueueHordeTickPlayerState(AIDirector.PlayerDirectorState state)
	{
		if ((this.hordeTrackingCache == null) || (this.hordeTrackingCache.Length <= this.hordeTrackingIndex))
		{
			var temp = new AIDirector.PlayerDirectorState[this.hordeTrackingIndex + 16];
			if (this.hordeTrackingCache != null)
			{
				Array.Copy(this.hordeTrackingCache, temp, this.hordeTrackingCache.Length);
			}

			this.hordeTrackingCache = temp;
		}

		this.hordeTrackingCache[this.hordeTrackingIndex++] = state;
	}

	/// <summary>
	/// Each player sends only when its stealth state or reason differs from what was last sent.
	/// </summary>
	void SendStealthChangePackets()
	{
		for (int index = 0; index < this.players.list.Count; index++)
		{
			AIDirector.PlayerDirectorState entityPlayer = this.players.list[index];
			entityPlayer.SendStealthChangePacket(this.world);
		}
	}

	/// <summary>
	/// Snapshot of a player's bag and belt as one entry per item type with a total count. Each list
	/// is null when its container has no non-empty slot.
	/// </summary>
	public struct SerializedPlayerInventory : IEquatable<AIDirector.SerializedPlayerInventory>
	{
		/// <summary>
		/// Item type and stack count; on the network both are written as 16-bit values, 4 bytes per
		/// entry, so values outside the short range are truncated.
		/// </summary>
		public struct ItemId : IEquatable<AIDirector.SerializedPlayerInventory.ItemId>
		{
			public static AIDirector.SerializedPlayerInventory.ItemId FromStack(InventoryField stack)
			{
				var item = new AIDirector.SerializedPlayerInventory.ItemId();
				item.id = stack.itemValue.type;
				item.count = stack.count;
				return item;
			}

			public static AIDirector.SerializedPlayerInventory.ItemId Read(BinaryReader stream)
			{
				var item = new AIDirector.SerializedPlayerInventory.ItemId();
				item.id = stream.ReadInt16();
				item.count = stream.ReadInt16();
				return item;
			}

			public void Write(BinaryWriter stream)
			{
				stream.Write((short) this.id);
				stream.Write((short) this.count);
			}

			public const int kNetworkSize = 4;

			public int id;
			public int count;

			public bool Equals(AIDirector.SerializedPlayerInventory.ItemId other)
			{
				return this.id == other.id && this.count == other.count;
			}
		}

		public List<AIDirector.SerializedPlayerInventory.ItemId> bag;
		public List<AIDirector.SerializedPlayerInventory.ItemId> belt;

		public static AIDirector.SerializedPlayerInventory FromEntity(EntityAlive entity)
		{
			AIDirector.SerializedPlayerInventory state;
			state.bag = AIDirector.SerializedPlayerInventory.ItemsFromBag(entity.bag);
			state.belt = AIDirector.SerializedPlayerInventory.ItemsFromInventory(entity.inventory);
			return state;
		}

		/// <summary>
		/// Two snapshots are equal when each list is null in both or holds the same id/count pairs
		/// in any order.
		/// </summary>
		public bool Equals(AIDirector.SerializedPlayerInventory other)
		{
			// Both null OR both not null
			if (((this.bag == null) != (other.bag == null))
				|| ((this.belt == null) != (other.belt == null)))
				return false;

			return OrderIndependantEquals(this.bag, other.bag)
				&& OrderIndependantEquals(this.belt, other.belt);
		}

		public static List<AIDirector.SerializedPlayerInventory.ItemId> ItemsFromBag(Bag bag)
		{
			List<AIDirector.SerializedPlayerInventory.ItemId> stacks = null;

			foreach (var field in bag.GetSlots())
			{
				if (field.IsEmpty())
					continue;

				if (stacks == null)
				{
					stacks = new List<AIDirector.SerializedPlayerInventory.ItemId>();
				}

				AppendId(stacks, AIDirector.SerializedPlayerInventory.ItemId.FromStack(field));
			}

			return stacks;
		}

		public static List<AIDirector.SerializedPlayerInventory.ItemId> ItemsFromInventory(Inventory inv)
		{
			List<AIDirector.SerializedPlayerInventory.ItemId> stacks = null;

			for (int index = 0; index < inv.GetItemCount(); index++)
			{
				InventoryField field = inv.GetItem(index);
				if (field.IsEmpty())
					continue;

				if (stacks == null)
				{
					stacks = new List<AIDirector.SerializedPlayerInventory.ItemId>();
				}

				AppendId(stacks, AIDirector.SerializedPlayerInventory.ItemId.FromStack(field));
			}

			return stacks;
		}

		/// <summary>
		/// Merges a stack into an existing entry with the same id. For example, stacks of 5 and 3
		/// of one type become a single entry with a count of 8. ItemId is a struct, so the entry is
		/// copied, changed and written back.
		/// </summary>
		static void AppendId(List<AIDirector.SerializedPlayerInventory.ItemId> list, AIDirector.SerializedPlayerInventory.ItemId id)
		{
			for (int index = 0; index < list.Count; index++)
			{
				AIDirector.SerializedPlayerInventory.ItemId item = list[index];
				if (item.id == id.id)
				{
					item.count += id.count;
					list[index] = item;
					return;
				}
			}

			list.Add(id);
		}

		/// <summary>
		/// Because AppendId keeps ids unique within a list, equal counts plus every entry of a
		/// being found in b means the two lists hold the same pairs.
		/// </summary>
		static bool OrderIndependantEquals(List<AIDirector.SerializedPlayerInventory.ItemId> a, List<AIDirector.SerializedPlayerInventory.ItemId> b)
		{
			if (a == null && b == null)
				return true;

			if (a == null || b == null)
				return false;

			if (a.Count != b.Count)
				return false;

			foreach (var item in a)
			{
				if (!b.Contains(item))
					return false;
			}

			return true;
		}
	}

	/// <summary>
	/// Pooled per-player director data: stealth tracking, horde meter, smell timer and underground
	/// check. It is bound to a player by Construct and unbound by Reset.
	/// </summary>
	private class PlayerDirectorState : IMemoryPoolableObject
	{
		public PlayerDirectorState()
		{
		}

		/// <summary>
		/// Returns itself, so the caller can bind the state and insert it in one expression. The
		/// first smell comes one time unit after binding.
		/// </summary>
		public AIDirector.PlayerDirectorState Construct(EntityPlayer player)
		{
			this.player = player;
			this.nextPlayerEmittedSmell = AIDirector.PlayerDirectorState.kSmellEmitTime;
			this.stealthState = AIDirector.StealthState.None;
			this.lastStealthState = AIDirector.StealthState.None;
			this.HordeWarned = AIDirector.HordeEvent.None;
			this.dead = false;
			return this;
		}

		public void Reset()
		{
			this.player = null;
		}

		public void Cleanup()
		{
		}

		public const double kSmellEmitTime = 1.0;
		public const float kCheckUndergroundTime = 5f;
		public const int kNumBlocksUnderground = 10;

		/// <summary>
		/// Counts down by dt. When the timer expires it builds a marker, which is null if nothing
		/// smells, and adds one unit to the timer, so an overshoot carries over. From -0.2 the
		/// timer becomes 0.8.
		/// </summary>
		public AIDirector.StimulusMarker EmitSmell(double dt)
		{
			AIDirector.StimulusMarker marker = null;
			this.nextPlayerEmittedSmell -= dt;
			if (this.nextPlayerEmittedSmell <= 0)
			{
				marker = this.CreatePlayerSmellMarker();
				this.nextPlayerEmittedSmell += 1.0;
			}

			return marker;
		}

		/// <summary>
		/// Sends the state to the connected clients only on a change, and mirrors it onto the
		/// player object when that player is a local, non-remote player.
		/// </summary>
		public void SendStealthChangePacket(World world)
		{
			if ((this.stealthState != this.lastStealthState)
				|| (this.stealthReason != this.lastStealthReason))
			{
				this.lastStealthState = this.stealthState;
				this.lastStealthReason = this.stealthReason;

				SingletonMonoBehaviour<ConnectionManager>.Instance.SendToConnectedClients(this.Player.entityId, 1,
					new NetPackage_PlayerStealthState(this.stealthState, this.stealthReason));

				if (!this.Player.isEntityRemote)
				{
					var localPlayer = this.Player as EntityPlayerLocal;
					if (localPlayer)
					{
						localPlayer.StealthState = this.stealthState;
						localPlayer.StealthReason = this.stealthReason;
					}
				}
			}
		}

		public EntityPlayer Player
		{
			get { return this.player; }
		}

		public AIDirector.StealthState StealthState
		{
			get { return this.stealthState; }
			set { this.stealthState = value; }
		}

		public AIDirector.StealthReason StealthReason
		{
			get { return this.stealthReason; }
			set { this.stealthReason = value; }
		}

		public AIDirector.SerializedPlayerInventory Inventory
		{
			get { return this.inventory; }
			set { this.inventory = value; }
		}

		public bool Dead
		{
			get { return this.dead; }
			set
			{
				// On the dead-to-alive transition, smell emission is held for 2 units.
				if (this.dead && !value)
				{
					// player just revived, delay the next smell emission
					this.nextPlayerEmittedSmell = 2.0;
				}

				this.dead = value;
			}
		}

		public bool Underground
		{
			get { return this.underground; }
		}

		public float HordeTimeout
		{
			get { return this.hordeTimeout; }
			set { this.hordeTimeout = value; }
		}

		public float HordeMeter
		{
			get { return this.hordeMeter; }
			set { this.hordeMeter = value; }
		}

		public float HordeMeterDecayDelay
		{
			get { return this.hordeMeterDecayDelay; }
			set { this.hordeMeterDecayDelay = value; }
		}

		public AIDirector.HordeEvent HordeWarned
		{
			get { return this.hordeWarned; }
			set { this.hordeWarned = value; }
		}

		/// <summary>
		/// Every 5 units, checks for 10 solid blocks above the player. The first scan climbs from
		/// the player's block to the first non-air block or y 255. The second scan counts that
		/// block and the consecutive non-air blocks above it. An air gap, or reaching y 255 before
		/// the count hits 10, leaves the player not underground.
		/// </summary>
		public void CheckUnderground(float dt)
		{
			if (this.Dead)
			{
				this.nextUndergroundCheck = kCheckUndergroundTime;
				this.underground = false;
				return;
			}

			this.nextUndergroundCheck -= dt;
			if (this.nextUndergroundCheck > 0)
				return;

			this.underground = false;
			this.nextUndergroundCheck = kCheckUndergroundTime;

			Vector3i pos = World.worldToBlockPos(this.Player.position);
			bool hitSky = false;
			while (!hitSky)
			{
				++pos.y;
				if (!this.Player.world.GetBlock(pos).Equals(BlockValue.Air))
				{
					hitSky = true;
					break;
				}

				if (pos.y >= 255)
					break;
			}

			if (hitSky)
			{
				int blocksUnderground = 0;
				BlockValue block;
				do
				{
					++blocksUnderground;
					++pos.y;
					if (blocksUnderground >= 10 || pos.y >= 255)
						break;

					block = this.Player.world.GetBlock(pos);
				} while (!block.Equals(BlockValue.Air));

				// All 10 blocks above you are true? then the player is underground
				this.underground = blocksUnderground >= 10;
			}
		}

		/// <summary>
		/// Once the decay delay has run out, the meter drops by 4 per unit of dt and stops at 0.
		/// The warning level is then compared against the raw meter: at 0.2 or below it clears, and
		/// below 0.5 it falls back to Warn1. The timeout counts down on its own and stops at 0.
		/// </summary>
		public void DecayHordeMeter(float dt)
		{
			this.hordeTimeout -= dt;
			if (this.hordeTimeout < 0)
			{
				this.hordeTimeout = 0f;
			}

			if (this.hordeMeterDecayDelay <= 0f)
			{
				this.hordeMeter -= 4f * dt;
				if (this.hordeMeter < 0f)
				{
					this.hordeMeter = 0f;
				}

				if (this.hordeMeter <= AIDirector.kHordeMeterWarnResetThreshold)
				{
					this.hordeWarned = AIDirector.HordeEvent.None;
				}
				else if (this.hordeMeter < AIDirector.kHordeMeterWarn1Threshold)
				{
					this.hordeWarned = AIDirector.HordeEvent.Warn1;
				}
			}
			else
			{
				this.hordeMeterDecayDelay -= dt;
			}
		}

		/// <summary>
		/// Builds one smell marker from the inventory snapshot. It takes the largest range and the
		/// averages of strength, duration and speed over the item types that smell. Belt items use
		/// their belt range and strength. Two types with strengths 0.4 and 0.8 give 0.6. Stack size
		/// does not count.
		/// </summary>
		AIDirector.StimulusMarker CreatePlayerSmellMarker()
		{
			double markerCount = 0;
			double markerRange = 0;
			double markerStrength = 0;
			double markerDuration = 0;
			double markerSpeed = 0;
				
			if (this.inventory.bag != null)
			{
				foreach (AIDirector.SerializedPlayerInventory.ItemId item in this.inventory.bag)
				{
					ItemBase itemBase = ItemBase.list[item.id];
					if (itemBase != null && itemBase.Smell != null)
					{
						markerCount++;
						markerRange = Math.Max(itemBase.Smell.range, markerRange);
						markerStrength += itemBase.Smell.strength;
						markerDuration += itemBase.Smell.duration;
						markerSpeed += itemBase.Smell.speed;
					}
				}
			}

			if (this.inventory.belt != null)
			{
				foreach (AIDirector.SerializedPlayerInventory.ItemId item in this.inventory.belt)
				{
					ItemBase itemBase = ItemBase.list[item.id];
					if (itemBase != null && itemBase.Smell != null)
					{
						markerCount++;
						markerRange = Math.Max(itemBase.Smell.beltRange, markerRange);
						markerStrength += itemBase.Smell.beltStrength;
						markerDuration += itemBase.Smell.duration;
						markerSpeed += itemBase.Smell.speed;
					}
				}
			}

			if (markerCount > 0)
			{
				// Average it out
				markerDuration /= markerCount;
				markerStrength /= markerCount;
				markerSpeed /= markerCount;

				var marker = AIDirector.StimulusMarker.Allocate(this, this.player.GetPosition(), this.player.GetPosition(), markerRange, markerStrength, markerSpeed, AIDirector.kSmellPriority, markerDuration, false, false);
				return marker;
			}

			return null;
		}

		AIDirector.SerializedPlayerInventory inventory;

		double nextPlayerEmittedSmell;
		bool dead;
		bool underground;
		AIDirector.HordeEvent hordeWarned;
		float hordeTimeout;
		float hordeMeter;
		float hordeMeterDecayDelay;
		float nextUndergroundCheck;
		EntityPlayer player;

		// Stealth management
		AIDirector.StealthState stealthState;
		AIDirector.StealthReason stealthReason;
		AIDirector.StealthState lastStealthState;
		AIDirector.StealthReason lastStealthReason;
	}

	/// <summary>
	/// Pooled, reference-counted stimulus. Over its ttl its reach grows at speed up to the max
	/// radius while its strength fades to zero. It stays in the marker list until timeToLive runs
	/// out.
	/// </summary>
	private sealed class StimulusMarker : AIDirector.IMarker, IMemoryPoolableObject
	{
		public const int kMax = 256;

		/// <summary>
		/// One static pool shared by every director, limited to kMax markers.
		/// </summary>
		private static MemoryPooledObject<AIDirector.StimulusMarker> _smellPool = new MemoryPooledObject<AIDirector.StimulusMarker>(kMax);

		public void Reference()
		{
			this.references++;
		}

		/// <summary>
		/// Returns the marker to the pool when the last reference is dropped, and reports whether
		/// that happened.
		/// </summary>
		public bool Release()
		{
			this.references--;
			if (this.references == 0)
			{
				this.Reset();
				_smellPool.Free(this);
				return true;
			}

			return false;
		}

		public void Reset()
		{
			this.playerState = null;
		}

		public void Cleanup()
		{
		}

		/// <summary>
		/// After t units: radius = min(maxRadius, speed × t), or maxRadius when speed is 0; logical
		/// intensity = strength × (1 - t / ttl). With ttl 4, strength 1, speed 5 and max 15, at t =
		/// 2 the radius is 10 and the intensity 0.5. The growth stops at ttl.
		/// </summary>
		public void Tick(double dt)
		{
			this.timeToLive -= dt;
			if (this.timeToLive < 0)
			{
				this.timeToLive = 0;
			}

			this.validTime -= dt;
			if (this.validTime < 0)
			{
				this.validTime = 0;
			}

			this.markerIntensity += dt;
			if (this.markerIntensity > this.target)
			{
				this.markerIntensity = this.target;
			}

			this.markerRadius = (this.speed > 0) ? Math.Min(this.maxRadius, this.speed * this.markerIntensity) : this.maxRadius;
			this.markerLogicalIntensity = this.logicalIntensity * (1.0 - this.markerIntensity / this.target);
		}

		public EntityPlayer Player
		{
			get
			{
				if (this.playerState != null)
				{
					return this.playerState.Player;
				}

				return null;
			}
		}

		/// <summary>
		/// Zero outside the current radius; inside it, strength falls with the inverse square of
		/// distance, so 2 units away gives a quarter. Before the first Tick the radius is 0, so
		/// only the exact marker position scores.
		/// </summary>
		public double IntensityForPosition(Vector3 position)
		{
			Vector3 delta = this.position - position;
			double magnitude = delta.magnitude;
			if (magnitude > this.markerRadius)
			{
				return 0.0;
			}

			double intensity = 1.0;
			if (magnitude > 0)
			{
				intensity /= (magnitude * magnitude);
			}

			return this.markerLogicalIntensity * intensity;
		}

		public Vector3 Position
		{
			get { return this.position; }
		}

		public Vector3 TargetPosition
		{
			get { return this.targetPosition; }
		}

		/// <summary>
		/// True while the ttl has not elapsed and the owning player, if there is one, is alive.
		/// </summary>
		public bool Valid
		{
			get { return this.validTime > 0 && (this.Player == null || !this.Player.IsDead()); }
		}

		public float MaxRadius
		{
			get { return (float) this.maxRadius; }
		}

		public float Radius
		{
			get { return (float) this.markerRadius; }
		}

		public float TimeToLive
		{
			get { return (float) this.timeToLive; }
		}

		public float ValidTime
		{
			get { return (float) this.validTime; }
		}

		public float Speed
		{
			get { return (float) this.speed; }
		}

		public int Priority
		{
			get { return this.priority; }
		}

		public bool InterruptsNonPlayerAttack
		{
			get { return this.interruptsNonPlayerAttack; }
		}

		public bool IsDistraction
		{
			get { return this.isDistraction; }
		}

		/// <summary>
		/// Takes a marker from the shared pool and sets it up, or returns null when the pool yields
		/// none.
		/// </summary>
		public static AIDirector.StimulusMarker Allocate(AIDirector.PlayerDirectorState ps, Vector3 position, Vector3 targetPosition,
			double radius, double strength, double speed, int priority, double ttl, bool interruptsNonPlayerAttack, bool isDistraction)
		{
			var marker = _smellPool.Alloc(false);
			if (marker != null)
			{
				marker.Setup(ps, position, targetPosition, radius, strength, speed, priority, ttl, interruptsNonPlayerAttack, isDistraction);
			}

			return marker;
		}

		AIDirector.StimulusMarker Setup(AIDirector.PlayerDirectorState playerState, Vector3 position, Vector3 targetPosition,
			double radius, double strength, double speed, int priority, double ttl, bool interruptsNonPlayerAttack, bool isDistraction)
		{
			// The single starting reference belongs to whoever adds the marker to the director's
			// list; TickMarkers releases it there.
			this.references = 1;
			this.playerState = playerState;
			this.position = position;
			this.targetPosition = targetPosition;
			this.maxRadius = radius;
			this.logicalIntensity = strength;
			this.speed = speed;
			this.priority = priority;
			this.validTime = ttl;
			this.target = ttl;
			this.markerIntensity = 0;
			this.markerRadius = 0;
			this.markerLogicalIntensity = strength;
			this.interruptsNonPlayerAttack = interruptsNonPlayerAttack;
			this.isDistraction = isDistraction;
			// Distractions linger for at least 20 units. Other markers stay for the
			// EnemySenseMemory setting, regardless of ttl.
			if (isDistraction)
			{
				this.timeToLive = UnityEngine.Mathf.Max((float) ttl, 20f);
			}
			else
			{
				this.timeToLive = GameStats.GetInt(EnumGameStats.EnemySenseMemory);
			}

			return this;
		}

		private int references;
		private AIDirector.PlayerDirectorState playerState; // This is the player who emitted the marker.

		private double markerIntensity;
		private double markerRadius;
		private double markerLogicalIntensity;

		private double maxRadius;
		private double logicalIntensity;
		private double timeToLive;
		private double validTime;
		private double target;
		private double speed;
		private int priority;
		private UnityEngine.Vector3 position;
		private UnityEngine.Vector3 targetPosition;
		private bool interruptsNonPlayerAttack;
		private bool isDistraction;
	}

	/// <summary>
	/// Bit flags, so a player can be smelled, heard and seen at once; they are combined with |=.
	/// </summary>
	[Flags]
	public enum StealthReason
	{
		None = 0,
		Smelled = (1 << 0),
		Heard = (1 << 1),
		Seen = (1 << 2),
	}

	/// <summary>
	/// The order matters: the code compares states with &lt; and &lt;=, so a later value means a
	/// more aware state.
	/// </summary>
	public enum StealthState
	{
		None,
		Hidden,
		Alert,
		Attack,
	}

	/// <summary>
	/// Pooled link from a tracked zombie to the marker it is following, holding one reference on
	/// that marker.
	/// </summary>
	private class ZombieTracker : IMemoryPoolableObject
	{
		public ZombieTracker()
		{
		}

		public AIDirector.ZombieTracker Construct(Zombie zombie)
		{
			this.zombie = zombie;
			return this;
		}

		/// <summary>
		/// Releases the held marker so that the tracker returns to the pool without keeping it
		/// alive.
		/// </summary>
		public void Reset()
		{
			this.zombie = null;

			if (this.marker != null)
			{
				this.markerIntensity = 0;
				this.marker.Release();
				this.marker = null;
			}
		}

		public void Cleanup()
		{
		}

		public AIDirector.IMarker Marker
		{
			get { return this.marker; }
		}

		public double MarkerIntensity
		{
			get { return this.markerIntensity; }
		}

		/// <summary>
		/// Releases the old marker before taking a reference on the new one; passing null just
		/// drops the current one.
		/// </summary>
		public void SetMarker(AIDirector.IMarker marker, double intensity)
		{
			if (this.marker != null)
			{
				this.marker.Release();
				this.markerIntensity = 0;
			}

			this.marker = marker;

			if (this.marker != null)
			{
				this.marker.Reference();
				this.markerIntensity = intensity;
			}
		}

		public Zombie Zombie
		{
			get { return this.zombie; }
		}

		Zombie zombie;

		AIDirector.IMarker marker;
		double markerIntensity;
	}

	/// <summary>
	/// The order matters: AddHordeMeter keeps the largest event, so Spawn outranks Warn2, which
	/// outranks Warn1.
	/// </summary>
	public enum HordeEvent
	{
		None,
		Warn1,
		Warn2,
		Spawn,
	}

	/// <summary>
	/// A stimulus zombies can follow. Reference and Release manage sharing between the marker list
	/// and zombie trackers, and Tick ages it once per director tick.
	/// </summary>
	public interface IMarker
	{
		void Reference();

		bool Release();

		void Tick(double dt);

		double IntensityForPosition(Vector3 position);

		// Properties
		EntityPlayer Player { get; }

		Vector3 Position { get; }

		Vector3 TargetPosition { get; }

		bool Valid { get; }

		float MaxRadius { get; }

		float Radius { get; }

		float TimeToLive { get; }

		float ValidTime { get; }

		float Speed { get; }

		int Priority { get; }

		bool InterruptsNonPlayerAttack { get; }

		bool IsDistraction { get; }
	}
}
