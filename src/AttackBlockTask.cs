/*
 * Per-entity AI tasks built on AiTaskBase: block and door breaking, investigating, swimming,
 * wandering, picking and attacking targets, and fleeing. Each overrides the same hooks: CanExecute
 * looks for a reason to start, Start records state or requests a path, Update acts each tick,
 * Continue re-checks, and Reset clears what the task changed. Several tasks assume Start has run
 * before Update, because Start fills the fields Update reads. Tasks share state only through the
 * owning entity, such as its attack target, its investigate position and its navigator flags.
 * SeekTargetTask leaves an investigate position for InvestigateTask, and BreakDoorTask turns on
 * door breaking, which DoorInteractTask.CanExecute requires. PathPoint is a pooled,
 * reference-counted path node.
 */
using System;
using System.Collections.Generic;
using Legacy;
using UnityEngine;

public class AttackBlockTask : AiTaskBase {
	/// <summary>
	/// Pitch written to the entity's rotation.x when a swing fires: 0 for head-level blocks, -65
	/// for the entity's own feet-level cell, -45 for other feet-level cells.
	/// </summary>
	private float attackAngle;
	/// <summary>
	/// Ticks left before the next swing; Update counts it down and resets it to 25 after each
	/// swing.
	/// </summary>
	private int attackCooldown;
	private BlockValue targetBlockValue;
	/// <summary>
	/// Offset from the entity's block cell to the block that was found, for example (1,1,0) for the
	/// head-level block one step along +x.
	/// </summary>
	private Vector3i attackAddPos;
	/// <summary>
	/// Throttles the costly block search in CanExecute to one try per 31 calls while nothing is
	/// found.
	/// </summary>
	private int attemptCooldown;

	public AttackBlockTask() {
	    this.MutexBits = 8;
		attemptCooldown = 30;
	}

	/// <summary>
	/// A block counts as an obstacle only when its id is nonzero and its minimum step height, for
	/// the faces turned toward the entity, is above 0.5; air (id 0) never counts.
	/// </summary>
	private static bool IsObstacleAt(EntityAlive entity, int x, int y, int z, out BlockValue blockValue) {
		blockValue = entity.world.GetBlock(x, y, z);
		int blockID = blockValue.type;
		BlockFaceFlag facingDir = BlockFaceFlags.FrontSidesFromPosition(new Vector3i(x, y, z), entity.GetPosition());
		return (blockID > 0 && Block.BlocksById[blockID].GetMinStepHeight(blockValue, facingDir) > 0.5f) ? true : false;
	}

	/// <summary>
	/// Runs the same search as CanExecute but throws away the results, so other code can ask
	/// whether a block is in reach without changing any task state.
	/// </summary>
	public static bool CanAttackTarget(EntityAlive theEntity) {
		float angle;
		Vector3i addPos;
		BlockValue blockValue;
		return (AttackBlockTask.FindAttackPosition(theEntity, AttackBlockTask.GetYawToTarget(theEntity), out angle, out addPos, out blockValue));
	}

	/// <summary>
	/// Probes cells in a fixed order and returns the first obstacle, so order sets priority. It
	/// tries head level, then feet level in the entity's own cell, then cells one and two steps
	/// toward the yaw. The out values always describe the last cell probed, even when nothing was
	/// found.
	/// </summary>
	public static bool FindAttackPosition(EntityAlive theEntity, float yawAngle, out float attackAngle, out Vector3i attackAddPos, out BlockValue attackBlockValue) {
		int x = GameUtils.FloorToInt(theEntity.position.x);
		// The 0.5 bias means an entity standing at y 10.6 counts as being in cell 11.
		int y = GameUtils.FloorToInt(theEntity.position.y + 0.5f);
		int z = GameUtils.FloorToInt(theEntity.position.z);
		attackAddPos = new Vector3i(0, 1, 0);
		bool found = AttackBlockTask.IsObstacleAt(theEntity, x, y + 1, z, out attackBlockValue);
		attackAngle = 0f;
		if (!found) {
			attackAddPos = new Vector3i(0, 0, 0);
			found = AttackBlockTask.IsObstacleAt(theEntity, x, y, z, out attackBlockValue);
			attackAngle = -65f;
		}
		if (!found) {
			int dirX = 0;
			int dirZ = 0;
			// Example: yaw 90 gives 90*0.0175-PI, about -1.567, so sinYaw is about 1 and cosYaw
			// about -0.004. That makes dirX 1 and dirZ 0, so the probes step along +x only.
			float sinYaw = -Mathf.Sin(yawAngle * 0.0175f - Mathf.PI);
			float cosYaw = -Mathf.Cos(yawAngle * 0.0175f - Mathf.PI);
			// Sin and cos cannot both be at or below 0.1 in size, so at least one of dirX and dirZ
			// is nonzero. A diagonal yaw sets both, and the probes then step diagonally.
			if (Mathf.Abs(sinYaw) > 0.1f) {
				dirX = (int)Mathf.Sign(sinYaw);
			}
			if (Mathf.Abs(cosYaw) > 0.1f) {
				dirZ = (int)Mathf.Sign(cosYaw);
			}
			attackAddPos = new Vector3i(dirX, 1, dirZ);
			found = AttackBlockTask.IsObstacleAt(theEntity, x + dirX, y + 1, z + dirZ, out attackBlockValue);
			attackAngle = 0f;
			if (!found) {
				attackAddPos = new Vector3i(dirX, 0, dirZ);
				found = AttackBlockTask.IsObstacleAt(theEntity, x + dirX, y, z + dirZ, out attackBlockValue);
				attackAngle = -45f;
			}
			if (!found) {
				attackAddPos = new Vector3i(2 * dirX, 1, 2 * dirZ);
				found = AttackBlockTask.IsObstacleAt(theEntity, x + 2 * dirX, y + 1, z + 2 * dirZ, out attackBlockValue);
				attackAngle = 0f;
			}
			if (!found) {
				attackAddPos = new Vector3i(2 * dirX, 0, 2 * dirZ);
				found = AttackBlockTask.IsObstacleAt(theEntity, x + 2 * dirX, y, z + 2 * dirZ, out attackBlockValue);
				attackAngle = -45f;
			}
			// The last probes move along one axis only. They pick up blocks beside a diagonal line
			// when the diagonal cells are free.
			if (!found) {
				attackAddPos = new Vector3i(dirX, 0, 0);
				found = AttackBlockTask.IsObstacleAt(theEntity, x + dirX, y, z, out attackBlockValue);
				attackAngle = -45f;
			}
			if (!found) {
				attackAddPos = new Vector3i(2 * dirX, 1, 0);
				found = AttackBlockTask.IsObstacleAt(theEntity, x + 2 * dirX, y + 1, z, out attackBlockValue);
				attackAngle = 0f;
			}
			if (!found) {
				attackAddPos = new Vector3i(0, 0, dirZ);
				found = AttackBlockTask.IsObstacleAt(theEntity, x, y, z + dirZ, out attackBlockValue);
				attackAngle = -45f;
			}
			if (!found) {
				attackAddPos = new Vector3i(0, 1, 2 * dirZ);
				found = AttackBlockTask.IsObstacleAt(theEntity, x, y + 1, z + 2 * dirZ, out attackBlockValue);
				attackAngle = 0f;
			}
		}
		return found;
	}

