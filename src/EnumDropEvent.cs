/// <summary>
/// Drop event kinds numbered 0 to 2, with Destroy first.
/// </summary>
public enum EnumDropEvent
{
	Destroy,
	Fall,
	Harvest
}
