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
	/// Reads the action's settings from the item's properties under its prefix ("Action0.Delay").
	/// </summary>
	public virtual void ReadFrom(DynamicProperties _properties, string _prefix)
	{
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
