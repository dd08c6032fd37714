using UnityEngine;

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

	public override void ReadFrom(DynamicProperties _properties, string _prefix)
	{
		base.ReadFrom(_properties, _prefix);
		if (_properties.Values.ContainsKey(_prefix + "Repair_amount"))
		{
			this.RepairAmount = GameUtils.ParseFloat(_properties.Values[_prefix + "Repair_amount"]);
		}
	}

	/// <summary>
	/// Used, when pressed: the damage of the block the holder looks at within Range goes down by
	/// RepairAmount.
	/// </summary>
	public override void ExecuteAction(ItemActionData _data, bool _bReleased)
	{
		EntityAlive holder = _data.holder;
		if (_bReleased || !Voxel.Raycast(holder.world, holder.GetLookRay(), this.Range, 255, 0f))
		{
			return;
		}
		base.ExecuteAction(_data, _bReleased);
		BlockValue bv = Voxel.voxelRayHitInfo.hit.blockValue;
		if (bv.damage > 0)
		{
			bv.damage = (byte)Mathf.Max(0f, bv.damage - this.RepairAmount);
			holder.world.SetBlockRPC(Voxel.voxelRayHitInfo.hit.blockPos, bv);
		}
	}
}