	private static float GetYawToTarget(EntityAlive entity) {
		// Falls back to the target position from AiTaskBase when no attack target entity is set.
		return (entity.GetAttackTarget() != null) ? entity.YawForTarget(entity.GetAttackTarget()) : entity.YawForTarget(AiTaskBase.GetTargetPos(entity));
	}

	/// <summary>
	/// Runs only while the entity is grounded, standing still and stuck: either it has no
	/// unfinished path, or it is pressing against something.
	/// </summary>
	public override bool CanExecute() {
		if (!AiTaskBase.EntityHasTarget(this.OwnerEntity) || !this.OwnerEntity.onGround) {
			return false;
		}
		if (this.OwnerEntity.getNavigator().getPath() != null && !this.OwnerEntity.getNavigator().getPath().isFinished() && !this.OwnerEntity.isCollidedHorizontally) {
			return false;
		}
		if (Mathf.Abs(this.OwnerEntity.speedForward) > 0.01f || Mathf.Abs(this.OwnerEntity.speedStrafe) > 0.01f) {
			return false;
		}
		if (this.attemptCooldown > 0) {
			// Each call with a positive cooldown counts it down, so a failed search is retried
			// after 30 further calls.
			this.attemptCooldown--;
			return false;
		}
		this.attemptCooldown = 30;
		float yaw = AttackBlockTask.GetYawToTarget(this.OwnerEntity);
		// The search writes straight into the fields Update uses, so a successful CanExecute also
		// picks the swing angle.
		bool result=AttackBlockTask.FindAttackPosition(this.OwnerEntity, yaw, out this.attackAngle, out this.attackAddPos, out this.targetBlockValue);
		if(result){
			// Clearing the cooldown lets Continue, which calls CanExecute again, search at once on
			// the next tick, so the task stops as soon as the block is gone.
			this.attemptCooldown=0;
			this.OwnerEntity.SeekYaw(yaw, 0.2f, false);
		}
		return result;
	}
	public override bool Continue() {
		// Between swings the task keeps running without searching. At a swing boundary it survives
		// only if a block is still found.
		return this.OwnerEntity.onGround && (this.attackCooldown>0||this.CanExecute());
	}
	public override void Update() {
		// attackCooldown starts at 0, so the first Update swings at once. After that a swing comes
		// every 26 ticks: 25 countdown ticks plus the swing tick.
		if (this.attackCooldown>0){
			this.attackCooldown--;
		}else{
			this.attackCooldown=25;
			// Clears the look target so that the pitch set on the next line is not overridden by
			// looking at something else.
			this.OwnerEntity.SetLookPosition(Vector3.zero);
			this.OwnerEntity.rotation.x = this.attackAngle;
			this.OwnerEntity.IsBreakingBlocks = true;
			this.OwnerEntity.Attack(false);
			// Attack is called with false and then true in the same tick, once per swing cycle.
			this.OwnerEntity.Attack(true);
		}
	}

	public override bool CanContinueWithPath(Legacy.PathEntity _path) {
		if (!AiTaskBase.EntityHasTarget(this.OwnerEntity)) {
			return false;
		}
		Vector3i targetBlockPos = World.worldToBlockPos(AiTaskBase.GetTargetPos(this.OwnerEntity));
		// SqrDistanceTo works on whole numbers, so the test passes for any path whose last point
		// is not exactly the target's block. For example, a one-block miss gives 1, which is at
		// least 0.5.
		return (_path.getFinalPathPoint().SqrDistanceTo(targetBlockPos.x, targetBlockPos.y, targetBlockPos.z) >= 0.5) ? true : false;
	}

	public override void Reset() {
		this.attemptCooldown = 30;
		// Breaking mode is switched on in Update and has to be cleared here, or the entity stays
		// in it after the task ends.
		this.OwnerEntity.IsBreakingBlocks = false;
	}
	public virtual string Describe() {
		return base.ToString() + ": (" + this.attackAddPos + ") " + this.targetBlockValue;
	}
}

public class InvestigateTask : AiTaskBase {
	public InvestigateTask() {
		this.marker = null;
		MutexBits = 3;
	}

