/// <summary>
/// A block that lost its hold and falls.
/// </summary>
public class EntityFallingBlock : Entity2
{
}
