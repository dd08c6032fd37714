/// <summary>
/// Tile entity kinds; besides None they use fixed, non-contiguous codes from 5 to 11.
/// </summary>
public enum TileEntityType
{
    None,
    Loot = 5,
    Forge = 8,
    Campfire = 9,
    SecureLoot = 10,
    SecureDoor = 11
}