	/// <summary>
	/// A director marker wins over the entity's own investigate position, except when the marker is
	/// invalid and an investigate position exists.
	/// </summary>
	public override bool CanExecute() {
		bool found = false;
		this.marker = this.OwnerEntity.CurrentDirectorMarker;
		if (this.marker != null && (this.marker.Valid || !this.OwnerEntity.HasInvestigatePosition) ) {
			Vector3 vector = this.OwnerEntity.GetPosition () - this.marker.TargetPosition;
			// Within 3 units of the marker (squared 9) there is nothing to walk to, so the task
			// does not start.
			if (vector.sqrMagnitude < 9f) {
				return false;
			}
			if (vector.sqrMagnitude > 1f) {
				// Picks a spot near the marker instead of the exact point. Example: MaxRadius 10
				// gives a radius of 6; MaxRadius 1 gives max(0.6,1), which is 1.
				int radius = ( int )Mathf.Max (this.marker.MaxRadius * 0.6f, 1f);
				this.targetPos = EntityPositionFinder.CalcNear (this.OwnerEntity, this.marker.TargetPosition, radius, 0);
			} else {
				this.targetPos = this.marker.Position;
			}
			// Takes a reference on the marker; Reset gives it back with Release.
			this.marker.Reference ();
			found = true;
		} else if (this.OwnerEntity.HasInvestigatePosition) {
			this.marker = null;
			this.isInvestigating = true;
			this.investigatePos = this.OwnerEntity.InvestigatePosition;
			this.targetPos = this.investigatePos;
			found = true;
		}
		return found;
	}

	public override bool Continue() {
		// Gives up when the entity is handed a different marker, unless it is following an
		// investigate position and the new marker is invalid.
		if (this.OwnerEntity.CurrentDirectorMarker != null && this.OwnerEntity.CurrentDirectorMarker != this.marker && (!this.isInvestigating || this.OwnerEntity.CurrentDirectorMarker.Valid)) {
			return false;
		}
		// Without a usable marker, stops if the investigate position appeared, disappeared or
		// moved since the task started.
		if (( this.marker == null || !this.marker.Valid )
			&& ( this.OwnerEntity.HasInvestigatePosition != this.isInvestigating || (this.isInvestigating && this.OwnerEntity.InvestigatePosition != this.investigatePos) )) {
			return false;
		}
		// A missing path is tolerated only until the first path arrives, because the request made
		// in Start may not be answered at once.
		if (!this.awaitingPath && this.OwnerEntity.getNavigator ().getPath () == null) {
			return false;
		}
		Vector3 vector = this.OwnerEntity.GetPosition () - this.targetPos;
		// 0.1225 is 0.35 squared, so arriving within 0.35 units counts as done. The investigate
		// position is then cleared so that CanExecute does not pick it again.
		if (vector.sqrMagnitude < 0.12249999999999998) {
			if (this.isInvestigating) {
				this.OwnerEntity.SetInvestigatePosition (Vector3.zero, 0);
			}
			return false;
		}
		// A finished path that ended within 10 units of the target, and within 1.3 units of it on
		// the horizontal plane (1.69 squared), is treated as arrival even though the target itself
		// was not reached.
		if (vector.sqrMagnitude <= 100f && this.OwnerEntity.getNavigator ().getPath () != null && this.OwnerEntity.getNavigator ().getPath ().isFinished ()) {
			Legacy.PathEntity path = this.OwnerEntity.getNavigator ().getPath ();
			Vector3 pathEnd = new Vector3 (path.getFinalPathPoint ().x, path.getFinalPathPoint ().y, path.getFinalPathPoint ().z);
			Vector3 offset = this.targetPos - pathEnd;
			offset.y = 0f;
			if (offset.sqrMagnitude < 1.6900000000000002) {
				if (this.isInvestigating) {
					this.OwnerEntity.SetInvestigatePosition (Vector3.zero, 0);
				}
				return false;
			}
		}
		return true;
	}

	public override void Start() {
		this.UpdatePath ();
	}

	public override void Update() {
		Legacy.PathEntity path = this.OwnerEntity.getNavigator ().getPath ();
		if (path != null) {
			this.awaitingPath = false;
		}
		bool lookAtTarget = false;
		// The entity faces the target only while it is moving along a path, swimming or being
		// driven. This leaves a stuck entity free to look elsewhere.
		if (path != null && !path.isFinished () && !this.OwnerEntity.isCollidedHorizontally) {
			lookAtTarget = true;
		}
		if (this.OwnerEntity.IsInWater ()) {
			lookAtTarget = true;
		}
		if (Mathf.Abs (this.OwnerEntity.speedForward) > 0.01f || Mathf.Abs (this.OwnerEntity.speedStrafe) > 0.01f) {
			lookAtTarget = true;
		}
		if (lookAtTarget) {
			this.OwnerEntity.SetLookPosition (this.targetPos);
		}
		this.pathRecalcTicks -= 1;
		if (this.pathRecalcTicks <= 0) {
			this.UpdatePath ();
		}
	}

	private void UpdatePath() {
		// Repaths after 10 to 24 ticks; Next(15) yields 0 to 14. The random spread keeps a group
		// of entities from repathing all in the same tick.
		this.pathRecalcTicks = 10 + this.OwnerEntity.GetRandom ().Next (15);
		// Passes this task along with the request. Until a path is set, awaitingPath keeps
		// Continue from ending the task.
		PathFinderThread.Instance.FindPath (this.OwnerEntity, this.targetPos, this.OwnerEntity.GetApproachSpeed (), this);
	}

	public override void Reset () {
		// Releases the reference taken in CanExecute and clears the field so that a second Reset
		// does not release it again.
		if (this.marker != null) {
			this.marker.Release ();
			this.marker = null;
		}
		this.OwnerEntity.getNavigator ().clearPathEntity ();
		this.OwnerEntity.SetLookPosition (Vector3.zero);
		// Re-arms the path wait so that the next run tolerates a missing path until its first
		// request is answered.
		this.awaitingPath = true;
		this.isInvestigating = false;
	}

	private Vector3 MarkerPosition {
		get {
			if (this.marker != null) {
				return this.marker.Position;
			}
			return Vector3.zero;
		}
	}

	public override string ToString () {
		return base.ToString () + ": " + this.MarkerPosition;
	}

	private AIDirector.IMarker marker;
	private Vector3 targetPos;
	private Vector3 investigatePos;
	private bool isInvestigating;
	private int pathRecalcTicks;
	private bool awaitingPath = true;
}

