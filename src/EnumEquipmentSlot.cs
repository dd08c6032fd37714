/// <summary>
/// Seven equipment slots, where Count and None share 7, so None sits one past the last slot.
/// </summary>
public enum EnumEquipmentSlot
{
	Head,
	Eyes,
	Face,
	Chest,
	Hands,
	Legs,
	Feet,
	Count,

	None = Count
}
