/*
 * Forces a stat's Value to a fixed number on every Apply while not immune, ignoring StackCount;
 * only mValue is saved beyond the base fields.
 */
using System.IO;



public class StatModifierSetValue : StatModifier
{
    // Persistent fields
    float  mValue;

    public StatModifierSetValue() { }

    public StatModifierSetValue(Stat stat, float value, BuffTimer timer, EnumBuffCategoryFlags categories, int uid) : base(stat, timer, categories, EnumStatModifierClassId.StatModifierSetValue, uid)
    {
        mValue = value;
    }

    public override void Apply(float dt, ulong worldTime, bool immune)
    {
        base.Apply(dt, worldTime, immune);
        if (!immune)
        {
            // This is an assignment rather than an addition, so repeated calls give the same
            // result and any earlier change to Value is overwritten.
            Stat.Value = mValue;
        }

    }

    public override void Write(BinaryWriter stream)
    {
        base.Write(stream);
        stream.Write(mValue);
    }

    public override void Read(BinaryReader stream, int version)
    {
        base.Read(stream, version);
        mValue = stream.ReadSingle();
    }

    public float Value { get { return mValue; } }
}
