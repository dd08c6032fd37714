/*
 * Holds per-position light values and packs them into Unity Colors. Lighting stores sun and block
 * levels, a side factor and a stability index. ToColor maps these to colour channels, and
 * FromColor splits a colour's alpha back into two levels. LightingAround keeps seven Lighting
 * values, one for the middle and one for each axis neighbour, indexed by Pos.
 */
using UnityEngine;

public class LightingAround
{
    /// <summary>
    /// One slot per Pos value, indexed by the enum's integer value.
    /// </summary>
    private Lighting[] teLi = new Lighting[7];

    public LightingAround(byte _sun, byte _block, byte _stabilityMiddle)
    {
        // Every slot gets the middle value; Lighting is a struct, so each slot holds its own copy.
        this[Pos.Middle] = new Lighting(_sun, _block, _stabilityMiddle);
        this[Pos.XMinus] = this[Pos.Middle];
        this[Pos.XPlus] = this[Pos.Middle];
        this[Pos.ZMinus] = this[Pos.Middle];
        this[Pos.ZPlus] = this[Pos.Middle];
        this[Pos.YMinus] = this[Pos.Middle];
        this[Pos.YPlus] = this[Pos.Middle];
    }

    public LightingAround(Lighting _sunBlockMiddle, Lighting _sunBlockXm1, Lighting _sunBlockXp1, Lighting _sunBlockZm1, Lighting _sunBlockZp1, Lighting _sunBlockYm1, Lighting _sunBlockYp1)
    {
        this[Pos.Middle] = _sunBlockMiddle;
        this[Pos.XMinus] = _sunBlockXm1;
        this[Pos.XPlus] = _sunBlockXp1;
        this[Pos.ZMinus] = _sunBlockZm1;
        this[Pos.ZPlus] = _sunBlockZp1;
        this[Pos.YMinus] = _sunBlockYm1;
        this[Pos.YPlus] = _sunBlockYp1;
    }

    /// <summary>
    /// A Pos value cast from outside 0 to 6 throws IndexOutOfRangeException.
    /// </summary>
    public Lighting this[Pos _pos]
    {
        get
        {
            return this.teLi[(int)_pos];
        }
        set
        {
            this.teLi[(int)_pos] = value;
        }
    }

    /// <summary>
    /// The declared order fixes each array slot, from Middle at 0 to YPlus at 6.
    /// </summary>
    public enum Pos : int
    {
        Middle,
        XMinus,
        XPlus,
        ZMinus,
        ZPlus,
        YMinus,
        YPlus
    }
}

public struct Lighting
{
    public static Lighting one;
    public static readonly float[] Ramp;
    public static readonly float[] StabilityTable;
    public byte sun;
    public byte block;
    public float side;
    public byte stability;

    public Lighting(byte _sun, byte _block, byte _stability)
    {
        this.sun = _sun;
        this.block = _block;
        this.side = 1f;
        this.stability = _stability;
    }

    static Lighting()
    {
        Lighting.one = new Lighting(15, 15, 0);               
        Lighting.Ramp = new float[16];
        for (int i = 0; i < Lighting.Ramp.Length; i++)
        {
            // Values run from 0 up to 15/16, so a ramp entry never reaches 1.
            Lighting.Ramp[i] = (float)i / 16f;
        }
        Lighting.StabilityTable = new float[16];
        for (int i = 0; i < 16; i++)
        {
            // Falls from 1 at index 0 to 1/16 at index 15, so a stability above 15 throws in
            // ToColor.
            Lighting.StabilityTable[i] = 1f - (float)i / 16f;
        }
    }

    public Color ToColor()
    {
        return ToColor(sun, block, side, stability);
    }

    public static Color ToColor(int _sunLight, int _blockLight, float _sideFactor)
    {
        return Lighting.ToColor(_sunLight, _blockLight, _sideFactor, 0);
    }

    public static Color ToColor(int _sunLight, int _blockLight, float _sideFactor, int _stability)
    {
        // Sun scaled by side goes to red, stability to blue, and block to alpha. For example, sun
        // 15, block 6, side 0.8 and stability 0 give (0.8, 0, 1, 0.4).
        return new Color((float)_sunLight / 15f * _sideFactor, 0f, Lighting.StabilityTable[_stability], (float)_blockLight / 15f);
    }

    public static void FromColor(Color _c, out int _sunlight, out int _blockLight)
    {
        // Alpha becomes 0 to 255, with the high nibble going to sun and the low nibble to block.
        // For example, a=0.5 gives 128, so sun is 8 and block is 0.
        _sunlight = Mathf.Min((int)(_c.a * 256f), 255) >> 4;
        _blockLight = Mathf.Min((int)(_c.a * 256f), 255) & 15;
    }
}
