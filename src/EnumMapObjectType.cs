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
	/// <summary>
	/// Last is 8, one past the final real type.
	/// </summary>
	Last
}