public class PathPoint {
	public PathPoint Construct(int _x, int _y, int _z) {
		// Resets every search field because objects come back from the pool with values from their
		// last use.
		this.heapIndex = -1;
		this.isVisited = false;
		this.isAbove = false;
		this.isClosed = false;
		this.extraCost = 0f;
		this.x = _x;
		this.y = _y;
		this.z = _z;
		this.hash = PathPoint.ComputeHash (_x, _y, _z);
		this.offset = Vector3.zero;
		// The caller owns the one reference that Allocate hands out. Each Reference needs a
		// matching Release before the object goes back to the pool.
		this.refCount = 1;
		return this;
	}
	public static PathPoint Allocate(int _x, int _y, int _z) {
		// Locked because the pool is static and shared by every caller.
		lock (PathPoint.pool) {
			return PathPoint.pool.Allocate ().Construct (_x, _y, _z);
		}
	}
	public void Reference() {
		this.refCount++;
	}
	public void Release() {
		this.refCount--;
		if (this.refCount == 0) {
			// Drops the parent link before pooling so that a freed point does not keep its chain
			// of parents reachable.
			this.parent = null;
			lock (PathPoint.pool) {
				PathPoint.pool.Free (this);
			}
		}
	}
	public static int ComputeHash(int _x, int _y, int _z) {
		// Packs the low bits of y, x and z into one int and adds separate sign bits for x and z.
		// Example: (3,64,1) gives 64 | 768 | 16777216 = 16778048. Matching hashes are still
		// checked coordinate by coordinate in Equals, so overlapping bits only cost lookup speed.
		int yBits = _y & 255;
		int xBits = (_x & 32767) << 8;
		int zBits = (_z & 32767) << 24;
		int xSign = ( _x >= 0 ) ? 0 : int.MinValue;
		int zSign = ( _z >= 0 ) ? 0 : 32768;
		return yBits | xBits | zBits | xSign | zSign;
	}
	public float DistanceTo3d(PathPoint _pp) {
		float dx = (float)(_pp.x - this.x);
		float dy = (float)(_pp.y - this.y);
		float dz = (float)(_pp.z - this.z);
		// The vertical offset counts five times as much as grid distance, so points that differ
		// only by a small offset still come out as far apart.
		float dOffset = (_pp.offset.y - this.offset.y) * 5f;
		return Mathf.Sqrt (dx * dx + dy * dy + dz * dz + dOffset * dOffset);
	}
	public float DistanceXZ(PathPoint _pp) {
		float dx = (float)( _pp.x - this.x);
		float dz = (float)( _pp.z - this.z);
		return Mathf.Sqrt (dx * dx + dz * dz);
	}
	public override bool Equals(object _obj) {
		if (!(_obj is PathPoint)) {
			return false;
		}
		PathPoint pathPoint = (PathPoint)_obj;
		return this.hash == pathPoint.hash && this.x == pathPoint.x && this.y == pathPoint.y && this.z == pathPoint.z;
	}
	public override int GetHashCode() {
		return this.hash;
	}
	public bool HasIndex() {
		return this.heapIndex >= 0;
	}
	/// <summary>
	/// Uses block coordinates only; the sub-block offset is ignored.
	/// </summary>
	public float SqrDistanceTo(int _x, int _y, int _z) {
		int dx = this.x - _x;
		int dy = this.y - _y;
		int dz = this.z - _z;
		return ( float )( dx * dx + dy * dy + dz * dz );
	}
	public Vector3 GetWorldPosition(Entity2 entity) {
		// Centers the entity on its cells. Width 0.6 gives (int)1.6 = 1, so 0.5 is added; width
		// 1.5 gives (int)2.5 = 2, so 1.0 is added.
		double x = this.x + ( int )( entity.width + 1f ) * 0.5;
		double y = this.y;
		double z = this.z + ( int )( entity.depth + 1f ) * 0.5;
		// Points marked as above stand one block higher in world space.
		if ( this.isAbove ) {
			y += 1.0;
		}
		return new Vector3 ((float)x + this.offset.x, (float)y + this.offset.y, (float)z + this.offset.z);
	}
	public string toString() {
		return string.Concat (new object[]{ string.Empty, this.x, ", ", this.y, ", ", this.z});
	}

	/// <summary>
	/// Starts with room for 64 points.
	/// </summary>
	private static DynamicObjectPool<PathPoint> pool = new DynamicObjectPool<PathPoint>(64);

	public int x;
	public int y;
	public int z;
	public Vector3 offset;
	private int hash;
	/// <summary>
	/// Negative while the point is not in a heap; HasIndex checks this.
	/// </summary>
	public int heapIndex;
	public float gCost;
	public float hCost;
	public float fCost;
	public PathPoint parent;
	public bool isVisited;
	public bool isAbove;
	public bool isClosed;
	public float extraCost;
	public PathPoint nextPoint;
	private int refCount;
}

public class BreakDoorTask : DoorInteractTask {
	private int breakTimeout;

	public BreakDoorTask() {
	}

	public override void Init(EntityAlive _theEntity) {
		base.Init(_theEntity);
		// DoorInteractTask.CanExecute refuses to start unless the navigator has door breaking on,
		// so this setting is what lets the task run at all.
		this.OwnerEntity.getNavigator().setBreakDoors(true);
	}

