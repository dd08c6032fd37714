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
}
