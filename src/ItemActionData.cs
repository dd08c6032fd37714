/// <summary>
/// The state of one item action in an entity's hands: who holds it and when it was last used.
/// </summary>
public class ItemActionData
{
	public ItemActionData(EntityAlive _holder)
	{
		this.holder = _holder;
	}

	public EntityAlive holder;

	public float lastUseTime = float.MinValue;
}
