/// <summary>
/// Turns seeded Perlin noise into terrain values for a world position. SetSeed builds the noise
/// layers and must run before GetValue, since every layer is null until then. GetValue samples only
/// the base layer, at coordinates truncated to integers, and does not read _biomeIntens.
/// </summary>
internal class DefaultTGM : TGMAbstract {
    private float[] cachedValues;
    private int cachedX;
    private int cachedZ;
    private int cachedCount;
    private TS_PerlinNoise baseNoise;
    private TS_PerlinNoise hillNoise;
    private TS_PerlinNoise mountainNoise;
    private TS_PerlinNoise caveNoise;
    private TS_PerlinNoise densityNoise;
    private TS_PerlinNoise extraNoise;
    private int currentSeed;

    public DefaultTGM() { }

    private float GetBaseValue(float _x,float _z) {
        // At frequency 0.004 one noise unit spans 250 world units; (n + 1) / 2 maps -1 to 0 and 1
        // to 1 before clamping.
        return TeraMath.clamp((baseNoise.fBm(0.004f * _x,0.0f,0.004f * _z) + 1f) / 2f);
    }

    private float GetDensity(float _x,float _y,float _z) {
        float x = _x * 0.010f;
        float y = _y * 0.008f;
        float z = _z * 0.010f;
        // Subtracting 0.1 lowers the result, so a noise value of 0 gives 0.45 instead of 0.5.
        float num3 = densityNoise.fBm(x,y,z) - 0.1f;
        return (num3 + 1f) * 0.5f;
    }

    private float GetCaveValue(float _x,float _y,float _z) {
        float x = _x * 0.002f;
        // Y is scaled by half the factor used for x and z, so the noise changes half as fast
        // vertically.
        float y = _y * 0.001f;
        float z = _z * 0.002f;
        float num3 = caveNoise.fBm(x,y,z);
        return (num3 + 1f) * 0.5f;
    }

    private float GetHillValue(float _x,float _z) {
        // Multiplying by 8 sharpens the layer: a noise value of 0.05 becomes 0.4 before clamping.
        return TeraMath.clamp(hillNoise.fBm(0.0009f * _x,0.0f,0.0009f * _z) * 8f);
    }

    private float GetMountainValue(float _x,float _z) {
        // Square root of the magnitude, minus 0.1, times 7: a noise value of 0.25 gives (0.5 -
        // 0.1) * 7 = 2.8 before clamping.
        return TeraMath.clamp((UnityEngine.Mathf.Sqrt(System.Math.Abs(mountainNoise.fBm(0.0008f * _x,0.0f,0.0008f * _z))) - 0.1f) * 7f);
    }

    /// <summary>
    /// The null test is needed because currentSeed starts at 0, so a first call with seed 0 would
    /// otherwise leave every layer null.
    /// </summary>
    public override void SetSeed(int _seed) {
        // Noise layers are built on first use and rebuilt only when the seed changes. Each layer gets its own seed offset
        // so they do not repeat one another.
        if(currentSeed != _seed || baseNoise == null) {
            baseNoise = new TS_PerlinNoise(_seed);
            baseNoise.setOctaves(3);
            hillNoise = new TS_PerlinNoise(_seed + 1);
            hillNoise.setOctaves(3);
            mountainNoise = new TS_PerlinNoise(_seed + 2);
            mountainNoise.setOctaves(3);
            caveNoise = new TS_PerlinNoise(_seed + 3);
            caveNoise.setOctaves(3);
            densityNoise = new TS_PerlinNoise(_seed + 4);
            densityNoise.setOctaves(3);
            currentSeed = _seed;
        }
    }

    public override float GetValue(float _x,float _z,float _biomeIntens) {
        // Casting to int truncates toward zero, so -0.5 and 0.5 both sample position 0.
        return GetBaseValue((int)_x,(int)_z);
    }
}
