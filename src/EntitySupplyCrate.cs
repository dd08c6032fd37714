/// <summary>
/// A crate of supplies dropped from the air.
/// </summary>
public class EntitySupplyCrate : Entity2
{
}
