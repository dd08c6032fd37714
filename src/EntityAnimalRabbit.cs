/// <summary>
/// A rabbit, an animal of the wild.
/// </summary>
public class EntityAnimalRabbit : EntityAlive
{
}
