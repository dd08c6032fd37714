/// <summary>
/// Eating or drinking the item: what it adds to each of the player's stats.
/// </summary>
public class ItemActionEat : ItemAction
{
	public int GainHealth;

	public int GainStamina;

	public int GainFood;

	public int GainWater;

	public int GainSickness;

	public int GainGas;

	/// <summary>
	/// Reads the gains (Action1.Gain_health, _stamina, _food, _water, _sickness, _gas).
	/// </summary>
	public override void ReadFrom(DynamicProperties _properties, string _prefix)
	{
		base.ReadFrom(_properties, _prefix);
		this.GainHealth = ItemActionEat.gain(_properties, _prefix + "Gain_health");
		this.GainStamina = ItemActionEat.gain(_properties, _prefix + "Gain_stamina");
		this.GainFood = ItemActionEat.gain(_properties, _prefix + "Gain_food");
		this.GainWater = ItemActionEat.gain(_properties, _prefix + "Gain_water");
		this.GainSickness = ItemActionEat.gain(_properties, _prefix + "Gain_sickness");
		this.GainGas = ItemActionEat.gain(_properties, _prefix + "Gain_gas");
	}

	private static int gain(DynamicProperties _properties, string _name)
	{
		return _properties.Values.ContainsKey(_name) ? int.Parse(_properties.Values[_name]) : 0;
	}

	/// <summary>
	/// Eaten, when pressed: the gains are added to the holder's stats, up to each one's maximum, the holder
	/// gets the action's buffs, and one item of the held stack is used up.
	/// </summary>
	public override void ExecuteAction(ItemActionData _data, bool _bReleased)
	{
		if (_bReleased)
		{
			return;
		}
		base.ExecuteAction(_data, _bReleased);
		EntityAlive holder = _data.holder;
		ItemActionEat.add(holder.Stats.Health, this.GainHealth);
		ItemActionEat.add(holder.Stats.Stamina, this.GainStamina);
		ItemActionEat.add(holder.Stats.Sickness, this.GainSickness);
		ItemActionEat.add(holder.Stats.Gassiness, this.GainGas);
		if (holder is EntityPlayer)
		{
			ItemActionEat.add(((EntityPlayer)holder).foodLevel, this.GainFood);
			ItemActionEat.add(((EntityPlayer)holder).waterLevel, this.GainWater);
		}
		this.ExecuteBuffActions(holder.entityId, holder);
		holder.inventory.DecHoldingItem(1);
	}

	private static void add(Stat _stat, int _gain)
	{
		_stat.Value = UnityEngine.Mathf.Clamp(_stat.Value + _gain, 0f, _stat.Max);
	}
}
