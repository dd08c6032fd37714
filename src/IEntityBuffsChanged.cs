/// <summary>
/// Tells a listener when a buff is added to or removed from an entity.
/// </summary>
public interface IEntityBuffsChanged
{
    void EntityBuffAdded(Buff _buff);

    void EntityBuffRemoved(Buff _buff);
}
