/// <summary>
/// Byte-sized simple RPC types, with item activation as the only value.
/// </summary>
public enum SimpleRPCType : byte
{
    OnActivateItem
}
