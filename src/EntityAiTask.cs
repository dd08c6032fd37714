/*
 * Abstract base for an AI task bound to one EntityAlive. Subclasses must implement CanStart, and
 * the virtual hooks for start, stop, pause, parameters and paths do nothing by default.
 * CanContinue reuses CanStart unless overridden, and tasks are interruptible by default.
 */
using UnityEngine;

public abstract class EntityAiTask
{
    public EntityAiTask()
    {
    }

    public int Priority
    {
        get
        {
            return this.priority;
        }
        set
        {
            this.priority = value;
        }
    }
    public virtual void SetOwner(EntityAlive _theEntity)
    {
        this.OwnerEntity = _theEntity;
    }
    public virtual void OnParameterReceived(string _par1)
    {
    }
    public virtual void OnSecondParameterReceived(string _par2)
    {
    }
    public virtual bool CanContinue()
    {
        return this.CanStart();
    }
    public virtual bool IsInterruptible()
    {
        return true;
    }
    public virtual void OnStart()
    {
    }
    public virtual void OnStop()
    {
    }
    public virtual void OnPause()
    {
    }
    public virtual bool TryUsePath(Legacy.PathEntity _path)
    {
        return false;
    }
    public abstract bool CanStart();
    /// <summary>
    /// Picks a target position in order of precedence: the attack target, then the director marker,
    /// then the investigate position. The investigate position is returned even when
    /// HasInvestigatePosition is false.
    /// </summary>
    protected static Vector3 GetTargetPos(EntityAlive theEntity)
    {
        if (theEntity.GetAttackTarget() != null)
        {
            return theEntity.GetAttackTarget().GetPosition();
        }
        if (theEntity.CurrentDirectorMarker != null)
        {
            return theEntity.CurrentDirectorMarker.Position;
        }
        return theEntity.InvestigatePosition;
    }
    /// <summary>
    /// Checks the same three sources as GetTargetPos, but here the investigate position counts only
    /// when its flag is set.
    /// </summary>
    protected static bool EntityHasTarget(EntityAlive theEntity)
    {
        return theEntity.GetAttackTarget() != null || theEntity.CurrentDirectorMarker != null || theEntity.HasInvestigatePosition;
    }
    public EntityAlive OwnerEntity;
    public int MutexBits;
    private int priority;
}
