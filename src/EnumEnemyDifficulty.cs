/// <summary>
/// Enemy difficulty levels: Normal is 0, the default, and Feral is 1.
/// </summary>
public enum EnumEnemyDifficulty
{
	Normal,
	Feral
}
