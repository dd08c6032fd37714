/// <summary>
/// These queries always report not destroyed and no owner.
/// </summary>
public abstract class EntityCreature : EntityBase
{
    //for external access of entity state
    public bool IsDestroyed() { return false; }
    public EntityAlive GetOwner() { return null; }
}
