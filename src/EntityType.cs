/// <summary>
/// Broad entity kinds, where Unknown is 0 and so is the default.
/// </summary>
public enum EntityType
{
	Unknown,
	Player,
	Zombie,
	Animal,
}
