using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An entity that lives: its health is a stat, buffs tick on its stats each frame, it can die.
/// </summary>
public class EntityAlive : Entity2
{
	public EntityAlive()
	{
		this.Stats = new EntityStats(this);
		this.equipment = new Equipment(this);
		this.inventory.holdingItemData.attackActionData = new ItemActionData(this);
		this.inventory.holdingItemData.useActionData = new ItemActionData(this);
	}

	private void Update()
	{
		this.Stats.Tick(Time.deltaTime, this.world.gameTime);
		this.hasBeenAttackedTime -= Time.deltaTime;
	}

	/// <summary>
	/// A hit on a body part of its model deals the damage times the attacker's weapon's bonus for that
	/// part; the attacker becomes whom it takes revenge on, its avatar shows the hit, and a fatal hit
	/// kills it.
	/// </summary>
	public override int DamageEntity(DamageSource _damageSource, int _strength)
	{
		EnumBodyPartHit bodyPart = this.getBodyPartHit(_damageSource);
		EntityAlive attacker = this.world.GetEntity(_damageSource.GetEntityId()) as EntityAlive;
		if (attacker != null && attacker != this)
		{
			this.revengeTargetId = attacker.entityId;
			this.revengeTimer = 200;
			ItemActionAttack weapon = (attacker.inventory != null) ? attacker.inventory.holdingItem.AttackAction as ItemActionAttack : null;
			if (weapon != null)
			{
				_strength = (int)(_strength * weapon.damageMultiplier.Get(bodyPart.ToString().ToLower()));
			}
		}
		bool wasAlive = !this.IsDead();
		int dealt = base.DamageEntity(_damageSource, _strength);
		this.hasBeenAttackedTime = 1f;
		if (this.emodel != null && this.emodel.avatarController != null)
		{
			this.emodel.avatarController.StartAnimationHit(bodyPart, 0, dealt, this.MovementState, Random.value);
		}
		if (wasAlive && this.Health <= 0)
		{
			DamageResponse response = DamageResponse.New(_damageSource, true);
			response.HitBodyPart = bodyPart;
			this.Kill(response);
		}
		return dealt;
	}

	// The part of its body the hit names: the tag of the model's hit transform.
	private EnumBodyPartHit getBodyPartHit(DamageSource _damageSource)
	{
		Transform hit = (this.emodel != null && !string.IsNullOrEmpty(_damageSource.GetDescription())) ? this.emodel.GetHitTransform(_damageSource) : null;
		switch ((hit != null) ? hit.tag : null)
		{
		case "E_BP_Head":
			return EnumBodyPartHit.Head;
		case "E_BP_Body":
			return EnumBodyPartHit.Torso;
		case "E_BP_LArm":
			return EnumBodyPartHit.LeftArm;
		case "E_BP_RArm":
			return EnumBodyPartHit.RightArm;
		case "E_BP_LLeg":
			return EnumBodyPartHit.LeftLeg;
		case "E_BP_RLeg":
			return EnumBodyPartHit.RightLeg;
		default:
			return EnumBodyPartHit.None;
		}
	}

	/// <summary>
	/// Its health goes to 0 and its model dies: the avatar plays the death, a ragdoll falls. A kill by a
	/// player counts on the server for that player (a zombie or a player killed), a player's death for
	/// the player, and the local player leaves what the game's DropOnDeath names.
	/// </summary>
	public void Kill(DamageResponse _dmResponse)
	{
		this.Health = 0;
		if (this.emodel != null)
		{
			this.emodel.OnDeath(_dmResponse, this.world.ChunkClusters[0]);
		}
		EntityPlayer killer = (_dmResponse.Source != null) ? this.world.GetEntity(_dmResponse.Source.GetEntityId()) as EntityPlayer : null;
		if (killer != null && killer != this)
		{
			this.world.GetGameManager().GetRPCNetworkView().RPC("RPC_AddScoreServer", RPCMode.Server, killer.entityId, EntityClass.list[this.entityClass].bIsEnemyEntity ? 1 : 0, (this is EntityPlayer) ? 1 : 0, 0);
		}
		if (this is EntityPlayer)
		{
			this.AddScore(1, 0, 0, 0);
		}
		if (this is EntityPlayerLocal)
		{
			((EntityPlayerLocal)this).DropOnDeath();
		}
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
		this.Score += _zombieKills + _playerKills;
	}

