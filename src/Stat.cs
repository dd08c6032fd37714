using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One of an entity's stats: a value up to a max, changed each tick by the stat modifiers of its buffs.
/// </summary>
public class Stat
{
	public Stat(string _name, float _value, float _baseMax)
	{
		this.Name = _name;
		this.Value = _value;
		this.OriginalValue = _value;
		this.BaseMax = _baseMax;
	}

	public void AddModifier(StatModifier _modifier)
	{
		this.modifiers.Add(_modifier);
	}

	public void RemoveModifier(StatModifier _modifier)
	{
		this.modifiers.Remove(_modifier);
	}

	/// <summary>
	/// Modifiers rebuild MaxModifier and ValueModifier each tick; expired ones are detached.
	/// </summary>
	public void Tick(float _dt, ulong _worldTime, EnumBuffCategoryFlags _immunity)
	{
		this.MaxModifier = 0f;
		this.ValueModifier = 0f;
		int i = 0;
		while (i < this.modifiers.Count)
		{
			StatModifier modifier = this.modifiers[i];
			modifier.Apply(_dt, _worldTime, (modifier.Categories & _immunity) != EnumBuffCategoryFlags.None);
			if (modifier.Expired)
			{
				this.modifiers.RemoveAt(i);
				modifier.Stat = null;
			}
			else
			{
				i++;
			}
		}
		this.Value = Mathf.Clamp(this.Value, 0f, this.Max);
	}

	// How full the stat is, from 0 to 1.
	public float GetLifeLevelPrecentage()
	{
		return this.Value / this.Max;
	}

	public float Max
	{
		get
		{
			return this.BaseMax + this.MaxModifier;
		}
	}

	public string Name;

	public float Value;

	public float OriginalValue;

	public float BaseMax;

	public float MaxModifier;

	public float ValueModifier;

	private List<StatModifier> modifiers = new List<StatModifier>();
}