	public override bool CanExecute () {
		if (!base.CanExecute()) {
			return false;
		}
		// Only breaks doors that the IsDoorOpen check on this position does not accept. A door block
		// that is not a BlockMetadataUtils is always a target.
		return this.targetDoor == null || !this.targetDoor.IsDoorOpen (OwnerEntity.world, doorPos.x, doorPos.y, doorPos.z);
	}
	public override void Start() {
		base.Start();
		// Continue quits once this goes below zero, which allows at most 241 Updates per run.
		this.breakTimeout = 240;
	}
	public override bool Continue() {
		// Re-reads the block each tick, so a door that is destroyed or opened ends the task on the
		// next check.
		double entityDistanceToDoor = this.OwnerEntity.GetDistance(this.doorPos.ToVector3());
		this.targetBlock = this.getDoorAt(this.doorPos);
		if (this.targetBlock == null) {
			return false;
		}
		this.targetDoor = (this.targetBlock as BlockMetadataUtils);
		// Unlike the base class, this Continue does not look at hasPassedDoor. It ends only on
		// timeout, an open door, or moving 4 or more units away.
		return this.breakTimeout >= 0 && (this.targetDoor == null || !this.targetDoor.IsDoorOpen(this.OwnerEntity.world, doorPos.x, doorPos.y, doorPos.z)) && entityDistanceToDoor < 4.0;
	}
	public override void Update() {
		base.Update();
		// Swings on about one tick in twenty, through the held item's attack action instead of
		// Attack.
		if (this.OwnerEntity.GetRandom().Next(20) == 0) {
			float doorY = this.doorPos.y;
			Vector3 position;
			// For a door at or below the entity's height, zombies get their eye height changed so
			// the swing aims lower; Reset puts it back to 1.
			if ((doorY <= ( position = this.OwnerEntity.GetPosition()).y)) {
				var zombie = this.OwnerEntity as EntityZombie;
				if (zombie != null) {
					zombie.eyeHeightHackMod = 0.5f;
				}
			}
			this.OwnerEntity.SetLookPosition(Vector3.zero);
			this.OwnerEntity.inventory.holdingItem.AttackAction.ExecuteAction(this.OwnerEntity.inventory.holdingItemData.attackActionData, false);
			this.OwnerEntity.IsBreakingBlocks = true;
		}
		this.breakTimeout--;
	}
	public override void Reset() {
		base.Reset();
		var zombie = this.OwnerEntity as EntityZombie;
		if (zombie != null) {
			// Restores the value changed in Update even if no swing ever happened, since Reset
			// cannot tell.
			zombie.eyeHeightHackMod = 1f;
		}
		this.OwnerEntity.IsBreakingBlocks = false;
	}
}

public abstract class DoorInteractTask : AiTaskBase {
	public DoorInteractTask() {
	}
	public override bool CanExecute() {
		// Only runs while something blocks the entity sideways and it is following an unfinished
		// path with door breaking allowed.
		if (!this.OwnerEntity.isCollidedHorizontally) {
			return false;
		}
		Legacy.PathNavigate navigator = this.OwnerEntity.getNavigator();
		Legacy.PathEntity path = navigator.getPath();
		if (path == null || path.isFinished() || !navigator.IsBreakDoors()) {
			return false;
		}
		// Scans path points from the start of the path up to two past the current index, capped at
		// the path length, and takes the first one with a door close by.
		for (int i = 0; i < GameUtils.MinInt(path.getCurrentPathIndex() + 2, path.getCurrentPathLength()); i++) {
			PathPoint pathPointFromIndex = path.getPathPointFromIndex(i);
			this.doorPos = new Vector3i( pathPointFromIndex.x, pathPointFromIndex.y + 1, pathPointFromIndex.z);
			// Looks one block above the path point first and falls back to the point itself, so
			// doors one or two blocks tall are both found.
			if (this.OwnerEntity.GetDistance (doorPos.ToVector3 ()) <= 2.3f) {
				if ((this.targetBlock = this.getDoorAt(this.doorPos)) == null) {
					this.doorPos.y--;
					this.targetBlock = this.getDoorAt(this.doorPos);
				}
				// targetDoor stays null when the block is a door or window but not a
				// BlockMetadataUtils; targetBlock alone decides success.
				this.targetDoor = ( this.targetBlock as BlockMetadataUtils);
				if (this.targetBlock != null) {
					return true;
				}
			}
		}
		// Last try: the block at body height in the entity's own cell.
		this.doorPos = new Vector3i(GameUtils.FloorToInt(this.OwnerEntity.position.x), GameUtils.FloorToInt(this.OwnerEntity.position.y + 1f), GameUtils.FloorToInt(this.OwnerEntity.position.z));
		this.targetBlock = this.getDoorAt(this.doorPos);
		this.targetDoor = (this.targetBlock as BlockMetadataUtils);
		return this.targetBlock != null;
	}
	public override bool Continue() {
		return !this.hasPassedDoor;
	}
	public override void Start() {
		this.hasPassedDoor = false;
		// Remembers the horizontal vector from the entity to the door's center. Update compares
		// the current vector against it.
		this.startDirX = (float)((double)(this.doorPos.x + 0.5f) - (double)this.OwnerEntity.position.x);
		this.startDirZ = (float)((double)(this.doorPos.z + 0.5f) - (double)this.OwnerEntity.position.z);
	}
	public override void Update() {
		float dirX = (float)((double)(this.doorPos.x + 0.5f) - (double)this.OwnerEntity.position.x);
		float dirZ = (float)((double)(this.doorPos.z + 0.5f) - (double)this.OwnerEntity.position.z);
		// A negative dot product means the vector has flipped, so the entity is on the far side of
		// the door.
		if (dirX * this.startDirX + dirZ * this.startDirZ < 0f) {
			this.hasPassedDoor = true;
		}
	}
	protected Block getDoorAt(Vector3i _pos) {
		int blockId = this.OwnerEntity.world.GetBlock(_pos).type;
		// A window counts as a door here, so door tasks also act on blocks tagged Window.
		return (( (Block.BlocksById[blockId].HasTag(BlockTags.Door) || Block.BlocksById[blockId].HasTag(BlockTags.Window))) ? Block.BlocksById[blockId] : null);
	}
	protected Vector3i doorPos;
	protected BlockMetadataUtils targetDoor;
	protected Block targetBlock;
	private bool hasPassedDoor;
	private float startDirX;
	private float startDirZ;
}

public class SwimTask : AiTaskBase {
	public SwimTask() {
		MutexBits = 4;
	}
	public override void Init(EntityAlive _theEntity) {
		base.Init(_theEntity);
		// Both navigator flags are set once in Init and not changed back by this task.
		this.OwnerEntity.getNavigator().setCanDrown(true);
		this.OwnerEntity.getNavigator().setInWater(true);
	}
	public override bool CanExecute() {
		return this.OwnerEntity.IsInWater() || this.OwnerEntity.IsInLava();
	}
	public override void Update() {
		// Jumps on about 80 percent of ticks while the task runs, which keeps the entity rising
		// through water or lava.
		if (OwnerEntity.GetRandom().NextDouble() < 0.800000011920929) {
			this.OwnerEntity.Jump();
		}
	}
}

