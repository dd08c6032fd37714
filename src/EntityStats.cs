/*
 * Holds an entity's five fixed stats, its buff list and its immunity flags. Tick advances each
 * buff, removes the expired ones, then ticks each stat with the current immunity. Adding a buff
 * and RemoveBuffAt each notify every registered IEntityBuffsChanged. When the call is not remote,
 * they also broadcast the change to the entity's trackers; a remote call skips the broadcast.
 */
using System.Collections.Generic;

/// <summary>
/// An entity's stats and the buffs that modify them; ticked by the entity each frame.
/// </summary>
public class EntityStats
{
	public EntityStats(EntityAlive _entity)
	{
		this.entity = _entity;
	}

	/// <summary>
	/// Ticks every buff, ends the expired ones, then lets the stats apply their modifiers.
	/// </summary>
	public void Tick(float _dt, ulong _worldTime)
	{
		// The index advances only when the buff stays, because a removal shifts the next buff into
		// slot i. With buffs A, B, C and B expired, i=1 removes B, C moves to slot 1 and is ticked
		// next.
		int i = 0;
		while (i < this.Buffs.Count)
		{
			Buff buff = this.Buffs[i];
			buff.Tick(_dt, _worldTime);
			if (buff.Expired)
			{
				buff.OnExpiry();
				// Passes InvalidEntityId as the excluded player.
				this.RemoveBuffAt(i, Entity2.InvalidEntityId, this.entity.isRemote);
			}
			else
			{
				i++;
			}
		}
		// The stats tick after the buffs, so they see this tick's buff set with the expired ones
		// already gone.
		this.Health.Tick(_dt, _worldTime, this.immunity);
		this.Stamina.Tick(_dt, _worldTime, this.immunity);
		this.Sickness.Tick(_dt, _worldTime, this.immunity);
		this.Gassiness.Tick(_dt, _worldTime, this.immunity);
		this.SpeedModifier.Tick(_dt, _worldTime, this.immunity);
	}

	public void AddBuff(Buff _buff)
	{
		// This overload takes remoteness from the entity.
		this.AddBuff(_buff, Entity2.InvalidEntityId, this.entity.isRemote);
	}

	/// <summary>
	/// Where the buff is not remote, the clients near the entity, bar the instigator's, are told of it.
	/// </summary>
	public void AddBuff(Buff _buff, int _exclPlayer, bool _isRemote)
	{
		// Duplicates are not checked: the same buff added twice sits in Buffs twice.
		this.Buffs.Add(_buff);
		for (int i = 0; i < this.buffChangedDelegates.Count; i++)
		{
			this.buffChangedDelegates[i].EntityBuffAdded(_buff);
		}
		if (!_isRemote)
		{
			this.entity.world.entitySpawner.BroadcastToTrackers(this.entity.entityId, _exclPlayer, new NetPackage_EntityStatBuff(this.entity, _exclPlayer, _buff, NetPackage_EntityStatBuff.BuffAction.Add));
		}
	}

	public void RemoveBuff(int _netId, int _exclPlayer, bool _isRemote)
	{
		for (int i = 0; i < this.Buffs.Count; i++)
		{
			// Only the first buff with that NetId is removed; an unknown NetId changes nothing.
			if (this.Buffs[i].NetId == _netId)
			{
				this.RemoveBuffAt(i, _exclPlayer, _isRemote);
				return;
			}
		}
	}

	private void RemoveBuffAt(int _index, int _exclPlayer, bool _isRemote)
	{
		Buff buff = this.Buffs[_index];
		// The buff leaves the list before the listeners hear of it and before Unlink runs, so they
		// see the list without it.
		this.Buffs.RemoveAt(_index);
		for (int i = 0; i < this.buffChangedDelegates.Count; i++)
		{
			this.buffChangedDelegates[i].EntityBuffRemoved(buff);
		}
		buff.Unlink();
		if (!_isRemote)
		{
			this.entity.world.entitySpawner.BroadcastToTrackers(this.entity.entityId, _exclPlayer, new NetPackage_EntityStatBuff(this.entity, _exclPlayer, buff, NetPackage_EntityStatBuff.BuffAction.Remove));
		}
	}

	public void AddBuffChangedDelegate(IEntityBuffsChanged _delegate)
	{
		this.buffChangedDelegates.Add(_delegate);
	}

	public Buff FindBuff(int _netId)
	{
		foreach (Buff buff in this.Buffs)
		{
			if (buff.NetId == _netId)
			{
				return buff;
			}
		}
		return null;
	}

	/// <summary>
	/// Removes the multi buffs of the class, each running its debuff follow-up first.
	/// </summary>
	public void Debuff(string _classId)
	{
		MultiBuff buff;
		// The search restarts after each removal until none is found, so every matching buff goes,
		// each after its own OnDebuffed.
		while ((buff = MultiBuff.FindExisingBuff(this, _classId)) != null)
		{
			buff.OnDebuffed();
			this.RemoveBuffAt(this.Buffs.IndexOf(buff), Entity2.InvalidEntityId, this.entity.isRemote);
		}
	}

	public void SetValue(string _name, float _value)
	{
		Stat stat = this.GetStat(_name);
		if (stat != null)
		{
			stat.Value = _value;
		}
	}

	public void ResetValue(string _name)
	{
		Stat stat = this.GetStat(_name);
		if (stat != null)
		{
			stat.Value = stat.OriginalValue;
		}
	}

	private Stat GetStat(string _name)
	{
		// Names must match exactly, so health matches but Health does not. An unknown name logs a
		// warning, and SetValue and ResetValue then do nothing.
		foreach (Stat stat in new Stat[] { this.Health, this.Stamina, this.Sickness, this.Gassiness, this.SpeedModifier })
		{
			if (stat.Name == _name)
			{
				return stat;
			}
		}
		Log.Warning("EntityStats: unknown stat '" + _name + "'");
		return null;
	}

	public void AddImmunity(EnumBuffCategoryFlags _categories)
	{
		// Immunity is a set of flags: adding ORs the categories in, and removing clears only the
		// given ones and leaves the others set.
		this.immunity |= _categories;
	}

	public void RemoveImmunity(EnumBuffCategoryFlags _categories)
	{
		this.immunity &= ~_categories;
	}

	public Stat Health = new Stat("health", 100f, 100f);

	public Stat Stamina = new Stat("stamina", 100f, 100f);

	public Stat Sickness = new Stat("sickness", 0f, 100f);

	public Stat Gassiness = new Stat("gassiness", 0f, 100f);

	public Stat SpeedModifier = new Stat("speedmodifier", 1f, 1f);

	public List<Buff> Buffs = new List<Buff>();

	private EntityAlive entity;

	private List<IEntityBuffsChanged> buffChangedDelegates = new List<IEntityBuffsChanged>();

	private EnumBuffCategoryFlags immunity;
}
