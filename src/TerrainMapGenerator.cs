/*
 * Samples biome, humidity, surface height, density and sub-biome over a 1025 by 1025 grid through
 * the chunk provider, then turns those samples into a 1024 by 1024 color map and normal map and
 * saves both as PNGs. Sample arrays use a row stride of 1025 so each pixel can read its +1
 * neighbours, while pixel arrays use 1024. MajikNormalPosNeg reads the sample arrays, so
 * GenerateTerrain's first pass must finish before its second.
 */
using System;
using System.Linq;
using UnityEngine;

public class TerrainMapGenerator
{
    private const int offsetX = 0;
    private const int offsetZ = 0;

    private const int mapWidth = 1024;
    private const int mapHeight = 1024;

    Color[] colors = new Color[1024 * 1024];
    Color[] normals = new Color[1024 * 1024];

    /// <summary>
    /// Per-sample grids with one extra row and column beyond the pixel grid, indexed x + z * 1025.
    /// </summary>
    int[] heights = new int[1025 * 1025];
    float[] densityOffsets = new float[1025 * 1025];
    float[] humidities = new float[1025 * 1025];
    Biome[] biomes = new Biome[1025 * 1025];
    int[] subBiomeIdxs = new int[1025 * 1025];

    public TerrainMapGenerator()
    {
    }

    public void GenerateTerrain(IChunkProvider _chunkProvider)
    {
        MicroStopwatch stopWatch = new MicroStopwatch();
        int k = 1;
        // The inclusive bound gives 1025 samples per axis, so pixel 1023 still has a neighbour at
        // 1024.
        for (int x = 0; x <= 1024; x++)
        {
            for (int z = 0; z <= 1024; z++)
            {
                int posX = (offsetX + x) * k;
                int posZ = (offsetZ + z) * k;

                var biomeDef = _chunkProvider.GetBiomeProvider().GetBiomeAt(posX, posZ, out humidities[x + z * 1025]);
                biomes[x + z * 1025] = biomeDef;

                heights[x + z * 1025] = _chunkProvider.GetTerrainGenerator().GetTerrainHeightAt(posX, posZ, biomeDef, humidities[x + z * 1025]);

                sbyte density = _chunkProvider.GetTerrainGenerator().GetDensityAt(posX, heights[x + z * 1025], posZ, biomeDef, humidities[x + z * 1025]);
                // Equals 1 + density / 128, so density -128 gives 0, density 0 gives 1 and 127
                // gives about 1.99. The normal pass subtracts it from the height.
                densityOffsets[x + z * 1025] = 1f - (float)density / -128f;

                subBiomeIdxs[x + z * 1025] = _chunkProvider.GetBiomeProvider().GetSubBiomeIdxAt(biomeDef, posX, (int)heights[x + z * 1025], posZ, humidities[x + z * 1025]);
            }
        }

        for (int x = 0; x < 1024; x++)
        {
            for (int z = 0; z < 1024; z++)
            {
                var bd = biomes[x + z * 1025];
                // Skipped pixels keep the default Color, with all channels zero.
                if (bd == null)
                    continue;
                if (bd.terrainLayers.Count == 0)
                    continue;


                int posY = heights[x + z * 1025];
                int subBiomeIdx = subBiomeIdxs[x + z * 1025];
                float humidity = humidities[x + z * 1025];
                var ter = _chunkProvider.GetTerrainGenerator().GetTopmostTerrain(0, posY, 0, bd, humidity, subBiomeIdx);
                Vector3 normal = Vector3.up;

                var hasRock = Block.BlocksById[ter.blockNumber].Material.IsRock;
                // Rock surfaces keep the flat up normal. Other surfaces average four triangle
                // normals, and the last three read x - 1 or z - 1, which is why they need x > 0 &&
                // z > 0.
                if (!hasRock)
                {
                    normal = MajikNormalPosNeg(x, z, 0, 1, 1, 0);
                    if (x > 0 && z > 0)
                    {
                        normal = normal + MajikNormalPosNeg(x, z, 0, -1, -1, 0) +
                                    MajikNormalPosNeg(x, z, 1, 1, 1, -1) +
                                    MajikNormalPosNeg(x, z, -1, -1, -1, 1);
                        normal = normal * 0.25f;
                        normal = normal.normalized;
                    }
                }

                // Reorders the axes to (z, x, y), so an up vector becomes (0, 0, 1) and is stored
                // below as color (0.5, 0.5, 1).
                normal = new Vector3(normal.z, normal.x, normal.y);

                // Maps each component from -1..1 into the 0..1 color range.
                normals[x + z * 1024] = new Color((normal.x + 1f) / 2f, (normal.y + 1f) / 2f, (normal.z + 1f) / 2f);
                colors[x + z * 1024] = Block.BlocksById[ter.blockNumber].GetShadedColor(ter, normal, posY);
            }
        }

        // The elapsed time covers both sampling passes but not the texture writes.
        Log.Out(string.Concat("Generating: ", stopWatch.ElapsedMilliseconds));

        Texture2D tex = new Texture2D(1024, 1024);
        tex.SetPixels(colors);
        tex.Apply();
        GameUtils.SaveTextureAsPng(tex, "Assets/Test.png");

        UnityEngine.Object.Destroy(tex);

        Texture2D tex2 = new Texture2D(1024, 1024);
        tex2.SetPixels(normals);
        tex2.Apply();
        GameUtils.SaveTextureAsPng(tex2, "Assets/Test_n.png");

        UnityEngine.Object.Destroy(tex2);
    }


    /// <summary>
    /// Forms two vectors relative to the centre sample's adjusted height (height minus density
    /// offset), each taking its y from one offset's sample and its x and z from the other offset,
    /// and returns their normalized cross product. Offsets must keep every index inside the 1025 by
    /// 1025 grid.
    /// </summary>
    private Vector3 MajikNormalPosNeg(int x, int z, int xPos, int zPos, int xNeg, int zNeg)
    {
        Vector3 normal = Vector3.up;
        float y0 = (float)heights[x + z * 1025] - densityOffsets[x + z * 1025];
        float y1 = (float)heights[x + xPos + (z + zPos) * 1025] - densityOffsets[x + xPos + (z + zPos) * 1025];
        float y2 = (float)heights[x + xNeg + (z + zNeg) * 1025] - densityOffsets[x + xNeg + (z + zNeg) * 1025];

        Vector3 va2 = new Vector3(xPos, y2, zPos) - new Vector3(0, y0, 0);
        Vector3 va = new Vector3(xNeg, y1, zNeg) - new Vector3(0, y0, 0);
        // Operand order sets the direction, and swapping them flips the normal.
        normal = Vector3.Cross(va2, va);

        normal = normal.normalized;
        return normal;
    }
}
