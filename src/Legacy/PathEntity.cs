namespace Legacy
{
	public class PathEntity
	{
	}
}
