/*
 * AI task that chases and attacks the owner's current attack target. CanStart takes the target,
 * optionally filtered by a type set through OnParameterReceived, and throttles starts with a
 * countdown. OnStart requests a path to one unit above the target. OnPause keeps re-requesting
 * paths on a random delay, aims the owner's look, and attacks when the target is in weapon range
 * and the cooldown has expired. CanContinue drops the task once the target is gone or dead, or
 * pathing or home distance fails.
 */
using System;
using UnityEngine;

public class AttackTargetTask2 : EntityAiTask
{
	protected EntityAlive targetEntity;
	/// <summary>
	/// Attack cooldown, lowered by one on each OnPause call and reloaded from GetAttackTimeoutTicks
	/// after a successful attack.
	/// </summary>
	private int targetChance;
	private bool shouldCheckSight;

	private Type targetClass;
	/// <summary>
	/// Countdown shared by CanStart and OnPause: CanStart reloads it to 10 plus Next(20), and
	/// OnPause reloads it to 10 plus Next(15).
	/// </summary>
	private int targetSearchDelay;

	private bool toSee;

	public AttackTargetTask2() : this(false)
	{
	}

	public AttackTargetTask2(bool par3)
	{
		targetChance = 0;
		shouldCheckSight = par3;
		MutexBits = 3;
	}


	public override void OnParameterReceived(string _className)
	{
		// If the name does not resolve, Type.GetType yields null, and CanStart then accepts any
		// target type.
		targetClass = Type.GetType(_className);
	}



	public override bool CanStart()
	{
		targetEntity = OwnerEntity.GetAttackTarget();

		if (targetEntity == null)
		{
			return false;
		}
		else if (targetClass != null && !targetClass.IsAssignableFrom(targetEntity.GetType()))
		{
			return false;
		}
		else
		{
			// Short-circuiting means the countdown is decremented only when the navigator has, or
			// is planning, a path.
			if (OwnerEntity.getNavigator().noPathAndNotPlanningOne() || (targetSearchDelay -= 1) < 0)
			{
				targetSearchDelay = OwnerEntity.GetSearchDelay().Next(20) + 10;
				return true;
			}
			return false;
		}
	}


	public override bool CanContinue()
	{
		targetEntity = OwnerEntity.GetAttackTarget();

		if (targetEntity == null)
		{
			return false;
		}
		else
		{
			if (!targetEntity.IsAlive())
			{
				return false;
			}
			else if (!shouldCheckSight)
			{
				// Without sight checking, the task lasts while a path exists or is being planned.
				return !OwnerEntity.getNavigator().noPathAndNotPlanningOne();
			}
			else
			{
				// With sight checking, the task lasts while the target's floored block coordinates
				// are within the owner's home distance.
				return OwnerEntity.IsWithinHomeDistance(GameUtils.FloorToInt(targetEntity.position.x), GameUtils.FloorToInt(targetEntity.position.y), GameUtils.FloorToInt(targetEntity.position.z));
			}
		}
	}


	public override void OnStart()
	{
		Legacy.PathFinderThread.Instance.FindPath(OwnerEntity, targetEntity.GetPosition() + Vector3.up, OwnerEntity.GetApproachSpeed(), this);
		// Zero makes the first OnPause decrement reach -1, so a fresh path is requested
		// immediately.
		targetSearchDelay = 0;
	}


	public override void OnStop()
	{
		targetEntity = null;
		OwnerEntity.getNavigator().clearPathEntity();
	}

	public override void OnPause()
	{
        if (targetEntity == null)
            return;

		if ((targetSearchDelay -= 1) <= 0)
		{
			targetSearchDelay = 10 + OwnerEntity.GetSearchDelay().Next(15);
			Legacy.PathFinderThread.Instance.FindPath(OwnerEntity, targetEntity.GetPosition() + Vector3.up, OwnerEntity.GetApproachSpeed(), this);
		}

		if (OwnerEntity.Climbing)
			return;

		toSee = OwnerEntity.CanSee(targetEntity);
		bool forceLookPos = false;
        // A missing or finished path marks the chase as over for the look decision below.
        if (OwnerEntity.getNavigator().getPath() == null || OwnerEntity.getNavigator().getPath().isFinished())
			forceLookPos = true;

		// The range check compares squared distance to the target's feet height against Range
		// squared; for example, Range 2 gives a threshold of 4. Out of range, Vector3.zero
		// replaces the head position when the target is unseen, or when the path is over and
		// AttackBlockTask.CanAttackTarget holds.
		if (OwnerEntity.inventory.holdingItem.AttackAction != null && OwnerEntity.GetDistanceSq(new Vector3(targetEntity.position.x, targetEntity.boundingBox.min.y, targetEntity.position.z)) > OwnerEntity.inventory.holdingItem.AttackAction.Range * OwnerEntity.inventory.holdingItem.AttackAction.Range)
		{
			toSee = toSee && (!forceLookPos || !AttackBlockTask.CanAttackTarget(OwnerEntity));
			OwnerEntity.SetLookPosition(toSee ? targetEntity.getHeadPosition() : Vector3.zero);

			return;
		}

		OwnerEntity.SetLookPosition(toSee ? targetEntity.getHeadPosition() : Vector3.zero);
		OwnerEntity.LookAtPosition(targetEntity, 30f, 30f);

        // If they have no attack action fail out here.
        if (OwnerEntity.inventory.holdingItem.AttackAction == null)
            return;

        targetChance = GameUtils.MaxInt(targetChance - 1, 0);
		if (targetChance > 0)
			return;

		// Swinging is skipped when the entity that would be hit right now is not the chased
		// target.
		var attackedNow = OwnerEntity.GetTargetIfAttackedNow();
		if (attackedNow != targetEntity) // we attack bad target :(
			return;

		// Attack(true) runs only after Attack(false) succeeds, and the cooldown is reset in
		// between.
		if (OwnerEntity.Attack(false))
		{
			targetChance = OwnerEntity.GetAttackTimeoutTicks();
			OwnerEntity.Attack(true);
		}
	}

	public override string ToString()
	{
		return base.ToString() + ": " + (targetEntity != null ? targetEntity.EntityName : "null") + " see: " + (toSee ? "Y" : "N");
	}
}
