/*
 * Builds a fixed LibNoise graph once in the constructor and samples it in GetValue. A fast noise
 * source picks, point by point, between a scaled billow layer ("mountains") and a
 * turbulence-warped ridged multifractal layer ("hills"), and blends the two near the selection
 * bounds. The seeds are fixed at 0 and 1 when the graph is built.
 */
using LibNoise;
using LibNoise.Modifiers;

public class TGMHillsAndFlat : TGMAbstract
{
    IModule module;

    public TGMHillsAndFlat()
    {
        int seed = 0;

        FastBillow fastBillow = new FastBillow();
        fastBillow.Frequency = 4;
        ScaleBiasOutput mountains = new ScaleBiasOutput(fastBillow);
        mountains.Scale = 0.4;
        mountains.Bias = 1;

        FastRidgedMultifractal fastRidgedMultifractal = new FastRidgedMultifractal(seed);
        fastRidgedMultifractal.Frequency = 5;
        ScaleBiasOutput terrainType = new ScaleBiasOutput(fastRidgedMultifractal);
        terrainType.Scale = 1.2;
        terrainType.Bias = 4;

        FastTurbulence fastTurbulence = new FastTurbulence(terrainType);
        fastTurbulence.Power = 0.45;
        fastTurbulence.Frequency = 3;
        fastTurbulence.Roughness = 3;
        ScaleBiasOutput hills = new ScaleBiasOutput(fastTurbulence);
        hills.Scale = 0.8f;
        hills.Bias = 9;

        FastNoise fastNoise = new FastNoise(seed + 1);
        fastNoise.Frequency = 3;
        // The control value from fastNoise chooses between mountains and hills by whether it lies
        // in [0, 0.5], and EdgeFalloff 0.5 blends the two sources near both bounds.
        Select mountainsAndHills = new Select(fastNoise, mountains, hills);
        mountainsAndHills.SetBounds(0, 0.5);
        mountainsAndHills.EdgeFalloff = 0.5;

        module = mountainsAndHills;
    }

    public override void SetSeed(int _seed)
    {
    }

    public override float GetValue(float _x, float _z, float _biomeIntens)
    {
        // Equals _biomeIntens * (1 + noise), with y fixed at 0; for example, intensity 0.5 and
        // noise 2 give 1.5, and zero intensity always gives 0.
        return 1 * _biomeIntens + (float)module.GetValue(_x, 0, _z) * _biomeIntens;
    }
}
