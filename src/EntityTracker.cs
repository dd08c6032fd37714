using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tracks one entity for TrackingManager: the players within its distance (on x and z) have it on
/// their clients, which are sent its spawn when they come near, its place every few ticks while
/// it moves, and its removal when they go away.
/// </summary>
public class EntityTracker
{
	public Entity2 trackedEntity;

	/// <summary>
	/// The tracked player moved so far since the last look that the other trackers look at it again.
	/// </summary>
	public bool needsPlayerUpdate;

	/// <summary>
	/// The place and rotation the clients have, in 32ths of a block and of a degree.
	/// </summary>
	public Vector3i encodedPosition;

	public Vector3i encodedRotation;

	private int distance;

	private int updateTicks;

	private bool sendsMotion;

	private int ticks;

	private Vector3 lastLookPosition;

	private bool looked;

	private HashSet<EntityPlayer> trackingPlayers = new HashSet<EntityPlayer>();

	public EntityTracker(Entity2 _e, int _distance, int _updateTicks, bool _sendsMotion)
	{
		this.trackedEntity = _e;
		this.distance = _distance;
		this.updateTicks = _updateTicks;
		this.sendsMotion = _sendsMotion;
		this.encodedPosition = EntityTracker.EncodeVector(_e.position);
		this.encodedRotation = EntityTracker.EncodeVector(_e.rotation);
	}

	public static Vector3i EncodeVector(Vector3 _v)
	{
		return new Vector3i(Mathf.FloorToInt(_v.x * 32f), Mathf.FloorToInt(_v.y * 32f), Mathf.FloorToInt(_v.z * 32f));
	}

	/// <summary>
	/// Each tick: after 16 blocks of movement the players are looked at again; every updateTicks
	/// ticks a changed place (and, if it sends motion, the motion) goes to the tracking players.
	/// </summary>
	public void UpdateTrackingPlayers(Dictionary<int, EntityPlayer> _players)
	{
		this.needsPlayerUpdate = false;
		if (!this.looked || (this.trackedEntity.position - this.lastLookPosition).sqrMagnitude > 256f)
		{
			this.looked = true;
			this.lastLookPosition = this.trackedEntity.position;
			this.needsPlayerUpdate = true;
			this.AddTrackingPlayers(_players);
		}
		if (++this.ticks % this.updateTicks != 0)
		{
			return;
		}
		Vector3i pos = EntityTracker.EncodeVector(this.trackedEntity.position);
		Vector3i rot = EntityTracker.EncodeVector(this.trackedEntity.rotation);
		if (pos != this.encodedPosition || rot != this.encodedRotation)
		{
			this.encodedPosition = pos;
			this.encodedRotation = rot;
			this.SendToTrackingPlayers(new NetPackage_EntityPosAndRot(this.trackedEntity), Entity2.InvalidEntityId);
		}
		if (this.sendsMotion)
		{
			this.SendToTrackingPlayers(new NetPackage_EntityVelocity(this.trackedEntity), Entity2.InvalidEntityId);
		}
	}

	public void AddTrackingPlayers(Dictionary<int, EntityPlayer> _players)
	{
		foreach (EntityPlayer player in _players.Values)
		{
			this.UpdateTrackingPlayer(player);
		}
	}

	/// <summary>
	/// A player that came within the distance gets the entity, one that left it loses it.
	/// </summary>
	public void UpdateTrackingPlayer(EntityPlayer _player)
	{
		if (_player == this.trackedEntity)
		{
			return;
		}
		Vector3 d = _player.position - this.trackedEntity.position;
		bool near = Mathf.Abs(d.x) <= this.distance && Mathf.Abs(d.z) <= this.distance;
		if (near && this.trackingPlayers.Add(_player))
		{
			EntityTracker.send(_player, new NetPackage_EntitySpawn(this.trackedEntity));
		}
		else if (!near && this.trackingPlayers.Remove(_player))
		{
			EntityTracker.send(_player, new NetPackage_EntityRemove(this.trackedEntity.entityId));
		}
	}

	/// <summary>
	/// The player left the game; its client is gone, so nothing is sent.
	/// </summary>
	public void RemoveTrackingPlayer(EntityPlayer _player)
	{
		this.trackingPlayers.Remove(_player);
	}

	public void RemoveFromAllPlayers()
	{
		foreach (EntityPlayer player in this.trackingPlayers)
		{
			EntityTracker.send(player, new NetPackage_EntityRemove(this.trackedEntity.entityId));
		}
		this.trackingPlayers.Clear();
	}

	public void SendToTrackingPlayers(Package _package, int _excludePlayer)
	{
		foreach (EntityPlayer player in this.trackingPlayers)
		{
			if (player.entityId != _excludePlayer)
			{
				EntityTracker.send(player, _package);
			}
		}
	}

	/// <summary>
	/// As SendToTrackingPlayers, and to the tracked entity's own client if it is a player.
	/// </summary>
	public void BroadcastToTrackingPlayers(Package _package, int _excludePlayer)
	{
		this.SendToTrackingPlayers(_package, _excludePlayer);
		if (this.trackedEntity is EntityPlayer && this.trackedEntity.entityId != _excludePlayer)
		{
			EntityTracker.send((EntityPlayer)this.trackedEntity, _package);
		}
	}

	private static void send(EntityPlayer _player, Package _package)
	{
		SingletonMonoBehaviour<ConnectionManager>.Instance.SendToConnectedClients(_player.entityId, 1, _package);
	}
}
