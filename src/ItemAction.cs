using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What an item does when used or attacked with; BuffActions are the buffs it may give.
/// </summary>
public class ItemAction
{
	public List<MultiBuffClassAction> BuffActions;

	// Seconds between two uses, and how far it reaches.
	public float Delay = 0.5f;

	public float Range = 2f;

	/// <summary>
	/// Reads the action's settings from the item's properties under its prefix ("Action0.Delay"); Buff names
	/// the buffs of buffs.xml it gives (comma-separated), Buff_chance the chance of each (1 if not given).
	/// </summary>
	public virtual void ReadFrom(DynamicProperties _properties, string _prefix)
	{
		if (_properties.Values.ContainsKey(_prefix + "Buff"))
		{
			this.BuffActions = new List<MultiBuffClassAction>();
			string[] names = _properties.Values[_prefix + "Buff"].Split(',');
			string[] chances = _properties.Values.ContainsKey(_prefix + "Buff_chance") ? _properties.Values[_prefix + "Buff_chance"].Split(',') : new string[0];
			for (int i = 0; i < names.Length; i++)
			{
				MultiBuffClassAction action = MultiBuffClassAction.NewAction(names[i].Trim());
				action.Chance = (i < chances.Length) ? GameUtils.ParseFloat(chances[i]) : 1f;
				this.BuffActions.Add(action);
			}
		}
		if (_properties.Values.ContainsKey(_prefix + "Delay"))
		{
			this.Delay = GameUtils.ParseFloat(_properties.Values[_prefix + "Delay"]);
		}
		if (_properties.Values.ContainsKey(_prefix + "Range"))
		{
			this.Range = GameUtils.ParseFloat(_properties.Values[_prefix + "Range"]);
		}
	}

	public bool IsReady(ItemActionData _data)
	{
		return Time.time - _data.lastUseTime >= this.Delay;
	}

	// The entity gets the action's buffs, each by its chance.
	protected void ExecuteBuffActions(int _instigatorId, EntityAlive _entity)
	{
		for (int i = 0; this.BuffActions != null && i < this.BuffActions.Count; i++)
		{
			this.BuffActions[i].Execute(_instigatorId, _entity);
		}
	}

	/// <summary>
	/// Pressed (false) it acts, released (true) it ends; this base notes when it was used.
	/// </summary>
	public virtual void ExecuteAction(ItemActionData _data, bool _bReleased)
	{
		if (!_bReleased)
		{
			_data.lastUseTime = Time.time;
		}
	}
}
