public enum EnumMapObjectType
{
	Unspecified,
	SleepingBag,
	StartPoint,
	Backpack,
	Prefab,
	EntitySpawner,
	MapMarker,
	/// <summary>
	/// Last is 7, one past the final real type.
	/// </summary>
	Last
}
