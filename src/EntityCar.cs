/// <summary>
/// A car in the world.
/// </summary>
public class EntityCar : Entity2
{
}
