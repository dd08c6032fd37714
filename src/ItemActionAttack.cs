/// <summary>
/// Attacking with the item: the damage it deals to entities and to blocks.
/// </summary>
public class ItemActionAttack : ItemAction
{
	public float DamageEntity;

	public float DamageBlock;

	public float GetEntityDamage()
	{
		return this.DamageEntity;
	}

	public float GetBlockDamage()
	{
		return this.DamageBlock;
	}
}
