/// <summary>
/// The plane that flies over the world and drops a supply crate.
/// </summary>
public class EntitySupplyPlane : Entity2
{
}
