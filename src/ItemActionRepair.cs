/// <summary>
/// Repairing blocks with the item: how much damage one use repairs.
/// </summary>
public class ItemActionRepair : ItemAction
{
	public float RepairAmount;

	public float GetRepairAmount()
	{
		return this.RepairAmount;
	}
}