public class WanderAroundTask: AiTaskBase {
	public override void  SetRange (string _iRange){
		// int.Parse throws on text that is not a whole number.
		this.range = int.Parse (_iRange);
	}

	public WanderAroundTask() {
		MutexBits = 1;
	}

	public override bool CanExecute() {
		// Runs only when the entity is outside its home distance.
		if (this.OwnerEntity.IsWithinHomeDistance()) {
			return false;
		}
		HomePosition home = this.OwnerEntity.GetHomePosition();
		Vector3 directionVector = EntityPositionFinder.FindPositionAwayFrom(this.OwnerEntity, this.OwnerEntity.GetMaximumHomeDistance(), 7, home.position.ToVector3());
		// A zero vector is how the position finder reports failure, so that exact point can never
		// be used as a target.
		if (directionVector.Equals(Vector3.zero)) {
			return false;
		}
		this.directionPosition = directionVector;
		return true;
	}

	public override bool Continue() {
		// Keeps going while the navigator has a path or is still planning one, which covers the
		// wait after the request made in Start.
		return !this.OwnerEntity.getNavigator().noPathAndNotPlanningOne();
	}

	public override void  Start ()
	{
		Legacy.PathFinderThread.Instance.FindPath(this.OwnerEntity, this.directionPosition, this.OwnerEntity.GetWanderSpeed(), this);
	}

	private UnityEngine.Vector3 directionPosition;
	private float range;
}

public class WanderTask: AiTaskBase {
	public WanderTask() {
		MutexBits = 1;
	}

	public override bool CanExecute() {
		// Wandering stops once the entity has gone 111 or more ticks without a player next to it.
		if (this.OwnerEntity.GetTicksNoPlayerAdjacent() >= 111) {
			return false;
		}
		// Even when allowed, only about one call in 100 starts a wander.
		if (this.OwnerEntity.GetRandom().Next(100) != 0) {
			return false;
		}
		Vector3 vector;
		int range = 10;
		if (OwnerEntity.IsAlert) {
			// An alert entity searches twice as far, 20 instead of 10, and heads toward the last
			// target position instead of a random spot.
			range *= 2;
			vector = EntityPositionFinder.FindPositionTowards (this.OwnerEntity, range, range, this.OwnerEntity.LastTargetPos);
		} else {
			vector = EntityPositionFinder.FindRandomPosition(this.OwnerEntity, range, range);
		}
		if (vector.Equals(Vector3.zero)) {
			return false;
		}
		this.targetPosition = vector;
		return true;
	}


	public override bool Continue() {
		return !this.OwnerEntity.getNavigator().noPathAndNotPlanningOne();
	}

	public override void  Start ()
	{
		PathFinderThread.Instance.FindPath (this.OwnerEntity, this.targetPosition, this.OwnerEntity.GetWanderSpeed (), this);
	}

	private Vector3 targetPosition;
}

public class AssistAttackTask: TargetTaskBase {
	public AssistAttackTask() : base(16f, false) {
		this.alertNearby = false;
		MutexBits = 1;
	}

	public override void  SetParameter (string _par1){
		// Type.GetType returns null for a name it cannot resolve, and a null targetType accepts
		// any attacker type.
		this.targetType = Type.GetType(_par1);
	}

	public override bool CanExecute() {
		EntityAlive attacker = this.OwnerEntity.GetRevengeTarget();
		// Requires an attacker that is not already the attack target, is of a different entity
		// class, matches targetType if one is set, and passes the base check.
		return !(attacker == null) && !(attacker == this.OwnerEntity.GetAttackTarget()) && attacker.entityClass != this.OwnerEntity.entityClass && (this.targetType == null || this.targetType.IsInstanceOfType(attacker)) && this.check(attacker);
	}

	public override bool Continue() {
		// Stays on while there is no revenge target or the attack target still equals it; a new
		// attacker ends the task, and CanExecute can then pick that attacker.
		return (!(this.OwnerEntity.GetRevengeTarget() != null) || !(this.OwnerEntity.GetAttackTarget() != this.OwnerEntity.GetRevengeTarget())) && base.Continue();
	}

	public override void Reset() {
		base.Reset ();
		this.RestoreViewAngle ();
	}
	private void RestoreViewAngle() {
		// The positive check makes restoring happen once, whether the timer or Reset gets there
		// first.
		if (this.savedViewAngle > 0f) {
			this.OwnerEntity.SetMaxViewAngle(this.savedViewAngle);
			this.savedViewAngle = 0f;
			this.viewAngleResetTicks = 0;
		}
	}
	public override void Start() {
		this.OwnerEntity.SetAttackTarget(this.OwnerEntity.GetRevengeTarget(), 400);
		this.savedViewAngle = this.OwnerEntity.GetMaxViewAngle();
		// Gives all-round vision for 60 ticks, counted down in Update, so the entity can find the
		// attacker behind it.
		this.OwnerEntity.SetMaxViewAngle(360f);
		this.viewAngleResetTicks = 60;
		if (this.alertNearby) {
			// When alertNearby is set, nearby entities of the same type without an attack target
			// also go after the attacker, for 60 ticks. The search box reaches maxXZDistance on
			// both horizontal axes and 4 vertically.
			foreach ( Entity2 current in this.OwnerEntity.world.GetEntitiesInBounds( this.OwnerEntity.GetType(), BoundsUtils.Expand(BoundsUtils.FromMinMax(this.OwnerEntity.position.x, this.OwnerEntity.position.y, this.OwnerEntity.position.z, this.OwnerEntity.position.x + 1, this.OwnerEntity.position.y + 1, this.OwnerEntity.position.z + 1)
					, this.maxXZDistance, 4, this.maxXZDistance)) ) {
				EntityAlive other = (EntityAlive)current;
				if ( this.OwnerEntity != other && other.GetAttackTarget() == null) {
					other.SetAttackTarget(this.OwnerEntity.GetRevengeTarget(), 60);
				}
			}
		}
		base.Start();
	}

