/*
 * Changes a stat's Value by a fixed step at a regular interval. Apply accumulates elapsed time and
 * applies one step per full period, scaled by stack count. The leftover time is saved with the
 * value and frequency, so a loaded modifier resumes partway through its period.
 */
using System.IO;



public class StatModifierValueOT : StatModifier
{
    // Persistent fields
    float mValue;
    float mFrequency;
    float mElapsed;

    public StatModifierValueOT() { }

    public StatModifierValueOT(Stat stat, float value, float frequency, BuffTimer timer, EnumBuffCategoryFlags categories, int uid) : base(stat, timer, categories, EnumStatModifierClassId.StatModifierValueOT, uid)
    {
        mValue = value;
        // A zero or negative frequency becomes 1.0 so the loop in Apply can finish.
        mFrequency = frequency > 0 ? frequency : 1.0f;
        mElapsed = 0;
    }

    public override void Apply(float dt, ulong worldTime, bool immune)
    {
        base.Apply(dt, worldTime, immune);

        mElapsed += dt;
        // Example: frequency 1.0, elapsed 0.3 and dt 2.0 give 2.3, so two steps fire and 0.3
        // carries over. While immune, the steps are still used up but not applied.
        while(mElapsed >= mFrequency)
        {
            if (!immune)
            {
                Stat.Value += mValue * StackCount;
            }

            mElapsed -= mFrequency;
        }
    }

    public override void Write(BinaryWriter stream)
    {
        base.Write(stream);
        stream.Write(mValue);
        stream.Write(mFrequency);
        stream.Write(mElapsed);
    }

    public override void Read(BinaryReader stream, int version)
    {
        base.Read(stream, version);
        mValue = stream.ReadSingle();
        mFrequency = stream.ReadSingle();
        mElapsed = stream.ReadSingle();
    }

    public float Value { get { return mValue; } }
    public float Frequency { get { return mFrequency; } }
}
