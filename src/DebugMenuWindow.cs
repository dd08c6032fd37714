/*
 * Draws an IMGUI debug panel, but only while the game state stat equals 1. Buttons act straight on
 * the world: killing or moving the local player, rebuilding light or stability over chunk cluster
 * 0 under its sync root, reloading chunks, placing a point light and dumping memory. On a server,
 * sliders rewrite the world's game time, where 24000 ticks make one day, and the time speed stat,
 * and toggles flip GameManager's static debug flags. Closing this window also closes the in-game
 * menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DebugMenuWindow : GuiWindow
{
    protected GameManager gameManager;
    public static string DebugMenuWindowId = typeof(DebugMenuWindow).Name;

    /// <summary>
    /// Text typed in the first box, parsed as the X coordinate for "Set position".
    /// </summary>
    private string sPosX = string.Empty;

    /// <summary>
    /// Text typed in the second box, used as the Z coordinate, since height is fixed at 240.
    /// </summary>
    private string sPosY = string.Empty;

    public DebugMenuWindow(GameManager _gm, GUIInGame _guiInGame)
        : base(DebugMenuWindowId, new Rect(25f, 120f, 140f, 595f), true)
    {
        gameManager = _gm;
    }

    public override void DrawContent(bool _inputActive)
    {
        if (GameStats.GetInt(EnumGameStats.GameState) != 1)
        {
            return;
        }
        base.DrawContent(_inputActive);
        GUI.color = Color.white;
        GUILayout.BeginHorizontal();
        GUILayout.Space(10f);
        GUILayout.BeginVertical();
        GUILayout.Space(10f);
        // Player actions are skipped on a dedicated server.
        if (!GameManager.IsDedicatedServer)
        {
            if (DrawButton("Kill me", GUILayout.Width(120f)))
            {
                // The window is closed first, then the local player is killed with a suicide
                // damage source.
                windowManager.Close(this);
                gameManager.World.GetLocalPlayer().Kill(DamageResponse.New(new DamageSource(EnumDamageSourceType.Suicide), true));
            }
            GUILayout.Space(5f);
            if (DrawButton("Set position", GUILayout.Width(120f)))
            {
                windowManager.Close(this);
                gameManager.World.GetLocalPlayer().SetPosition(new Vector3(GameUtils.ParseFloat(sPosX), 240f, GameUtils.ParseFloat(sPosY)));
            }
            GUILayout.BeginHorizontal();
            // Each box accepts at most 5 characters.
            sPosX = GUILayout.TextField(sPosX, 5, GUILayout.Width(58f));
            sPosY = GUILayout.TextField(sPosY, 5, GUILayout.Width(58f));
            GUILayout.EndHorizontal();
            GUILayout.Space(5f);
        }
        if (DrawButton("Recalc light", GUILayout.Width(120f)))
        {
            // Holding the cluster's sync root keeps the chunk set from changing while the light
            // data is rebuilt.
            lock (gameManager.World.ChunkClusters[0].GetSyncRoot())
            {
                LightProcessor lp = new LightProcessor(gameManager.World);
                System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
                sw.Start();
                List<Chunk> array = gameManager.World.ChunkClusters[0].GetChunkArrayCopySync();
                // Each stage runs over every chunk before the next begins: reset and refresh
                // sunlight, sunlight with false, sunlight with true, then LightChunk.
                foreach (Chunk c in array)
                {
                    c.ResetLights();
                    c.RefreshSunlight();
                }
                foreach (Chunk c in array)
                {
                    lp.GenerateSunlight(c, false);
                }
                foreach (Chunk c in array)
                {
                    lp.GenerateSunlight(c, true);
                }
                foreach (Chunk c in array)
                {
                    lp.LightChunk(c);
                }

                sw.Stop();
                // Chunks are flagged for light calculation after timing stops, so the logged time
                // covers only the light passes.
                foreach (Chunk c in array)
                {
                    c.NeedsLightCalculation = true;
                }
                Log.Out("#" + array.Count + " chunks needed " + sw.ElapsedMilliseconds + "ms");
            }
        }
        GUILayout.Space(5f);
        if (DrawButton("Recalc stability", GUILayout.Width(120f)))
        {
            lock (gameManager.World.ChunkClusters[0].GetSyncRoot())
            {
                StabilityCalculator s = new StabilityCalculator(gameManager.World);
                // This stopwatch runs from creation to the log line, so it times the reset and
                // queueing loops.
                MicroStopwatch w = new MicroStopwatch();
                foreach (Chunk c in gameManager.World.ChunkClusters[0].GetChunkArray())
                {
                    c.ResetStability();
                }
                foreach (Chunk c in gameManager.World.ChunkClusters[0].GetChunkArray())
                {
                    // Chunks are only queued on the calculator here; each is also flagged for
                    // light calculation.
                    s.AddChunkToRecalc(c);
                    c.NeedsLightCalculation = true;
                }
                Log.Out("#" + gameManager.World.ChunkClusters[0].GetChunkArray().Count + " chunks needed " + w.ElapsedMilliseconds + "ms");
            }
        }
        GUILayout.Space(5f);
        // Decorations and Reload Chunks can be clicked only in edit mode; GUI.enabled is restored
        // to true after them.
        GUI.enabled = gameManager.IsEditMode();
        bool flag = gameManager.ChunkProvider.IsDecorationsEnabled();
        // DrawButton with a bool returns the toggled state, so a mismatch means this frame's click
        // flipped it.
        if (flag != DrawButton(flag, " Decorations", GUILayout.Width(120f)))
        {
            flag = !flag;
            gameManager.ChunkProvider.SetDecorationsEnabled(flag);
            // Toggling decorations drops every chunk on the server and unloads entities in range,
            // the same as Reload Chunks.
            gameManager.m_ChunkManager.RemoveAllChunksOnServer();
            gameManager.World.UnloadEntities(gameManager.World.entitiesInRange);
        }
        GUILayout.Space(5f);
        if (DrawButton("Reload Chunks", GUILayout.Width(120f)))
        {
            gameManager.m_ChunkManager.RemoveAllChunksOnServer();
            gameManager.World.UnloadEntities(gameManager.World.entitiesInRange);
        }
        GUI.enabled = true;
        GUILayout.Space(5f);
        // The raycast runs only after a click because of the short-circuit; the light goes where
        // the look ray hits within 100 units.
        if (DrawButton("Add Light", GUILayout.Width(120f)) && Voxel.Raycast(gameManager.World, gameManager.World.GetLocalPlayer().GetLookRay(), 100f, 255, 0f))
        {
            GameObject lightObject = new GameObject();
            lightObject.transform.position = Voxel.voxelRayHitInfo.hit.pos;
            lightObject.AddComponent<Light>();
            lightObject.GetComponent<Light>().light.type = LightType.Point;
            lightObject.GetComponent<Light>().light.range = 15f;
            lightObject.GetComponent<Light>().light.intensity = 0.8f;
        }
        GUILayout.Space(5f);
        if (DrawButton("Mem Dump", GUILayout.Width(120f)))
        {
            // Collecting garbage and unloading unused assets first leaves mostly live memory in
            // the dump.
            GC.Collect();
            Resources.UnloadUnusedAssets();
            MemoryTracker.Instance.Dump();
        }
        GUILayout.Space(5f);
        // Days are shown 1-based: gameTime 50000 gives 50000 / 24000 = 2, plus 1, so "Day: 3".
        GUILayout.Label(new GUIContent("Day: " + ((int)gameManager.World.gameTime / 24000 + 1)));
        int day = 0;
        if (Network.isServer)
        {
            // The slider holds the 0-based day, with a range of at least 0 to 10 and up to the
            // current day.
            day = (int)GUILayout.HorizontalSlider((int)(gameManager.World.gameTime / 24000ul), 0f, Mathf.Max(10f, gameManager.World.gameTime / 24000ul), GUILayout.Width(120f));
            if (day != (int)(gameManager.World.gameTime / 24000ul))
            {
                // The time within the day is kept: gameTime 50000 moved to day 4 becomes 2000 +
                // 96000 = 98000.
                gameManager.World.gameTime = gameManager.World.gameTime % 24000ul + (ulong)day * 24000ul;
            }
        }
        GUILayout.Space(5f);
        GUILayout.Label(new GUIContent("Ticks: " + GameClient.Instance.TotalTicks));
        GUILayout.Label(new GUIContent("Time: " + (int)gameManager.World.gameTime % 24000));
        if (Network.isServer)
        {
            float timeOfDay = GUILayout.HorizontalSlider((int)(gameManager.World.gameTime % 24000ul), 0f, 24000f, GUILayout.Width(120f));
            if (timeOfDay != (float)(gameManager.World.gameTime % 24000ul))
            {
                // The new time is built from the slider's day: day 2 with timeOfDay 6000 gives
                // 54000.
                gameManager.World.gameTime = (ulong)(timeOfDay + (float)(day * 24000));
            }
        }
        GUILayout.Space(5f);
        if (Network.isServer)
        {
            GUILayout.Label("Speed: " + GameStats.GetInt(EnumGameStats.TimeOfDayIncPerSec));
            float speed = GUILayout.HorizontalSlider(GameStats.GetInt(EnumGameStats.TimeOfDayIncPerSec), 1f, 500f, GUILayout.Width(120f));
            // Only a change in the slider's whole-number value writes the stat, within 1 to 500.
            if ((int)speed != GameStats.GetInt(EnumGameStats.TimeOfDayIncPerSec))
            {
                GameStats.Set(EnumGameStats.TimeOfDayIncPerSec, (int)speed);
            }
            GUILayout.Space(5f);
            GameManager.bSavingActive = DrawButton(GameManager.bSavingActive, " Saving active", GUILayout.Width(120f));
            GUILayout.Space(5f);
            GameManager.bPhysicsActive = DrawButton(GameManager.bPhysicsActive, " Physics active", GUILayout.Width(120f));
            GUILayout.Space(5f);
            GameManager.bTickingActive = DrawButton(GameManager.bTickingActive, " Ticking active", GUILayout.Width(120f));
            GUILayout.Space(5f);
            GameManager.bShowDirectorNodes = DrawButton(GameManager.bShowDirectorNodes, " Director Nodes", GUILayout.Width(120f));
            GUILayout.Space(5f);
            // A changed toggle calls RefreshTextures with the opposite of the current debug shader
            // flag.
            if (DrawButton(MeshDescription.bUseDebugShader, " Debug Shader", GUILayout.Width(120f)) != MeshDescription.bUseDebugShader)
            {
                MeshDescription.RefreshTextures(!MeshDescription.bUseDebugShader);
            }
            GUILayout.Space(5f);
        }
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();
    }

    public override void OnOpen()
    {
    }

    public override void OnClose()
    {
        // The in-game menu closes with this window; its own OnClose closes this one, so closing
        // either closes both.
        gameManager.windowManager.Close(InGameMenuWindow.InGameMenuWindowId);
    }
}
