/*
 * Seeded 3D Perlin gradient noise, with a fractal sum (fBm) built on it. The constructor shuffles
 * a 0–255 permutation with System.Random and stores it twice. noise hashes the unit cube's corners
 * through that table and interpolates their gradient dot products. fBm adds octaves at rising
 * frequency and falling weight. The weights are cached lazily, and setOctaves marks them for
 * rebuilding.
 */
using System;
using UnityEngine;

public class TS_PerlinNoise
{
    private const float PERSISTANCE = 2.1379201f;

    private const float PERSISTANCE_MUTED_BY = 0.836281f;

    private float[] MUTE_PERSIST_BY_OCTAVES;

    /// <summary>
    /// The permutation is stored twice so that sums such as p[X+1]+Y+1, which can reach 511, index
    /// without wrapping.
    /// </summary>
    private int[] p;
    private bool MUTE_PERSIST_NEEDS_REINIT = true;

    private int MUTE_PERSIST_OCTAVES_NUMBER = 9;

    public TS_PerlinNoise(int seed)
    {
        System.Random random = new System.Random(seed);

        p = new int[512];

        int[] permutation = new int[256];
        for (int i = 0; i < 256; i++)
        {
            permutation[i] = i;
        }
        for (int i = 0; i < 256; i++)
        {
            int swapIdx = random.Next(0, 255);

            swapIdx = (swapIdx < 0) ? -swapIdx : swapIdx;

            int tempVal = permutation[i];
            permutation[i] = permutation[swapIdx];
            permutation[swapIdx] = tempVal;
        }

        for (int i = 0; i < 256; i++)
            p[i] = p[256 + i] = permutation[i];
    }

    public float noise(float x, float y, float z)
    {
        // Masking with 255 wraps the lattice cell into the table, so the noise repeats every 256
        // units on each axis.
        int X = (int)TeraMath.fastFloor(x) & 255;
        int Y = (int)TeraMath.fastFloor(y) & 255;
        int Z = (int)TeraMath.fastFloor(z) & 255;

        x -= TeraMath.fastFloor(x);
        y -= TeraMath.fastFloor(y);
        z -= TeraMath.fastFloor(z);

        float fx = fade(x);
        float fy = fade(y);
        float fz = fade(z);

        int p0 = p[X] + Y; int p00 = p[p0] + Z; int p01 = p[p0 + 1] + Z;
        int p1 = p[X + 1] + Y; int p10 = p[p1] + Z; int p11 = p[p1 + 1] + Z;

        // Trilinear interpolation of the eight corner gradients, weighted by the faded fractions
        // along x, then y, then z.
        return lerp(fz, lerp(fy, lerp(fx, grad(p[p00], x, y, z), grad(p[p10], x - 1, y, z)),
                                 lerp(fx, grad(p[p01], x, y - 1, z), grad(p[p11], x - 1, y - 1, z))),
                        lerp(fy, lerp(fx, grad(p[p00 + 1], x, y, z - 1), grad(p[p10 + 1], x - 1, y, z - 1)),
                                 lerp(fx, grad(p[p01 + 1], x, y - 1, z - 1), grad(p[p11 + 1], x - 1, y - 1, z - 1))));
    }


    public float fBm(float x, float y, float z)
    {
        float total = 0.0f;

        // Weight i is 2.1379^(-0.8363·i), so octave 0 has weight 1 and octave 1 has weight about
        // 0.53.
        if (MUTE_PERSIST_NEEDS_REINIT == true)
        {
            MUTE_PERSIST_BY_OCTAVES = new float[MUTE_PERSIST_OCTAVES_NUMBER];
            for (int i = 0; i < MUTE_PERSIST_OCTAVES_NUMBER; i++)
            {

                MUTE_PERSIST_BY_OCTAVES[i] = Mathf.Pow(PERSISTANCE, -PERSISTANCE_MUTED_BY * i);
            }
            MUTE_PERSIST_NEEDS_REINIT = false;
        }
        for (int i = 0; i < MUTE_PERSIST_OCTAVES_NUMBER; i++)
        {
            total += noise(x, y, z) * MUTE_PERSIST_BY_OCTAVES[i];

            // Each octave samples at 2.1379 times the previous frequency.
            x *= PERSISTANCE;
            y *= PERSISTANCE;
            z *= PERSISTANCE;
        }

        return total;
    }

    static float fade(float t)
    {
        // The quintic curve maps 0→0, 0.5→0.5 and 1→1, with zero slope at both ends.
        return t * t * t * (t * (t * 6f - 15f) + 10f);
    }

    static float lerp(float t, float a, float b)
    {
        return a + t * (b - a);
    }

    static float grad(int hash, float x, float y, float z)
    {
        int h = hash & 15;
        // The low four bits choose a gradient. For example, h=5 gives u=x and v=z, and bit 0
        // negates u, so the result is -x+z.
        float u = h < 8 ? x : y, v = h < 4 ? y : h == 12 || h == 14 ? x : z;
        return ((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? v : -v);
    }

    /// <summary>
    /// With zero octaves fBm returns 0, and a negative count makes the array allocation in fBm
    /// throw.
    /// </summary>
    public void setOctaves(int octaves)
    {
        MUTE_PERSIST_OCTAVES_NUMBER = octaves;
        MUTE_PERSIST_NEEDS_REINIT = true;
    }

    public int getOctaves()
    {
        return MUTE_PERSIST_OCTAVES_NUMBER;
    }
}
