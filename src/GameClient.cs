/*
 * Turns Unity's time since level load into a fixed-rate tick count. Each UpdateTicks call measures
 * elapsed time, scales it by a smoothed correction factor, clamps it to 0–1 s and adds it to a
 * fractional accumulator at ticksPerSecond. Whole ticks become TickCount, capped at 10 per call
 * and summed in TotalTicks, and the remainder stays in PartialTick. Instance creates one shared
 * client at 20 ticks per second on first access.
 */
using UnityEngine;

public class GameClient
{
    private float ticksPerSecond;
    private double lastTimeSeconds;
    public int TickCount;
    public float PartialTick;
    private float timeScale;
    public float TickAccumulator;
    private long lastMillis;
    private long lastSyncTime;
    private long millisSinceSync;
    private double timeSyncAdjustment;
    public ulong TotalTicks;
    private float startTime;
    private static GameClient instance;

    public GameClient(float _ticksPerSecond)
    {
        timeScale = Time.timeScale;
        TickAccumulator = 0f;
        timeSyncAdjustment = 1d;
        ticksPerSecond = _ticksPerSecond;
        startTime = Time.timeSinceLevelLoad;
        lastMillis = GetMillis();
        lastSyncTime = GetMicros() * 100L / 1000000L;
    }

    public static GameClient Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameClient(20f);
            }
            return instance;
        }
    }

    private long GetMillis()
    {
        return (long)((Time.timeSinceLevelLoad - startTime) * 1000f);
    }

    private long GetMicros()
    {
        return (long)((Time.timeSinceLevelLoad - startTime) * 1000000f);
    }

    public void UpdateTicks()
    {
        timeScale = Time.timeScale;
        long nowMillis = this.GetMillis();
        long deltaMillis = nowMillis - lastMillis;
        // Time in milliseconds, as GetMillis gives it: 2 s gives 2000, and nowSeconds 2.
        long syncTime = this.GetMicros() * 1000L / 1000000L;
        double nowSeconds = (double)syncTime / 1000.0;
        // A jump of over one second, or time going backward (a level load), resyncs so this update
        // adds no elapsed time and the next adjustment measures from here.
        if (deltaMillis > 1000L)
        {
            lastTimeSeconds = nowSeconds;
            lastSyncTime = syncTime;
            millisSinceSync = 0L;
        }
        else if (deltaMillis < 0L)
        {
            lastTimeSeconds = nowSeconds;
            lastSyncTime = syncTime;
            millisSinceSync = 0L;
        }
        else
        {
            millisSinceSync += deltaMillis;
            if (millisSinceSync > 1000L)
            {
                long syncDelta = syncTime - lastSyncTime;
                double ratio = (double)millisSinceSync / (double)syncDelta;
                // Moves the adjustment 20% of the way toward the measured ratio. With an
                // adjustment of 1.0 and a ratio of 1.1, the result is 1.02.
                timeSyncAdjustment += (ratio - timeSyncAdjustment) * 0.2;
                lastSyncTime = syncTime;
                millisSinceSync = 0L;
            }
            if (millisSinceSync < 0L)
            {
                lastSyncTime = syncTime;
            }
        }
        lastMillis = nowMillis;
        double elapsed = (nowSeconds - lastTimeSeconds) * timeSyncAdjustment;
        lastTimeSeconds = nowSeconds;
        if (elapsed < 0.0)
        {
            elapsed = 0.0;
        }
        if (elapsed > 1.0)
        {
            elapsed = 1.0;
        }
        // Partial ticks carry over between calls. At 20 ticks/s, 0.075 s adds 1.5, which gives
        // TickCount 1 and leaves 0.5 for next time.
        TickAccumulator += (float)(elapsed * (double)ticksPerSecond);
        TickCount = (int)TickAccumulator;
        TickAccumulator -= (float)TickCount;
        // The accumulator was already reduced by the full count, so any ticks beyond 10 are
        // dropped rather than carried. A full 1 s at 20 ticks/s yields only 10.
        if (TickCount > 10)
        {
            TickCount = 10;
        }
        TotalTicks += (ulong)TickCount;
        PartialTick = TickAccumulator;
    }
}
