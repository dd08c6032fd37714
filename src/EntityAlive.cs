using UnityEngine;

/// <summary>
/// An entity that lives: its health is a stat, buffs tick on its stats each frame, it can die.
/// </summary>
public class EntityAlive : Entity2
{
	public EntityAlive()
	{
		this.Stats = new EntityStats(this);
	}

	private void Update()
	{
		this.Stats.Tick(Time.deltaTime, this.world.gameTime);
	}

	public override int DamageEntity(DamageSource _damageSource, int _strength)
	{
		int dealt = base.DamageEntity(_damageSource, _strength);
		if (this.Health <= 0)
		{
			this.Kill(DamageResponse.New(true));
		}
		return dealt;
	}

	public void Kill(DamageResponse _dmResponse)
	{
		this.Health = 0;
	}

	public override bool IsDead()
	{
		return this.Stats.Health.Value <= 0f;
	}

	public void AddScore(int _diedMySelfTimes, int _zombieKills, int _playerKills, int _otherTeamNumber)
	{
		this.Died += _diedMySelfTimes;
		this.KilledZombies += _zombieKills;
		this.KilledPlayers += _playerKills;
	}

	/// <summary>
	/// Plays the sound once at the entity; the AI director, where the world has one, hears it as a noise.
	/// </summary>
	public void PlayOneShot(string _clipName)
	{
		this.world.audioManager.PlayLocalSound(this, _clipName, AudioManager.EnumSoundPlayMode.OneShot);
		if (this.world.aiDirector != null)
		{
			this.world.aiDirector.OnSoundPlayedAtPosition(this.entityId, this.position, _clipName);
		}
	}

	public EntityAlive GetAttackTarget()
	{
		return this.world.GetEntity(this.net_attackTargetId) as EntityAlive;
	}

	public override int Health
	{
		get
		{
			return (int)this.Stats.Health.Value;
		}
		set
		{
			this.Stats.Health.Value = (float)value;
		}
	}

	/// <summary>
	/// The player an entity's drops are credited to; only players own theirs.
	/// </summary>
	public virtual int BelongsPlayerId
	{
		get
		{
			return Entity2.InvalidEntityId;
		}
	}

	public int fd00b8
	{
		get
		{
			return this.BelongsPlayerId;
		}
	}

	public World gameState
	{
		get
		{
			return this.world;
		}
	}

	public EntityStats Stats;

	public string EntityName;

	public Bag bag = new Bag(Bag.DefaultSize);

	public Inventory inventory;

	public bool bIsChunkObserver;

	public int pingToServer;

	public bool god_mode_onoff;

	public bool AimingGun;

	public bool Crouching;

	public int net_attackTargetId = Entity2.InvalidEntityId;

	public int Died;

	public int KilledZombies;

	public int KilledPlayers;
}
