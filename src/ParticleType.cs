/// <summary>
/// Byte-sized particle type with a single Dynamic kind.
/// </summary>
public enum ParticleType : byte
{
    Dynamic
}
