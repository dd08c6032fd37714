/*
 * Implements a buff driven by a MultiBuffClass definition: the constructor picks a timer from the
 * class or its modifiers' durations, attaches one stat modifier per class modifier to the entity's
 * stats, and creates the class's actions. Tick runs the actions after the base timer and modifier
 * pruning, while Stack and Extend refresh an existing buff in place. The class is saved by its Id
 * string in both the save stream and the network blob, and is looked up again with
 * MultiBuffClass.FindClass when read.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;

public sealed class MultiBuff : Buff
{
	public MultiBuff()
	{
	}
		
	/// <summary>
	/// The base receives a null timer, so the buff starts with BuffTimer.Null and keeps it when no
	/// duration applies, never expiring on its own.
	/// </summary>
	public MultiBuff(MultiBuffClass buffClass, EntityAlive entity) : base(entity, null, buffClass.CategoryFlags, EnumBuffClassId.MultiBuff)
	{
		this.stackCount = 1;
		this.buffClass = buffClass;
		// Automatic mode sums every modifier's durations, and a positive integer total wins over
		// the float total; e.g. float durations 5 and 10 with no integer ones give a
		// BuffTimerDuration of 15.
		if (buffClass.DurationMode == MultiBuffClass.EnumDurationMode.Automatic)
		{
			float num = 0f;
			int num2 = 0;
			foreach (MultiBuffClass.Modifier modifier in buffClass.Modifiers)
			{
				num += modifier.ModifierFDuration;
				num2 += modifier.ModifierIDuration;
			}
			if (num2 > 0)
			{
				base.ReplaceTimer(new BuffTimerScheduled(entity.gameState.gameTime, num2));
			}
			else if (num > 0f)
			{
				base.ReplaceTimer(new BuffTimerDuration(num));
			}
			// Only the automatic branch clears the flag here.
			this.NetDirty = false;
		}
		else if (buffClass.FDuration > 0f)
		{
			base.ReplaceTimer(new BuffTimerDuration(buffClass.FDuration));
		}
		else if (buffClass.IDuration > 0)
		{
			base.ReplaceTimer(new BuffTimerScheduled(entity.gameState.gameTime, buffClass.IDuration));
		}

		foreach (MultiBuffClass.Modifier modifier2 in buffClass.Modifiers)
		{
			this.AddModifier(modifier2);
		}
		// Each action is stamped with the current game time.
		if (!buffClass.Actions.IsEmpty<string>())
		{
			this.actions = new List<MultiBuffAction>();
			foreach (string name in buffClass.Actions)
			{
				MultiBuffAction item = new MultiBuffAction(entity.gameState.gameTime, name);
				this.actions.Add(item);
			}
		}
	}

	/// <summary>
	/// Base Tick runs first, so the timer and expired modifiers are updated before the actions see
	/// the buff; completed actions are removed in place with the same index rule as the base
	/// modifier loop.
	/// </summary>
	public override void Tick(float dt, ulong worldTime)
	{
		base.Tick(dt, worldTime);
		if (this.actions != null)
		{
			int i = 0;
			while (i < this.actions.Count)
			{
				MultiBuffAction multiBuffAction = this.actions[i];
				multiBuffAction.Execute(this, dt, worldTime);
				if (multiBuffAction.IsComplete)
				{
					this.actions.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
		}
	}

	/// <summary>
	/// Refuses once stackCount reaches StackMax; with StackMax 3, two calls succeed and the third
	/// returns false with nothing changed. A live modifier gets its stack count raised and its
	/// timer reset, while a modifier already pruned on expiry is attached anew.
	/// </summary>
	public bool Stack()
	{
		if (this.stackCount < this.buffClass.StackMax)
		{
			this.stackCount++;
			foreach (MultiBuffClass.Modifier modifier in this.buffClass.Modifiers)
			{
				StatModifier statModifier = base.FindModifier(modifier.ModifierUID);
				if (statModifier != null)
				{
					statModifier.StackCount++;
					statModifier.Timer.Reset();
				}
				else
				{
					this.AddModifier(modifier);
				}
			}
			return true;
		}
		return false;
	}

	public void Extend()
	{
		this.NetDirty = true;
		if (this.buffClass.DurationMode == MultiBuffClass.EnumDurationMode.Automatic)
		{
			float num = 0f;
			int num2 = 0;
			foreach (MultiBuffClass.Modifier modifier in this.buffClass.Modifiers)
			{
				num += modifier.ModifierFDuration;
				num2 += modifier.ModifierIDuration;
			}
			// The casts follow the constructor's choice, so they rely on the timer being a
			// BuffTimerScheduled for integer durations and a BuffTimerDuration for float ones.
			if (num2 > 0)
			{
				(this.Timer as BuffTimerScheduled).Extend(num2);
			}
			else if (num > 0f)
			{
				(this.Timer as BuffTimerDuration).Extend(num);
			}
		}
		else if (this.buffClass.FDuration > 0f)
		{
			(this.Timer as BuffTimerDuration).Extend(this.buffClass.FDuration);
		}
		else if (this.buffClass.IDuration > 0)
		{
			(this.Timer as BuffTimerScheduled).Extend(this.buffClass.IDuration);
		}
		// Only modifiers still live are extended, each by its own duration from the class, float
		// first.
		foreach (MultiBuffClass.Modifier modifier2 in this.buffClass.Modifiers)
		{
			StatModifier statModifier = base.FindModifier(modifier2.ModifierUID);
			if (statModifier != null)
			{
				if (modifier2.ModifierFDuration > 0f)
				{
					(statModifier.Timer as BuffTimerDuration).Extend(modifier2.ModifierFDuration);
				}
				else if (modifier2.ModifierIDuration > 0)
				{
					(statModifier.Timer as BuffTimerScheduled).Extend(modifier2.ModifierIDuration);
				}
			}
		}
	}

	public bool CanStack
	{
		get
		{
			return this.stackCount < this.buffClass.StackMax;
		}
	}

	/// <summary>
	/// The float duration takes priority for the modifier's timer, and with neither duration the
	/// timer stays null; the apply-time timer is built for every modifier, but only the Max type
	/// receives it.
	/// </summary>
	public void AddModifier(MultiBuffClass.Modifier modifier)
	{
		Stat stat = null;
		switch (modifier.TargetStat)
		{
			case EnumMultiBuffModifier.Health:
				stat = this.Entity.Stats.Health;
				break;

			case EnumMultiBuffModifier.Stamina:
				stat = this.Entity.Stats.Stamina;
				break;

			case EnumMultiBuffModifier.Sickness:
				stat = this.Entity.Stats.Sickness;
				break;

			case EnumMultiBuffModifier.Gassiness:
				stat = this.Entity.Stats.Gassiness;
				break;

			case EnumMultiBuffModifier.SpeedModifier:
				stat = this.Entity.Stats.SpeedModifier;
				break;
		}
		StatModifier statModifier = null;
		BuffTimer buffTimer = null;
		if (modifier.ModifierFDuration > 0f)
		{
			buffTimer = new BuffTimerDuration(modifier.ModifierFDuration);
		}
		else if (modifier.ModifierIDuration > 0)
		{
			buffTimer = new BuffTimerScheduled(this.Entity.gameState.gameTime, modifier.ModifierIDuration);
		}
		BuffTimer buffTimer2 = null;
		if (modifier.ModifierApplyTime > 0f)
		{
			buffTimer2 = new BuffTimerDuration(modifier.ModifierApplyTime);
		}
		switch (modifier.TypeOfModifier)
		{
			case EnumMultiBuffModifierType.Max:
				statModifier = new StatModifierMax(stat, modifier.ModifierValue, buffTimer, buffTimer2, modifier.CategoryFlags, modifier.ModifierUID);
				break;
			case EnumMultiBuffModifierType.ValueOT:
				statModifier = new StatModifierValueOT(stat, modifier.ModifierValue, modifier.ModifierFrequency, buffTimer, modifier.CategoryFlags, modifier.ModifierUID);
				break;
			case EnumMultiBuffModifierType.ModifyValue:
				statModifier = new StatModifierModifyValue(stat, modifier.ModifierValue, buffTimer, modifier.CategoryFlags, modifier.ModifierUID);
				break;
			case EnumMultiBuffModifierType.SetValue:
				statModifier = new StatModifierSetValue(stat, modifier.ModifierValue, buffTimer, modifier.CategoryFlags, modifier.ModifierUID);
				break;
		}
		// Adding it to the managed list as well lets Unlink take it off the stat later.
		stat.AddModifier(statModifier);
		this.AddManagedModifier(statModifier);
	}

	/// <summary>
	/// Runs only for entities that are not remote; the follow-up class named by ExpiryBuff is
	/// applied with ExpiryBuffChance when it exists, and an unknown name is ignored.
	/// </summary>
	public override void OnExpiry()
	{
		if (this.Entity.isRemote)
		{
			return;
		}
		if (this.buffClass.ExpiryBuff != null)
		{
			MultiBuffClass multiBuffClass = MultiBuffClass.FindClass(this.buffClass.ExpiryBuff);
			if (multiBuffClass != null)
			{
				MultiBuffClassAction.Execute(this.Entity.entityId, multiBuffClass, this.Entity, this.buffClass.ExpiryBuffChance, false);
			}
		}
	}

	/// <summary>
	/// Same pattern as OnExpiry, using the debuff follow-up class and its chance.
	/// </summary>
	public void OnDebuffed()
	{
		if (this.Entity.isRemote)
		{
			return;
		}
		if (this.buffClass.DebuffBuff != null)
		{
			MultiBuffClass multiBuffClass = MultiBuffClass.FindClass(this.buffClass.DebuffBuff);
			if (multiBuffClass != null)
			{
				MultiBuffClassAction.Execute(this.Entity.entityId, multiBuffClass, this.Entity, this.buffClass.DebuffBuffChance, false);
			}
		}
	}

	/// <summary>
	/// Actions are told about the removal before base Unlink detaches the modifiers.
	/// </summary>
	public override void Unlink()
	{
		if (this.actions != null)
		{
			foreach (MultiBuffAction multiBuffAction in this.actions)
			{
				multiBuffAction.OnBuffRemoved(this.Entity);
			}
		}
		base.Unlink();
	}

	public override void WriteBlob(BinaryWriter stream)
	{
		base.WriteBlob(stream);
		stream.Write(this.buffClass.Id);
	}

	/// <summary>
	/// The blob carries no stack count, so it restarts at 1; an unknown class id throws.
	/// </summary>
	public override void ParseBlob(Buff.NetBlob blob)
	{
		base.ParseBlob(blob);
		MultiBuff.NetBlob netBlob = blob as MultiBuff.NetBlob;
		this.buffClass = MultiBuffClass.FindClass(netBlob.MultiBuffClassId);
		this.stackCount = 1;
		if (this.buffClass == null)
		{
			throw new NullReferenceException();
		}
	}

	/// <summary>
	/// After the base save layout come the class Id and an int count of actions, each action
	/// writing itself; Read takes these in the same order.
	/// </summary>
	public override void Write(BinaryWriter stream)
	{
		base.Write(stream);
		stream.Write(this.buffClass.Id);

		stream.Write((this.actions != null) ? this.actions.Count : 0);
		if (this.actions != null)
		{
			foreach (MultiBuffAction multiBuffAction in this.actions)
			{
				multiBuffAction.Write(stream);
			}
		}
	}

	public override void Read(BinaryReader stream, int version, Dictionary<ushort, StatModifier> idTable)
	{
		base.Read(stream, version, idTable);

		// Version 1 stored the timer here as two floats; a duration of zero or less keeps the Null
		// timer set by base Read.
		if (version == 1)
		{
			float time = stream.ReadSingle();
			float duration = stream.ReadSingle();
			if (duration > 0f)
			{
				base.ReplaceTimer(new BuffTimerDuration(time, duration));
			}
		}


		string className = stream.ReadString();
		this.buffClass = MultiBuffClass.FindClass(className);
		if (this.buffClass == null)
		{
			throw new NullReferenceException();
		}
		// Actions are part of the layout only from version 2 on.
		if (version > 1)
		{
			int num = stream.ReadInt32();
			if (num > 0)
			{
				this.actions = new List<MultiBuffAction>();
				for (int i = 0; i < num; i++)
				{
					MultiBuffAction multiBuffAction = MultiBuffAction.Read(stream);
					this.actions.Add(multiBuffAction);
				}
			}
			else
			{
				this.actions = null;
			}
		}
		else
		{
			this.actions = null;
		}
	}

	public override string Description
	{
		get
		{
			return (this.buffClass != null && this.buffClass.Description != null) ? this.buffClass.Description : "<NULL BUFF DESCRIPTION>";
		}
	}

	public override string Name
	{
		get
		{
			return (this.buffClass != null && this.buffClass.Name != null) ? this.buffClass.Name : "<NULL BUFF NAME>";
		}
	}

	public override string Icon
	{
		get
		{
			return (this.buffClass != null) ? this.buffClass.Icon : null;
		}
	}

	public MultiBuffClass MultiBuffClass
	{
		get
		{
			return this.buffClass;
		}
	}

	/// <summary>
	/// Returns the first MultiBuff in the stats whose class Id equals classId, or null.
	/// </summary>
	public static MultiBuff FindExisingBuff(EntityStats stats, string classId)
	{
		foreach (Buff buff in stats.Buffs)
		{
			MultiBuff multiBuff = buff as MultiBuff;
			if (multiBuff != null && multiBuff.buffClass != null && multiBuff.buffClass.Id == classId)
			{
				return multiBuff;
			}
		}
		return null;
	}

	/// <summary>
	/// Set to 1 by the constructor and ParseBlob; Write does not save it, so Read leaves it at 0.
	/// </summary>
	private int stackCount;

	private MultiBuffClass buffClass;

	private List<MultiBuffAction> actions;

	/// <summary>
	/// Adds the class Id string that MultiBuff.WriteBlob writes after the base network fields.
	/// </summary>
	public sealed class NetBlob : Buff.NetBlob
	{
		public NetBlob()
		{
		}

		public override void Read(BinaryReader stream, int version)
		{
			base.Read(stream, version);
			this.MultiBuffClassId = stream.ReadString();
		}

		public string MultiBuffClassId;
	}
}
