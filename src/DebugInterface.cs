/// <summary>
/// Singleton class used to globally define GodMode settings that multiple systems may need to monitor.
/// </summary>
public class DebugInterface
{
    static DebugInterface s_instance;

    public static DebugInterface Instance
    {
        // The instance is created on the first read of Instance; CheckInterface repeats the null
        // check, so a direct call also returns the stored object.
        get { return s_instance ?? CheckInterface(); }
    }

    static DebugInterface CheckInterface()
    {
        if (s_instance != null)
        {
            return s_instance;
        }

        // The stored object is a DebugInterfaceTemp, so calls through Instance reach any overrides
        // it has of the virtual members below.
        s_instance = new DebugInterfaceTemp();
        return s_instance;
    }

    public virtual void CheckAdditionalGameControls(World _world)
    {
    }

    public virtual bool IsDebugMenuEnabled()
    {
        return false;
    }

    public virtual void MoveGodMode(MovementInput movementInput, EntityAlive _entity)
    {
    }

    public virtual void GodModeMoveEntity(EntityAlive _entity, float _moveForward, float _moveStrafe)
    {
    }

    public virtual void GodModeMoveEntityFree(Entity2 _entity, float _mForward, float _mStrafe)
    {
    }

    /// <summary>
    /// The base answer is false; MultiBuffAction.Damage and Kill ask this through Instance and skip
    /// their effect when it is true.
    /// </summary>
    public virtual bool IsGodMode(EntityAlive _entity)
    {
        return false;
    }
}
