/// <summary>
/// A stag, an animal of the wild.
/// </summary>
public class EntityAnimalStag : EntityAlive
{
}
