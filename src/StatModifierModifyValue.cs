/*
 * Adds a flat amount to a stat's ValueModifier on every Apply, scaled by stack count and skipped
 * while immune; mValue is its only saved state beyond the base.
 */
using System.IO;



public class StatModifierModifyValue : StatModifier
{
    float mValue;

    public StatModifierModifyValue() { }

    public StatModifierModifyValue(Stat stat, float value, BuffTimer timer, EnumBuffCategoryFlags categories, int uid) : base(stat, timer, categories, EnumStatModifierClassId.StatModifierModifyValue, uid)
    {
        mValue = value;
    }

    public override void Apply(float dt, ulong worldTime, bool immune)
    {
        base.Apply(dt, worldTime, immune);
        if (!immune)
        {
            // With value 5 and StackCount 3, each Apply adds 15.
            Stat.ValueModifier += mValue * StackCount;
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
