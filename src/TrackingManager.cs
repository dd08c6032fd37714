/*
 * Keeps one EntityTracker per tracked entity and stores it twice: in an ordered set for iteration
 * and in a map keyed by entity id for lookup. Packages and transform updates are routed to the
 * tracker of a given entity. When an entity is added, it is tracked if its type matches a spawn
 * rule, which sets the tracking distance, update interval and motion flag. UpdateTrackers
 * refreshes each tracker's players, then has every other tracker check the players whose trackers
 * flagged a change. Removing a player drops it from all trackers before its own tracker is
 * removed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrackingManager
{
	public const int DefaultUpdateTicks = 3;

	private HashSetList<EntityTracker> trackers;

	private PathPointMap trackerMap;

	private World world;

	/// <summary>
	/// Each matching rule calls AddTracker, which ignores an entity id that is already tracked, so
	/// for a type matching several rules only the first in list order takes effect. The supply
	/// plane is the only entry that sends motion.
	/// </summary>
	private List<TrackingManager.SpawnRule> spawnRules = new List<TrackingManager.SpawnRule>
	{
		new TrackingManager.SpawnRule(typeof(EntityPlayer), int.MaxValue, 3, false),
		new TrackingManager.SpawnRule(typeof(Zombie), 80, 3, false),
		new TrackingManager.SpawnRule(typeof(EntityItem), 64, 3, false),
		new TrackingManager.SpawnRule(typeof(EntityFallingBlock), 64, 3, false),
		new TrackingManager.SpawnRule(typeof(EntityAnimalStag), 80, 3, false),
		new TrackingManager.SpawnRule(typeof(EntityAnimalRabbit), 64, 3, false),
		new TrackingManager.SpawnRule(typeof(EntityCar), 100, 3, false),
		new TrackingManager.SpawnRule(typeof(EntitySupplyCrate), 1200, 3, false),
		new TrackingManager.SpawnRule(typeof(EntitySupplyPlane), 1200, 3, true)
	};

	private List<EntityPlayer> playersToUpdate = new List<EntityPlayer>();

	public TrackingManager(World _world, int _v)
	{
		this.trackers = new HashSetList<EntityTracker>();
		this.trackerMap = new PathPointMap();
		this.world = _world;
	}

	public void UpdateTrackers()
	{
		// Cleared at the start of each call, so only players flagged in this pass are carried into
		// the second loop.
		this.playersToUpdate.Clear();
		for (int i = 0; i < this.trackers.list.Count; i++)
		{
			EntityTracker tracker = this.trackers.list[i];
			tracker.UpdateTrackingPlayers(this.world.playerEntities.dict);
			if (tracker.needsPlayerUpdate && tracker.trackedEntity is EntityPlayer)
			{
				this.playersToUpdate.Add((EntityPlayer)tracker.trackedEntity);
			}
		}
		// This runs only after every tracker has refreshed, so a flagged player is checked against
		// all trackers; skipping the player's own tracker keeps a player from tracking itself.
		for (int j = 0; j < this.playersToUpdate.Count; j++)
		{
			EntityPlayer entityPlayer = this.playersToUpdate[j];
			for (int k = 0; k < this.trackers.list.Count; k++)
			{
				EntityTracker otherTracker = this.trackers.list[k];
				if (otherTracker.trackedEntity != entityPlayer)
				{
					otherTracker.UpdateTrackingPlayer(entityPlayer);
				}
			}
		}
	}

	public void SendToTrackers(int _entityId, int _excludePlayer, Package _package)
	{
		// An entity with no tracker makes this a no-op.
		EntityTracker tracker = (EntityTracker)this.trackerMap.Get(_entityId);
		if (tracker != null)
		{
			tracker.SendToTrackingPlayers(_package, _excludePlayer);
		}
	}

	public void BroadcastToTrackers(int _entityId, int _excludePlayer, Package _package)
	{
		EntityTracker tracker = (EntityTracker)this.trackerMap.Get(_entityId);
		if (tracker != null)
		{
			tracker.BroadcastToTrackingPlayers(_package, _excludePlayer);
		}
	}

	public void OnEntityAdded(Entity2 _e)
	{
		foreach (TrackingManager.SpawnRule current in this.spawnRules)
		{
			if (current.EntityType.IsAssignableFrom(_e.GetType()))
			{
				this.AddTracker(_e, current.Distance, current.UpdateTicks, current.SendsMotion);
			}
			// For a player, every existing tracker except the player's own is asked to consider
			// the new player; this check sits inside the rule loop.
			if (_e is EntityPlayer)
			{
				EntityPlayer entityPlayer = (EntityPlayer)_e;
				for (int i = 0; i < this.trackers.list.Count; i++)
				{
					EntityTracker tracker = this.trackers.list[i];
					if (tracker.trackedEntity != entityPlayer)
					{
						tracker.UpdateTrackingPlayer(entityPlayer);
					}
				}
			}
		}
	}

	public void TrackEntity(Entity2 _e, int _d, int _t)
	{
		this.AddTracker(_e, _d, _t, false);
	}

	public void AddTracker(Entity2 _e, int _distance, int _t, bool _upd)
	{
		// The id check stops duplicate trackers from being added. Both collections are updated
		// together so they stay consistent, and the new tracker is offered all current players at
		// once.
		if (!this.trackerMap.ContainsKey(_e.entityId))
		{
			EntityTracker tracker = new EntityTracker(_e, _distance, _t, _upd);
			this.trackers.Add(tracker);
			this.trackerMap.Put(_e.entityId, tracker);
			tracker.AddTrackingPlayers(this.world.playerEntities.dict);
		}
	}

	public void RemoveEntity(Entity2 _e)
	{
		// A leaving player is first removed from every tracker's set of watching players.
		if (_e is EntityPlayer)
		{
			EntityPlayer entityPlayer = (EntityPlayer)_e;
			for (int i = 0; i < this.trackers.list.Count; i++)
			{
				EntityTracker tracker = this.trackers.list[i];
				tracker.RemoveTrackingPlayer(entityPlayer);
			}
		}
		// Removing from the map returns the tracker, which is then taken out of the list and
		// cleared from every player still tracking it.
		EntityTracker removedTracker = (EntityTracker)this.trackerMap.Remove(_e.entityId);
		if (removedTracker != null)
		{
			this.trackers.Remove(removedTracker);
			removedTracker.RemoveFromAllPlayers();
		}
	}

	public void UpdateTrackedTransform(Entity2 _e, Vector3 _pos, Vector3 _rot)
	{
		// Stores the encoded position and rotation on the tracker; entities without a tracker are
		// ignored.
		EntityTracker tracker = (EntityTracker)this.trackerMap.Get(_e.entityId);
		if (tracker != null)
		{
			tracker.encodedPosition = EntityTracker.EncodeVector(_pos);
			tracker.encodedRotation = EntityTracker.EncodeVector(_rot);
		}
	}

    /// <summary>
    /// A spawn rule gives the entity type it matches, the tracking distance, the update interval in
    /// ticks, and whether motion is sent.
    /// </summary>
    private struct SpawnRule
    {
        public System.Type EntityType;
        public int Distance;
        public int UpdateTicks;
        public bool SendsMotion;

        public SpawnRule(System.Type _eType, int _distance, int _update, bool _motion)
        {
            EntityType = _eType;
            Distance = _distance;
            UpdateTicks = _update;
            SendsMotion = _motion;
        }
    }
}