	public override void Update() {
		if (this.viewAngleResetTicks > 0) {
			this.viewAngleResetTicks--;
			if ( this.viewAngleResetTicks == 0 ) {
				this.RestoreViewAngle();
			}
		}
	}

	private bool alertNearby;
	private Type targetType;
	private float savedViewAngle;
	private int viewAngleResetTicks;
}

	public class SeekTargetTask: TargetTaskBase {
		public SeekTargetTask() : base(25f, true, false) {
			// A zero chance turns off the random gate in CanExecute, so every call does a search.
			this.executeChance = 0;
			MutexBits = 1;
		}

		public override void Init(EntityAlive _theEntity) {
			base.Init(_theEntity);
			this.distanceComparer = new DistanceComparer(this, _theEntity);
		}

		public override void SetParameter (string _par1){
			this.targetClass = Type.GetType(_par1);
		}

		public override bool CanExecute() {
			if (this.executeChance > 0 && this.OwnerEntity.GetRandom().Next(this.executeChance) != 0) {
				return false;
			}
			// Players are found with the closest-player query. Any other class is found with a box
			// search that is sorted and then checked in order.
			if (this.targetClass == typeof(EntityPlayer)) {
				EntityPlayer entityPlayer = this.OwnerEntity.world.GetClosestPlayer(this.OwnerEntity, this.maxXZDistance);
				if (this.check(entityPlayer)) {
					this.targetEntity = entityPlayer;
					this.lastSeenPosition = entityPlayer.GetPosition();
					return true;
				}
				return false;
			} else {
				// Non-player searches wait while the entity has an investigate position, so
				// InvestigateTask can finish following it first.
				if (this.OwnerEntity.HasInvestigatePosition) {
					return false;
				}
				List<Entity2> nearTargetTo = this.OwnerEntity.world.GetEntitiesInBounds(this.targetClass, BoundsUtils.Expand(this.OwnerEntity.boundingBox, this.maxXZDistance, 4f, this.maxXZDistance));
				nearTargetTo.Sort(this.distanceComparer);
				EntityAlive candidate = null;
				foreach (Entity2 current in nearTargetTo) {
					candidate = (EntityAlive)current;
					if (this.check(candidate)) {
						this.lastSeenPosition = candidate.GetPosition();
						break;
					}
					// Cleared after each failed check, so targetEntity ends up null when no
					// candidate passes.
					candidate = null;
				}
				this.targetEntity = candidate;
				return this.targetEntity != null;
			}
		}

		public override void Start() {
			this.OwnerEntity.SetAttackTarget(this.targetEntity, 200);
			base.Start();
		}

		public override bool Continue() {
			if (this.check(this.targetEntity)) {
				// Refreshes the attack target for another 200 each tick that the target still
				// passes the check.
				this.OwnerEntity.SetAttackTarget(this.targetEntity, 200);
				this.lastSeenPosition = this.targetEntity.GetPosition();
				return true;
			}
			this.OwnerEntity.SetAttackTarget(null, 0);
			if (this.targetEntity is EntityPlayer) {
				this.OwnerEntity.SetAlertTime(20 * GameStats.GetInt(EnumGameStats.EnemySenseMemory));
			}
			// Losing the target leaves its last seen position as an investigate position for 20
			// times the EnemySenseMemory stat. InvestigateTask then walks there.
			this.OwnerEntity.SetInvestigatePosition(this.lastSeenPosition, 20 * GameStats.GetInt(EnumGameStats.EnemySenseMemory));
			return false;
		}

		private EntityAlive targetEntity;
		private Type targetClass;
		private int executeChance;
		private Vector3 lastSeenPosition;
		private DistanceComparer distanceComparer;
	}

	public class AttackTargetTask: AiTaskBase {
		public AttackTargetTask() {
			this.cooldown = 60;
			// 11 is a different MutexBits value from the other tasks' values.
			MutexBits = 11;
			this.attackPeriodMax = 20;
		}

		public override void SetActionType (string _itemActionType){
			this.itemActionType = int.Parse(_itemActionType);
		}

		public override void SetAttackPeriodMax (string _attackPeriodMax){
			// The value is multiplied by 20. For example, 2 gives an attack period of 40 Update
			// ticks.
			this.attackPeriodMax = int.Parse(_attackPeriodMax) * 20;
		}

		private bool IsInRange(float distanceSq) {
			// Squared bounds, so the distance must be strictly between 4 and 25 units.
			return ( distanceSq > 16f && distanceSq < 625f );
		}
		public override bool CanExecute() {
			if ( this.cooldown > 0) {
				// Counts down once per CanExecute call, so the gap between attacks depends on how
				// often it is polled.
				this.cooldown--;
				return false;
			}
			if (!this.OwnerEntity.Spawned || !this.OwnerEntity.IsAttackValid())
				return false;
			this.target = this.OwnerEntity.GetAttackTarget ();
			if (this.target == null)
				return false;
			float distanceSq = this.target.GetDistanceSq (this.OwnerEntity);
			if (!this.IsInRange(distanceSq)) {
				return false;
			}
			this.isTargetVisible = this.OwnerEntity.CanSee(this.target);
			return this.isTargetVisible;
		}

		public override bool Continue() {
			// Being hit ends the attack early, as does running out of time.
			return this.attackTimeout > 0 && !( this.OwnerEntity.hasBeenAttackedTime > 0 );
		}

		public override void Start() {
			this.attackTimeout = this.attackPeriodMax;
		}

		public override void Update() {
			this.attackTimeout--;
			// Tracks the target's head only in the first half of the period and only while the
			// head is in front. With a period of 20, it tracks while the timeout is 11 to 19.
			if (this.attackTimeout > ( this.attackPeriodMax * 0.5f ) && this.OwnerEntity.IsInFrontOfMe(this.target.getHeadPosition())) {
				this.OwnerEntity.SetLookPosition(this.target.getHeadPosition());
			}
			if (this.itemActionType == 0) {
				// true is passed only on the tick the timeout reaches 0, which is also when
				// Continue ends the task.
				this.OwnerEntity.Attack(this.attackTimeout == 0);
				return;
			}
			this.OwnerEntity.Use(this.attackTimeout == 0);
		}

		public override void Reset() {
			this.target = null;
			this.attackTimeout = 0;
			// The int form of UnityEngine.Random.Range excludes the maximum, so the cooldown is 50
			// to 79 calls.
			this.cooldown = 30 + UnityEngine.Random.Range(20, 50);
			if (this.itemActionType == 0) {
				// Calls Attack or Use with true here as well, so a task cut short by a hit still
				// gets a call with true.
				this.OwnerEntity.Attack(true);
				return;
			}
			this.OwnerEntity.Use(true);
		}

		public override string ToString() {
			bool inRange = this.target != null && this.IsInRange(this.target.GetDistanceSq(this.OwnerEntity));
			return string.Concat(new object[]{ base.ToString () + ": " + ((this.target != null) ? this.target.EntityName : "null") + " see: " + ((this.isTargetVisible) ? "Y" : "N"), " range=", (inRange) ? "Y" : "N"});
		}

		private EntityAlive target;
		private int cooldown;
		private int itemActionType;
		private bool isTargetVisible;
		private int attackTimeout;
		private int attackPeriodMax;
}