	public int GetMaxHealth()
	{
		return (int)this.Stats.Health.Max;
	}

	public int Stamina
	{
		get
		{
			return (int)this.Stats.Stamina.Value;
		}
	}

	public int GetMaxStamina()
	{
		return (int)this.Stats.Stamina.Max;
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

	/// <summary>
	/// Where it joins the world: an entity whose class names AI tasks gets them, a navigator, and the
	/// class's hand item to fight with.
	/// </summary>
	public override void OnAddedToWorld()
	{
		base.OnAddedToWorld();
		this.Spawned = true;
		// The name over its head for the local player to see (not over the local player's own).
		if (this.emodel != null && !(this is EntityPlayerLocal))
		{
			this.gameObject.AddComponent<GUIHUDEntityName>();
		}
		this.rand = new System.Random(this.entityId * 7919 + (int)this.world.gameTime);
		this.threadSafeRandomNumber = (float)this.rand.NextDouble();
		EntityClass ec;
		if (!EntityClass.list.TryGetValue(this.entityClass, out ec) || ec.Properties == null || !ec.Properties.Values.ContainsKey(EntityClass.PropAITask + "1"))
		{
			return;
		}
		this.inventory = new Inventory(1);
		if (ec.Properties.Values.ContainsKey(EntityClass.PropHandItem))
		{
			this.inventory.SetItem(0, ItemBase.GetItem(ec.Properties.Values[EntityClass.PropHandItem]), 1);
		}
		this.inventory.holdingItemData.attackActionData = new ItemActionData(this);
		this.inventory.holdingItemData.useActionData = new ItemActionData(this);
		this.navigator = new Legacy.PathNavigate(this, this.world, 40f);
		this.aiManager = this.createTasks(ec.Properties, EntityClass.PropAITask);
		this.targetManager = this.createTasks(ec.Properties, EntityClass.PropAITarget);
	}

	// The tasks named by _prefix1, _prefix2 ..., each with its param1, in that priority.
	private TaskManager createTasks(DynamicProperties _properties, string _prefix)
	{
		TaskManager manager = new TaskManager();
		TypeLookupTable tasks = new TypeLookupTable();
		for (int i = 1; _properties.Values.ContainsKey(_prefix + i); i++)
		{
			string name = _prefix + i;
			EntityAiTask task = tasks.CreateInstanceByName(_properties.Values[name]) as EntityAiTask;
			if (task == null)
			{
				Log.Error("Entity class " + EntityClass.list[this.entityClass].entityClassName + ": no AI task '" + _properties.Values[name] + "'");
				continue;
			}
			task.SetOwner(this);
			if (_properties.Params1.ContainsKey(name))
			{
				task.OnParameterReceived(_properties.Params1[name]);
			}
			task.Priority = i;
			manager.AddTask(i, task);
		}
		return manager;
	}

	/// <summary>
	/// One game tick of an entity with AI: its counters run down, the path it asked for is found, its
	/// tasks and its navigator decide where it goes, and it moves there (falling where nothing holds it).
	/// </summary>
	public override void OnUpdateLive()
	{
		if (this.aiManager == null || this.isEntityRemote)
		{
			return;
		}
		for (int i = this.lastTickPos.Length - 1; i > 0; i--)
		{
			this.lastTickPos[i] = this.lastTickPos[i - 1];
			this.vPrevPos[i] = this.vPrevPos[i - 1];
		}
		this.lastTickPos[0] = this.position;
		this.vPrevPos[0] = this.position;
		if (this.InvestigateTicks > 0)
		{
			this.InvestigateTicks--;
		}
		if (this.alertTicks > 0)
		{
			this.alertTicks--;
		}
		if (this.attackTargetTime > 0 && --this.attackTargetTime == 0)
		{
			this.net_attackTargetId = Entity2.InvalidEntityId;
		}
		if (this.revengeTimer > 0 && --this.revengeTimer == 0)
		{
			this.revengeTargetId = Entity2.InvalidEntityId;
		}
		this.canPathThroughDoorsDecisionTime++;
		EntityPlayer player = this.world.GetClosestPlayer(this, 64f);
		this.ticksNoPlayerAdjacent = (player != null) ? 0 : this.ticksNoPlayerAdjacent + 1;
		this.speedForward = 0f;
		this.speedStrafe = 0f;
		BlockValue at = this.world.GetBlock(World.worldToBlockPos(this.position + new Vector3(0f, 0.4f, 0f)));
		this.inLava = at.type > 0 && Block.BlocksById[at.type].Material == BlockMaterial.LavaMaterial;
		this.inWater = at.type > 0 && Block.BlocksById[at.type].Material.IsLiquid && !this.inLava;
		if (!this.IsDead())
		{
			Legacy.PathFinderThread.Instance.CalculatePath(this);
			this.targetManager.UpdateTasks();
			this.aiManager.UpdateTasks();
			this.navigator.onUpdateNavigation();
			this.updateMoveHelper();
			if (!this.inWater)
			{
				this.motion.y = (this.motion.y - 0.08f) * 0.98f;
			}
		}
		this.Move(this.speedStrafe, this.speedForward);
		this.m_vCurrentPos = this.position;
	}

	/// <summary>
	/// Turns toward the place the navigator gave this tick and walks there at its speed; a place above
	/// or a wall in the way makes it jump.
	/// </summary>
	private void updateMoveHelper()
	{
		if (!this.hasMoveTo)
		{
			return;
		}
		this.hasMoveTo = false;
		Vector3 d = this.moveToPos - this.position;
		if (d.x * d.x + d.z * d.z < 0.0025f)
		{
			return;
		}
		this.SeekYaw(this.YawForTarget(this.moveToPos), 30f, false);
		this.speedForward = this.moveSpeed;
		this.MovementRunning = this.moveSpeed > 1f;
		if (this.onGround && (d.y > 0.5f || this.isCollidedHorizontally))
		{
			this.Jump();
		}
	}

	public EntityAlive Move()
	{
		return this;
	}

	public void MoveToLocation(PathPoint _point, float _speed)
	{
		this.moveToPos = _point.GetWorldPosition(this);
		this.moveSpeed = _speed;
		this.hasMoveTo = true;
	}

	// Jumps.
	public void Jump()
	{
		this.motion.y = 0.6f;
		this.onGround = false;
		if (this.emodel != null && this.emodel.avatarController != null)
		{
			this.emodel.avatarController.StartAnimationJumping();
		}
	}

	/// <summary>
	/// Moves with the strafe and forward given, its speed taken up on the ground, in water and lava
	/// slowed, and friction of the air or the ground; the dead only fall.
	/// </summary>
	public virtual void Move(float _mStrafe, float _mForward)
	{
		if (this.IsDead())
		{
			this.motion.y -= 0.08f;
		}
		else
		{
			this.MoveFree(_mStrafe, _mForward, this.onGround ? 0.1f : 0.02f);
		}
		this.moveEntity(this.motion);
		float friction = this.onGround ? 0.546f : 0.91f;
		this.motion.x *= friction;
		this.motion.z *= friction;
	}

	/// <summary>
	/// Adds to the motion _strength toward the strafe and forward given, turned by the entity's yaw.
	/// </summary>
	public void MoveFree(float _mStrafe, float _mForward, float _strength)
	{
		float len = _mStrafe * _mStrafe + _mForward * _mForward;
		if (len < 0.0001f)
		{
			return;
		}
		len = _strength / Mathf.Max(Mathf.Sqrt(len), 1f);
		float yaw = this.rotation.y * Mathf.Deg2Rad;
		float sin = Mathf.Sin(yaw);
		float cos = Mathf.Cos(yaw);
		this.motion.x += (_mStrafe * cos + _mForward * sin) * len;
		this.motion.z += (_mForward * cos - _mStrafe * sin) * len;
	}

	/// <summary>
	/// Moves the entity's box by _move as far as the blocks let it, up or down first, then along x and
	/// z; it is on the ground when a block stopped its fall, and motion toward a block ends.
	/// </summary>
	public void moveEntity(Vector3 _move)
	{
		Vector3i from = World.worldToBlockPos(this.position + new Vector3(0f, 0.01f, 0f));
		bool wasOnGround = this.onGround;
		Bounds box = this.boundingBox;
		Bounds swept = BoundsUtils.FromMinMax(box.min.x + Mathf.Min(_move.x, 0f), box.min.y + Mathf.Min(_move.y, 0f), box.min.z + Mathf.Min(_move.z, 0f), box.max.x + Mathf.Max(_move.x, 0f), box.max.y + Mathf.Max(_move.y, 0f), box.max.z + Mathf.Max(_move.z, 0f));
		List<Bounds> blocks = new List<Bounds>();
		for (int x = Mathf.FloorToInt(swept.min.x); x <= Mathf.FloorToInt(swept.max.x); x++)
		{
			for (int y = Mathf.FloorToInt(swept.min.y); y <= Mathf.FloorToInt(swept.max.y); y++)
			{
				for (int z = Mathf.FloorToInt(swept.min.z); z <= Mathf.FloorToInt(swept.max.z); z++)
				{
					BlockValue bv = this.world.GetBlock(x, y, z);
					if (bv.type > 0 && Block.BlocksById[bv.type].IsMovementBlocked(bv, BlockFace.None))
					{
						Bounds[] parts = Block.BlocksById[bv.type].Shape.GetBounds(bv);
						if (parts.Length == 0)
						{
							parts = new Bounds[] { BoundsUtils.FromMinMax(0f, 0f, 0f, 1f, 1f, 1f) };
						}
						for (int i = 0; i < parts.Length; i++)
						{
							blocks.Add(BoundsUtils.FromMinMax(x + parts[i].min.x, y + parts[i].min.y, z + parts[i].min.z, x + parts[i].max.x, y + parts[i].max.y, z + parts[i].max.z));
						}
					}
				}
			}
		}
		Vector3 moved = _move;
		for (int axis = 1; axis < 4; axis++)
		{
			int a = axis % 3;
			for (int i = 0; i < blocks.Count; i++)
			{
				moved[a] = EntityAlive.clip(moved[a], box, blocks[i], a);
			}
			Vector3 shift = Vector3.zero;
			shift[a] = moved[a];
			box.center += shift;
		}
		this.isCollidedHorizontally = moved.x != _move.x || moved.z != _move.z;
		this.onGround = _move.y < 0f && moved.y != _move.y;
		for (int a = 0; a < 3; a++)
		{
			if (moved[a] != _move[a])
			{
				this.motion[a] = 0f;
			}
		}
		this.position = new Vector3(box.center.x, box.min.y, box.center.z);
		// Stepping into another block or landing, the block its feet are in (else the one they stand on) is told: one it
		// falls through may hurt it or give way, one that bears it may fall under its weight, throw it up or go off.
		Vector3i feet = World.worldToBlockPos(this.position + new Vector3(0f, 0.01f, 0f));
		if (this.onGround && (!wasOnGround || feet != from))
		{
			feet = (this.world.GetBlock(feet).type != 0) ? feet : feet - Vector3i.up;
			BlockValue bv = this.world.GetBlock(feet);
			if (bv.type > 0 && !Block.BlocksById[bv.type].CanFallThrough(this.world, feet.x, feet.y, feet.z, bv, this))
			{
				Block.BlocksById[bv.type].CheckFalling(this.world, feet.x, feet.y, feet.z, bv, this);
			}
		}
	}

	// How far the box may move along the axis before it touches the block's box.
	private static float clip(float _d, Bounds _box, Bounds _block, int _axis)
	{
		for (int a = 0; a < 3; a++)
		{
			if (a != _axis && (_box.max[a] <= _block.min[a] + 0.0001f || _box.min[a] >= _block.max[a] - 0.0001f))
			{
				return _d;
			}
		}
		if (_d > 0f && _box.max[_axis] <= _block.min[_axis] + 0.0001f)
		{
			return Mathf.Min(_d, _block.min[_axis] - _box.max[_axis]);
		}
		if (_d < 0f && _box.min[_axis] >= _block.max[_axis] - 0.0001f)
		{
			return Mathf.Max(_d, _block.max[_axis] - _box.min[_axis]);
		}
		return _d;
	}

	public override void OnControllerColliderHit(ControllerColliderHit _hit)
	{
		if (Mathf.Abs(_hit.normal.y) < 0.5f)
		{
			this.isCollidedHorizontally = true;
		}
	}

	/// <summary>
	/// Whether it sees the other: within its see distance, inside its view angle round where it faces
	/// and with no block between its eyes and the other's head.
	/// </summary>
	public bool CanSee(EntityAlive _other)
	{
		if (_other == null)
		{
			return false;
		}
		Vector3 eyes = this.getHeadPosition();
		Vector3 dir = _other.getHeadPosition() - eyes;
		if (dir.magnitude > this.GetSeeDistance())
		{
			return false;
		}
		Vector3 forward = Quaternion.Euler(0f, this.rotation.y, 0f) * Vector3.forward;
		if (this.maxViewAngle < 360f && Vector3.Dot(forward, new Vector3(dir.x, 0f, dir.z).normalized) < Mathf.Cos(this.maxViewAngle * 0.5f * Mathf.Deg2Rad))
		{
			return false;
		}
		return this.isLineFree(eyes, _other.getHeadPosition());
	}

	/// <summary>
	/// Whether the block is next to it or in its sight.
	/// </summary>
	public bool CanSeeOrAdjacentTo(int _x, int _y, int _z)
	{
		Vector3i own = this.GetBlockPosition();
		if (Mathf.Abs(own.x - _x) <= 1 && Mathf.Abs(own.y - _y) <= 2 && Mathf.Abs(own.z - _z) <= 1)
		{
			return true;
		}
		Vector3 target = new Vector3(_x + 0.5f, _y + 0.5f, _z + 0.5f);
		return (target - this.position).magnitude <= this.GetSeeDistance() && this.isLineFree(this.getHeadPosition(), target);
	}

	// No movement-blocking block on the line, sampled every quarter block.
	private bool isLineFree(Vector3 _from, Vector3 _to)
	{
		Vector3 dir = _to - _from;
		int steps = (int)(dir.magnitude * 4f);
		for (int i = 1; i < steps; i++)
		{
			Vector3i pos = World.worldToBlockPos(_from + dir * (i / (float)steps));
			BlockValue bv = this.world.GetBlock(pos);
			if (bv.type > 0 && Block.BlocksById[bv.type].IsMovementBlocked(bv, BlockFace.None))
			{
				return false;
			}
		}
		return true;
	}

	// Where it looks: its pitch (rotation.x) and yaw (rotation.y).
	public Vector3 GetLookVector()
	{
		return Quaternion.Euler(this.rotation.x, this.rotation.y, 0f) * Vector3.forward;
	}

	public bool IsInFrontOfMe(Vector3 _pos)
	{
		Vector3 dir = _pos - this.position;
		Vector3 forward = Quaternion.Euler(0f, this.rotation.y, 0f) * Vector3.forward;
		return dir.x * forward.x + dir.z * forward.z > 0f;
	}

	public virtual Vector3 getHeadPosition()
	{
		return this.position + new Vector3(0f, this.height * 0.9f, 0f);
	}

	public float GetSeeDistance()
	{
		return 30f;
	}

	public float GetMaxViewAngle()
	{
		return this.maxViewAngle;
	}

	public void SetMaxViewAngle(float _angle)
	{
		this.maxViewAngle = _angle;
	}

	// The yaw that faces the position.
	public float YawForTarget(Vector3 _pos)
	{
		return Mathf.Atan2(_pos.x - this.position.x, _pos.z - this.position.z) * Mathf.Rad2Deg;
	}

	public float YawForTarget(EntityAlive _target)
	{
		return this.YawForTarget(_target.position);
	}

	/// <summary>
	/// Turns the yaw toward _yaw by at most _maxTurn degrees.
	/// </summary>
	public void SeekYaw(float _yaw, float _maxTurn, bool _bImmediate)
	{
		float delta = Mathf.DeltaAngle(this.rotation.y, _yaw);
		this.rotation.y += _bImmediate ? delta : Mathf.Clamp(delta, -_maxTurn, _maxTurn);
	}

	/// <summary>
	/// Turns toward the other's head, by at most the speeds given in yaw and pitch.
	/// </summary>
	public void LookAtPosition(EntityAlive _target, float _yawSpeed, float _pitchSpeed)
	{
		this.SeekYaw(this.YawForTarget(_target), _yawSpeed, false);
		Vector3 d = _target.getHeadPosition() - this.getHeadPosition();
		float pitch = -Mathf.Atan2(d.y, Mathf.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg;
		this.rotation.x += Mathf.Clamp(Mathf.DeltaAngle(this.rotation.x, pitch), -_pitchSpeed, _pitchSpeed);
	}

	/// <summary>
	/// The place its head turns to (zero for none), as its avatar shows.
	/// </summary>
	public void SetLookPosition(Vector3 _pos)
	{
		if (this.emodel != null && this.emodel.avatarController != null)
		{
			this.emodel.avatarController.SetLookPosition(_pos);
		}
	}

	public float GetDistance(Entity2 _other)
	{
		return (_other.position - this.position).magnitude;
	}

	public double GetDistance(Vector3 _pos)
	{
		return (double)(_pos - this.position).magnitude;
	}

	public float GetDistanceSq(Vector3 _pos)
	{
		return (_pos - this.position).sqrMagnitude;
	}

	public float getOriginalSqrDistance3d(Vector3 _pos)
	{
		return this.GetDistanceSq(_pos);
	}

	public float getOriginalSqrDistance3d(Entity2 _other)
	{
		return this.GetDistanceSq(_other);
	}

	public EntityAlive getAttackTarget()
	{
		return this.GetAttackTarget();
	}

	/// <summary>
	/// Sets the target it attacks for _ticks ticks (0: until changed); null forgets it.
	/// </summary>
	public void SetAttackTarget(EntityAlive _target, int _ticks)
	{
		this.net_attackTargetId = (_target != null) ? _target.entityId : Entity2.InvalidEntityId;
		this.attackTargetTime = _ticks;
		if (_target != null)
		{
			this.LastTargetPos = _target.position;
		}
	}

	public void setAttackTarget(EntityAlive _target, int _ticks)
	{
		this.SetAttackTarget(_target, _ticks);
	}

	// Who last hurt it, for a while.
	public EntityAlive GetRevengeTarget()
	{
		return this.world.GetEntity(this.revengeTargetId) as EntityAlive;
	}

	/// <summary>
	/// The entity a swing now would hit: its attack target (a player's: the living entity its look
	/// meets before any block), when in its weapon's reach and in front.
	/// </summary>
	public EntityAlive GetTargetIfAttackedNow()
	{
		EntityAlive target = (this is EntityPlayer) ? this.getEntityAlongLook() : this.GetAttackTarget();
		ItemActionAttack action = this.inventory.holdingItem.AttackAction as ItemActionAttack;
		if (target == null || action == null || this.GetDistance(target) > action.Range + this.width || !this.IsInFrontOfMe(target.position))
		{
			return null;
		}
		return target;
	}

	// The first other living entity whose box the look meets within its weapon's reach, unless a block (not a liquid) comes first.
	private EntityAlive getEntityAlongLook()
	{
		ItemAction action = this.inventory.holdingItem.AttackAction;
		for (float d = 0.25f; action != null && d <= action.Range; d += 0.25f)
		{
			Vector3 p = this.getHeadPosition() + this.GetLookVector() * d;
			BlockValue bv = this.world.GetBlock(World.worldToBlockPos(p));
			if (bv.type > 0 && !Block.BlocksById[bv.type].Material.IsLiquid)
			{
				return null;
			}
			for (int i = 0; i < this.world.Entities.Count; i++)
			{
				EntityAlive e = this.world.Entities[i] as EntityAlive;
				if (e != null && e != this && !e.IsDead() && e.boundingBox.Contains(p))
				{
					return e;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Swings the held item: pressed (false) it strikes, when the item is ready, and tells so;
	/// released (true) it ends the swing.
	/// </summary>
	public bool Attack(bool _bReleased)
	{
		ItemAction action = this.inventory.holdingItem.AttackAction;
		if (action == null || (!_bReleased && !action.IsReady(this.inventory.holdingItemData.attackActionData)))
		{
			return false;
		}
		action.ExecuteAction(this.inventory.holdingItemData.attackActionData, _bReleased);
		return true;
	}

	public void Use(bool _bReleased)
	{
		ItemAction action = this.inventory.holdingItem.UseAction;
		if (action != null)
		{
			action.ExecuteAction(this.inventory.holdingItemData.useActionData, _bReleased);
		}
	}

	public int GetAttackTimeoutTicks()
	{
		ItemAction action = this.inventory.holdingItem.AttackAction;
		return (action != null) ? (int)(action.Delay * 20f) : 20;
	}

	public bool IsAttackValid()
	{
		return !this.IsDead() && this.inventory != null && this.inventory.holdingItem.AttackAction != null;
	}

	public bool IsAlive()
	{
		return !this.IsDead();
	}

	public System.Random GetRandom()
	{
		return this.rand;
	}

	public System.Random GetSearchDelay()
	{
		return this.rand;
	}

	public bool IsAlert
	{
		get
		{
			return this.alertTicks > 0;
		}
	}

	public void SetAlertTime(int _ticks)
	{
		this.alertTicks = _ticks;
	}

	public bool HasInvestigatePosition
	{
		get
		{
			return this.InvestigateTicks > 0;
		}
	}

	public void SetInvestigatePosition(Vector3 _pos, int _ticks)
	{
		this.InvestigatePosition = _pos;
		this.InvestigateTicks = _ticks;
	}

	public int GetTicksNoPlayerAdjacent()
	{
		return this.ticksNoPlayerAdjacent;
	}

	public Legacy.PathNavigate getNavigator()
	{
		return this.navigator;
	}

	public float GetWanderSpeed()
	{
		return 0.5f;
	}

	public float GetApproachSpeed()
	{
		return 1f;
	}

	public float GetPanicSpeed()
	{
		return 1.2f;
	}

	// No entity here is given a home, so none is kept near one.
	public bool HasHome()
	{
		return this.homePosition != null;
	}

	public HomePosition GetHomePosition()
	{
		return this.homePosition;
	}

	public int GetMaximumHomeDistance()
	{
		return this.maximumHomeDistance;
	}

	public bool IsWithinHomeDistance(int _x, int _y, int _z)
	{
		return this.homePosition == null || this.homePosition.GetDistanceSquared(_x, _y, _z) < this.maximumHomeDistance * this.maximumHomeDistance;
	}

	public bool IsWithinHomeDistance()
	{
		Vector3i pos = this.GetBlockPosition();
		return this.IsWithinHomeDistance(pos.x, pos.y, pos.z);
	}

	public bool IsInWater()
	{
		return this.inWater;
	}

	public bool isInWater()
	{
		return this.inWater;
	}

	public bool IsInLava()
	{
		return this.inLava;
	}

	public bool isInLava()
	{
		return this.inLava;
	}

	// On a climbable block.
	public bool IsOnLadder()
	{
		BlockValue bv = this.world.GetBlock(this.GetBlockPosition());
		return bv.type > 0 && Block.BlocksById[bv.type].IsClimbable;
	}

	// Puts it straight above the place, to climb from there.
	public void SetMoveToLocation(float _x, float _z)
	{
		this.position.x = _x;
		this.position.z = _z;
	}

	// Which walk its avatar plays; all walk alike here.
	public int GetWalkType()
	{
		return 0;
	}

	public EntityAlive GetAttackTarget()
	{
		return this.world.GetEntity(this.net_attackTargetId) as EntityAlive;
	}

	/// <summary>
	/// Drops up to _count stacks of what the entity carries around it.
	/// </summary>
	public void DropItemOnDeath(int _count)
	{
		InventoryField[] slots = this.bag.GetSlots();
		for (int i = 0; i < slots.Length && _count > 0; i++)
		{
			if (!slots[i].IsEmpty())
			{
				this.world.GetGameManager().DropEntityItemServer((int)slots[i].itemValue.rawData, slots[i].count, this.position, Vector3.zero, new Vector3(0.5f, 0f, 0.5f), BlockConstants.DroppedItemLifetime, this.entityId);
				slots[i].Clear();
				_count--;
			}
		}
	}

	/// <summary>
	/// Where the entity's eyes are and which way they look.
	/// </summary>
	public Ray GetLookRay()
	{
		return new Ray(this.position + new Vector3(0f, 1.6f, 0f), this.GetCameraLook(1f));
	}

	public Vector3 GetCameraLook(float _t)
	{
		return Quaternion.Euler(this.rotation.x, this.rotation.y, 0f) * Vector3.forward;
	}

	public override int Health
	{
		get
		{
			return (int)this.Stats.Health.Value;
		}
		set
		{
			this.Stats.Health.Value = value;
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

	public World gameState
	{
		get
		{
			return this.world;
		}
	}

	public World m_World
	{
		get
		{
			return this.world;
		}
	}

	/// <summary>
	/// Its box: width by depth round its position, height up from its feet.
	/// </summary>
	public Bounds boundingBox
	{
		get
		{
			return BoundsUtils.FromMinMax(this.position.x - this.width * 0.5f, this.position.y, this.position.z - this.depth * 0.5f, this.position.x + this.width * 0.5f, this.position.y + this.height, this.position.z + this.depth * 0.5f);
		}
	}

	// The entity's motion per tick (Motion) under the movement code's name.
	public ref Vector3 motion
	{
		get
		{
			return ref this.Motion;
		}
	}

	// Its upward speed.
	public float VerticalSpeed
	{
		get
		{
			return this.motion.y;
		}
	}

	public AIDirector.IMarker CurrentDirectorMarker;

	public Vector3 InvestigatePosition;

	public int InvestigateTicks;

	// Its AI: the tasks that choose its target, and those that move and act.
	public TaskManager targetManager;

	public TaskManager aiManager;

	public Legacy.PathNavigate navigator;

	public float height = 1.8f;

	public float stepHeight = 0.5f;

	public float JumpHeight = 1.2f;

	public bool onGround;

	public bool isCollidedHorizontally;

	public bool Climbing;

	public bool IsBreakingBlocks;

	public bool bCanClimbLadders = true;

	public bool bCanClimbVertical;

	public bool Spawned;

	public bool isFlying;

	public bool MovementRunning;

	public bool ApproachingEnemy;

	// The entity it rides, or null.
	public Entity2 AttachedToEntity;

	// Whether it walks on the ground now.
	public bool bIsWalking
	{
		get
		{
			return this.onGround && this.speedForward != 0f;
		}
	}

	// Whether its place comes to it from elsewhere (a remote entity's).
	public bool enableImmediatePositioning
	{
		get
		{
			return this.isEntityRemote;
		}
	}

	public int canPathThroughDoorsDecisionTime;

	public float threadSafeRandomNumber;

	public Vector3 LastTargetPos;

	public Vector3 m_vCurrentPos;

	public Vector3[] vPrevPos = new Vector3[5];

	public Vector3[] lastTickPos = new Vector3[5];

	// The skin the avatar is to show, and whether each entity gets its own copy of it.
	public Texture2D texture;

	public bool bCopySkinForEachInstance;

	private System.Random rand = new System.Random();

	private int attackTargetTime;

	private int revengeTargetId = Entity2.InvalidEntityId;

	private int revengeTimer;

	private int alertTicks;

	private float maxViewAngle = 180f;

	private Vector3 moveToPos;

	private float moveSpeed;

	private bool hasMoveTo;

	private int ticksNoPlayerAdjacent;

	private bool inWater;

	private bool inLava;

	private HomePosition homePosition;

	private int maximumHomeDistance;

	public EntityStats Stats;

	public string EntityName;

	public Bag bag = new Bag(Bag.DefaultSize);

	// The belt: its eight slots.
	public Inventory inventory = new Inventory(8);

	public Equipment equipment;

	// Above zero for a second after the entity took damage.
	public float hasBeenAttackedTime;

	public int Score;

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
