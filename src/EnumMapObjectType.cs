public enum EnumMapObjectType
{
	Unspecified,
	SleepingBag,
	StartPoint,
	Backpack,
	Prefab,
	EntitySpawner,
	MapMarker,
	Player,
	DroppedBackpack,
	/// <summary>
	/// Last is 9, one past the final real type.
	/// </summary>
	Last
}