public abstract class FleeTask : AiTaskBase {
	public FleeTask() {
	}
	protected bool FindFleeDirection(Vector3 positionToRunFrom, int distanceToRun) {
		// Only the horizontal direction from the threat to the entity is used; height differences
		// are ignored.
		Vector3 vector = this.OwnerEntity.GetPosition() - positionToRunFrom;
		Vector2 directionVector = new Vector2(vector.x, vector.z);
		directionVector.Normalize();
		Vector3 fleePosition = EntityPositionFinder.CalcPositionInDirection(this.OwnerEntity.GetPosition(), directionVector, distanceToRun, 30f, this.OwnerEntity.world);
		if (fleePosition.Equals(Vector3.zero)) {
			return false;
		}
		// Rejects a flee point that is closer to the threat than the entity already is.
		if ((positionToRunFrom - fleePosition).sqrMagnitude < (positionToRunFrom - this.OwnerEntity.GetPosition()).sqrMagnitude) {
			return false;
		}
		this.fleeTarget = fleePosition;
		return true;
	}
	public override bool Continue() {
		return !this.OwnerEntity.getNavigator().noPathAndNotPlanningOne();
	}
	public override void Start() {
		PathFinderThread.Instance.FindPath(this.OwnerEntity, this.fleeTarget, this.OwnerEntity.GetWanderSpeed(), this);
		// The first repath comes after 10 to 29 ticks; later ones come every 10 to 24 ticks.
		this.repathTicks = (this.OwnerEntity.GetRandom().Next(20) + 10);
	}
	public override void Update() {
		this.repathTicks--;
		if (this.repathTicks <= 0) {
			this.repathTicks = 10 + this.OwnerEntity.GetRandom().Next(15);
			PathFinderThread.Instance.FindPath(this.OwnerEntity, this.fleeTarget, this.OwnerEntity.GetWanderSpeed(), this);
		}
	}
	private int repathTicks;
	private Vector3 fleeTarget;
}

public class FleeFromAttackerTask: FleeTask {
	public FleeFromAttackerTask() {
		MutexBits = 1;
	}
	public override bool CanExecute() {
		if (this.OwnerEntity.GetRevengeTarget() == null) {
			return false;
		}
		// Tries to flee 45 units; Continue gives up once the attacker is 40 or more units away
		// (squared 1600).
		return this.FindFleeDirection(this.OwnerEntity.GetRevengeTarget().GetPosition(), 45);
	}
	public override bool Continue() {
		return base.Continue() && this.OwnerEntity.GetRevengeTarget() != null && this.OwnerEntity.GetDistanceSq(this.OwnerEntity.GetRevengeTarget()) < 40 * 40;
	}
	public override void Update() {
		base.Update();
		// Set after the base Update, so panic speed also applies right after a repath request.
		this.OwnerEntity.getNavigator().setMoveSpeed(this.OwnerEntity.GetPanicSpeed());
	}
}

public class FleeFromTypeTask: FleeTask {
	private EntityAlive fleeFrom;
	private Type fleeType;
	public FleeFromTypeTask() {
		this.MutexBits = 1;
	}
	public override void  SetParameter (string _par1){
		this.fleeType = Type.GetType (_par1);
	}
	public override bool CanExecute() {
		float seeDistance = this.OwnerEntity.GetSeeDistance();
		// Searches a cube with half-width seeDistance around the entity.
		Bounds boundingBox = BoundsUtils.FromMinMax(this.OwnerEntity.position.x - seeDistance, this.OwnerEntity.position.y - seeDistance, this.OwnerEntity.position.z - seeDistance, this.OwnerEntity.position.x + seeDistance, this.OwnerEntity.position.y + seeDistance, this.OwnerEntity.position.z + seeDistance);
		List<Entity2> list = this.OwnerEntity.world.GetEntitiesInBounds(this.fleeType, boundingBox);
		foreach (Entity2 current in list) {
			// Takes the first listed entity that is visible or within 4 units (squared 16); seen
			// entities are not ranked by distance.
			EntityAlive entity = (current as EntityAlive);
			if (this.OwnerEntity.CanSee(entity)) {
				this.fleeFrom = entity;
				break;
			}
			if (this.OwnerEntity.GetDistanceSq(entity) <= 16f) {
				this.fleeFrom = entity;
				break;
			}
		}
		// Also fails when no flee point leads away from the threat.
		return !(this.fleeFrom == null) && this.FindFleeDirection(this.fleeFrom.GetPosition(), 45);
	}
	public override bool Continue() {
		return base.Continue() && this.OwnerEntity.GetDistanceSq(this.fleeFrom) < 40 * 40;
	}
	public override void Reset() {
		// Clears the entity to flee from so that a later CanExecute must find one again.
		this.fleeFrom = null;
	}
	public override void Update() {
		base.Update();
		// Overrides the navigator's speed every tick after the base repath logic runs.
		this.OwnerEntity.getNavigator().setMoveSpeed(this.OwnerEntity.GetPanicSpeed());
	}
}
