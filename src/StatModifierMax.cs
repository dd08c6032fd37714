/*
 * Raises a stat's maximum while the modifier lives. Each Apply adds value times the apply timer's
 * TimeFraction times StackCount into Stat.MaxModifier unless immune. Only mValue is saved beyond
 * the base fields, and after Read the apply timer is BuffTimer.Null.
 */
using System.IO;



public class StatModifierMax : StatModifier
{
    // Persistent fields
    float    mValue;
    BuffTimer mApplyTimer;

    public StatModifierMax() { }

    public StatModifierMax(Stat stat, float value, BuffTimer timer, BuffTimer applyTimer, EnumBuffCategoryFlags categories, int uid) : base(stat, timer, categories, EnumStatModifierClassId.StatModifierMax, uid)
    {
        mValue = value;
        // A null apply timer becomes BuffTimer.Null so Apply can tick it without checking.
        mApplyTimer = applyTimer != null ? applyTimer : BuffTimer.Null;
    }

    public override void Apply(float dt, ulong worldTime, bool immune)
    {
        base.Apply(dt, worldTime, immune);
        mApplyTimer.Tick(dt, worldTime);
        if (!immune)
        {
            // Example: value 20, StackCount 2 and TimeFraction 0.5 add 20.
            Stat.MaxModifier += mValue * mApplyTimer.TimeFraction * StackCount;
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
        mApplyTimer = BuffTimer.Null;
    }

    public float Value { get { return mValue; } }
}
