using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// A MultiBuffClassAction represents an action a multibuff can take
/// when triggered. Without it you can't apply a buff :)
/// </summary>
public class MultiBuffClassAction
{
    public MultiBuffClass Class;
    public bool IsDebuffAction;
    /// <summary>
    /// A value of 1 or more always passes, and 0 always fails.
    /// </summary>
    public float Chance = 1.0f;

    /// <summary>
    /// Executes an action against an entity.
    ///
    /// Entities not owned locally get the action forwarded over the network instead.
    /// </summary>
    public static bool Execute(int instigatorId, MultiBuffClass Class, EntityAlive entity, float chance, bool debuff)
    {
        // Need to abort if buff not currently executable here
        if (entity.bIsChunkObserver)
        {
            // Always send to the server since it decides what to do with it.
            if (entity.world.IsRemote())
            {
                // A client sends to the server, and the server relays to clients near the entity.
                SingletonMonoBehaviour<ConnectionManager>.Instance.ClientChannel1Connection.SendPackage(new NetPackage_MultiBuffClassActionExecute(instigatorId, entity, Class.Id, chance, debuff));
            }
            else
            {
                entity.world.m_ChunkManager.ResendPackageNearby(entity.entityId, instigatorId, new NetPackage_MultiBuffClassActionExecute(instigatorId, entity, Class.Id, chance, debuff));
            }

            // Returns false after forwarding, because the result only reports local application.
            return false;
        }

        // Early out if already has mutex buffs active
        if (!debuff && !Class.Mutex.IsEmpty())
        {
            // Mutex only blocks new buffs. A debuff request bypasses it.
            foreach (string alt in Class.Mutex)
            {
                if (MultiBuff.FindExisingBuff(entity.Stats, alt) != null)
                {
                    return false;
                }
            }
        }

        // Chancy
        if (chance < 1.0f)
        {
            if (chance == 0.0f)
            {
                return false;
            }

            // Random.value lies in [0, 1], so a chance of 0.25 passes about one time in four.
            if (UnityEngine.Random.value > chance)
            {
                return false;
            }
        }

        // Debuff uses vanilla support
        if (debuff)
        {
            entity.Stats.Debuff(Class.Id);
            return true;
        }

        // Find existing buff and apply any stacking or timeout resets
        MultiBuff existing = MultiBuff.FindExisingBuff(entity.Stats, Class.Id);

        if (existing != null)
        {
            switch (Class.StackMode) {
                case EnumBuffStacking.Stack:
                    existing.Stack();
                    return true;
                case EnumBuffStacking.Extend:
                    existing.Extend();
                    return true;
                case EnumBuffStacking.Reset:
                    // Reset removes the existing buff and falls through to add a fresh one.
                    // Discard and any other mode return false.
                    entity.Stats.Debuff(Class.Id);
                    break;
                default:
                    return false;
            }
        }

        // Construct another instance off our class definition
        MultiBuff value = new MultiBuff(Class, entity);
        entity.Stats.AddBuff(value);
        return true;
    }

    public bool Execute(int instigatorId, EntityAlive entity)
    {
        return Execute(instigatorId, Class, entity, Chance, IsDebuffAction);
    }

    /// <summary>
    /// Creates an action for the buff class with the given name
    /// </summary>
    public static MultiBuffClassAction NewAction(string buffString)
    {
        // Throws rather than returning null, so an unknown buff name fails when the action is
        // defined.
        MultiBuffClassAction action = new MultiBuffClassAction();
        action.Class = MultiBuffClass.FindClass(buffString);
        if (action.Class == null)
        {
            throw new System.Exception("Buff named '" + buffString + "' does not exist!");
        }

        return action;
    }
}
