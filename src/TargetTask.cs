/// <summary>
/// Base AI task that keeps or rejects an attack target. CanContinue drops the current target when
/// it is gone, dead or beyond maxXZDistance (squared distances are compared). With aggro-on-see it
/// also drops the target after more than 600 calls in a row without sight. OnStart resets the
/// counters and OnStop clears the target. check accepts a living, visible or adjacent target other
/// than the owner, and with path checking needs a path ending within one block of it, diagonals
/// included (squared distance 2.3). That path result is reused and queried again after 10 to 14
/// checks. On difficulty 1, players closer than 100 are always accepted at night.
/// </summary>
public abstract class TargetTask : EntityAiTask {

	protected float maxXZDistance;
	private bool boolAggrOnSee;
    private bool boolCheckPath;
    private int pathfindingCheckDelay = 0;
    private int checkSightCounter = 0;
    private int notPathFindableCounter = 0;

    public TargetTask(float _maxXZDistance, bool _aggroOnSee) : this(_maxXZDistance, _aggroOnSee, false) { }
	public TargetTask(float _maxXZDistance, bool _aggroOnSee, bool _pathfindingCheck)
	{
		this.maxXZDistance = _maxXZDistance;
		this.boolAggrOnSee = _aggroOnSee;
        this.boolCheckPath = _pathfindingCheck;
	}

	//checks if the target is valid
	public override bool CanContinue()
	{
		EntityAlive entity = this.OwnerEntity.getAttackTarget();

		if (entity == null)
		{
			return false;
		}
        if (!entity.IsAlive())
			{
				return false;
			}
		if ((double)OwnerEntity.GetDistanceSq(entity) > (double)(this.maxXZDistance * this.maxXZDistance))
		{
			return false;
		}

        if (boolAggrOnSee)
        {
            if (!OwnerEntity.CanSee(entity))
            {
                if (++checkSightCounter > 600)
                {
                    return false;
                }
            }
            else
            {
                checkSightCounter = 0;
            }
        }

		return true;
	}

    public override void OnStart()
    {
        pathfindingCheckDelay = 0;
        notPathFindableCounter = 0;
        checkSightCounter = 0;
    }

    public override void OnStop()
	{
		OwnerEntity.setAttackTarget(null, 0);
	}

	protected bool check(EntityPlayer _target)
	{
		if (_target == null)
			return false;
		
		if (GameStats.GetInt(EnumGameStats.EnemyDifficulty) == 1 && 
			!OwnerEntity.m_World.IsDaytime() &&
			OwnerEntity.GetDistance(_target) < 100.0f)
			return true;
		
		return check((EntityAlive)_target);
	}
	
	
	
	protected bool check(EntityAlive _target)
	{
		if (_target == null)
		{
			return false;
		}
		else if (OwnerEntity == _target)
		{
			return false;
		}
		else if (!_target.IsAlive())
		{
			return false;
		}
		else if (OwnerEntity is EntityCreature && ((EntityCreature)OwnerEntity).IsDestroyed())
		{
			if (_target is EntityCreature && ((EntityCreature)_target).IsDestroyed())
			{
				return false;
			}

			if (_target == ((EntityCreature)OwnerEntity).GetOwner())
			{
				return false;
			}
		}
		Vector3i blockPos = World.worldToBlockPos(_target.position);
		if (!OwnerEntity.CanSeeOrAdjacentTo(blockPos.x, blockPos.y, blockPos.z))
			return false;

		bool isInLineOfSight = OwnerEntity.CanSee(_target);
		//if checkSight is true and the target isnt in the LineOfSpight, then escape
		if (boolAggrOnSee && !isInLineOfSight)
		{
			return false;
		}
		
		//if CheckPath is true
		if (boolCheckPath == true)
		{
			if (--this.pathfindingCheckDelay <= 0)
			{
				this.notPathFindableCounter = 0;
			}
			if (this.notPathFindableCounter == 0)
			{
				this.notPathFindableCounter = this.updatePathfinding(_target) ? 1 : 2;
			}
			if (this.notPathFindableCounter == 2)
			{
				return false;
			}
		}
		return true;
	}

	private bool updatePathfinding(EntityAlive _target)
	{
		this.pathfindingCheckDelay = 10 + this.OwnerEntity.GetRandom().Next(5);
		Legacy.PathEntity path = this.OwnerEntity.getNavigator().GetPathToEntity(_target, this.OwnerEntity.IsAlert);

		if (path == null)
		{
			return false;
		}
		else
		{
			PathPoint finalPoint = path.getFinalPathPoint();

			if (finalPoint == null)
			{
				return false;
			}
			else
			{
				int dx = finalPoint.x - GameUtils.FloorToInt(_target.position.x);
				int dz = finalPoint.z - GameUtils.FloorToInt(_target.position.z);
				return (float)(dx * dx + dz * dz) <= 2.3f;
			}
		}
	}

}
