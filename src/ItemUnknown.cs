/// <summary>
/// The item of an id that no block or item has (see ItemBase.LateInitAll).
/// </summary>
public class ItemUnknown : ItemBase
{
}
