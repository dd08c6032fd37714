/// <summary>
/// Base of the creatures: a living entity.
/// </summary>
public abstract class EntityBase : EntityAlive
{
}
