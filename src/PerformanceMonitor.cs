/*
 * Collects named timing samples into per-name counters and draws them as an on-screen table.
 * Callers feed samples through IncrementCounter, which creates a counter on a name's first sample
 * and updates it after that. The Counters property and DebugOnGUI read the same shared dictionary.
 * DebugOnGUI must run in an OnGUI pass: it can clear all counters and restart the stopwatch,
 * computes each counter's share of the elapsed stopwatch time, and lists rows from largest share
 * down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;



static class PerformanceMonitor {
    /// <summary>
    /// Accumulates one name's samples as a running total, the most recent, the largest and a count;
    /// the first sample comes through the constructor, so Count starts at one.
    /// </summary>
    public class Counter : IComparable<Counter> {
        public Counter(string name, long time) {
            Name = name;
            Time = time;

            Last = time;
            Max = time;
            Count = 1;
        }

        public string Name { get; private set; }
        public long Time { get; private set; }
        /// <summary>
        /// Mean per sample; Count is never below one, so there is no division by zero. E.g. samples
        /// 10 and 30 give Time 40, Count 2, Average 20.
        /// </summary>
        public float Average { get { return (float)Time / (float)Count; } }
        public long Last { get; private set; }
        public long Max { get; private set; }
        public int Count { get; private set; }
        /// <summary>
        /// Share of elapsed stopwatch time, recomputed by DebugOnGUI each time it draws.
        /// </summary>
        public float Perc { get; set; }

        public void Increment(long ms) {
            Time += ms;
            Last = ms;
            if (ms > Max) {
                Max = ms;
            }
            Count += 1;
        }

        /// <summary>
        /// Ordinal name order; the Counters property sorts with OrderBy on Name instead, and the
        /// GUI table sorts by Perc.
        /// </summary>
        public int CompareTo(Counter other) {
            return string.Compare(Name, other.Name, StringComparison.Ordinal);
        }
    }



    /// <summary>
    /// Shared by all members; Clear, IncrementCounter and Counters lock on this dictionary before
    /// touching it.
    /// </summary>
    private static readonly Dictionary<string, Counter> counters = new Dictionary<string, Counter>();
    private static bool refreshCounters = true;
    /// <summary>
    /// Drives the optional automatic reset after 3 seconds, matching the toggle label.
    /// </summary>
    private static CountdownTimer refreshTimer = new CountdownTimer(3f);
    /// <summary>
    /// Measures time since the last reset; its elapsed microseconds are the denominator of each
    /// Perc.
    /// </summary>
    private static MicroStopwatch msw = new MicroStopwatch();



    /// <summary>
    /// Returns a new list copied under the lock, so callers can iterate it while samples keep
    /// arriving.
    /// </summary>
    public static List<Counter> Counters {
        get {
            lock (counters) {
                var counterList = counters.Values.OrderBy(counter => counter.Name);
                var counterListSorted = counterList.ToList<Counter>();
                return counterListSorted;
            }
        }
    }

    public static void IncrementCounter(string name, long ms) {
        lock (counters) {
            Counter counter;
            if (counters.TryGetValue(name, out counter)) {
                counter.Increment(ms);
            } else {
                counters.Add(name, new Counter(name, ms));
            }
        }
    }

    public static void Clear() {
        lock (counters) {
            counters.Clear();
        }
    }

    public static void DebugOnGUI() {
        // Clearing counters and restarting the stopwatch together keeps each Perc relative to the
        // same time window.
        if (GUI.Button(new Rect(550, 2, 60, 22), "Reset")) {
            PerformanceMonitor.Clear();
            msw.ResetAndRestart();
        }

        refreshCounters = GUI.Toggle(new Rect(630, 2, 200, 22), refreshCounters, " Reset every 3s");
        if (refreshCounters && refreshTimer.HasPassed()) {
            refreshTimer.ResetAndRestart();
            PerformanceMonitor.Clear();
            msw.ResetAndRestart();
        }

        // Each label is drawn twice, black one pixel down and right, then white, giving a drop
        // shadow that reads on any background.
        GUI.color = Color.black;
        GUI.Label(new Rect(551, 31, 230, 30), string.Format("Name"));
        GUI.color = Color.white;
        GUI.Label(new Rect(550, 30, 230, 30), string.Format("Name"));

        GUI.color = Color.black;
        GUI.Label(new Rect(781, 31, 100, 30), string.Format("Perc"));
        GUI.color = Color.white;
        GUI.Label(new Rect(780, 30, 100, 30), string.Format("Perc"));

        GUI.color = Color.black;
        GUI.Label(new Rect(881, 31, 80, 30), string.Format("Average"));
        GUI.color = Color.white;
        GUI.Label(new Rect(880, 30, 80, 30), string.Format("Average"));

        GUI.color = Color.black;
        GUI.Label(new Rect(961, 31, 60, 30), string.Format("Last"));
        GUI.color = Color.white;
        GUI.Label(new Rect(960, 30, 60, 30), string.Format("Last"));

        GUI.color = Color.black;
        GUI.Label(new Rect(1021, 31, 60, 30), string.Format("Max"));
        GUI.color = Color.white;
        GUI.Label(new Rect(1020, 30, 60, 30), string.Format("Max"));

        GUI.color = Color.black;
        GUI.Label(new Rect(1081, 31, 80, 30), string.Format("Count"));
        GUI.color = Color.white;
        GUI.Label(new Rect(1080, 30, 80, 30), string.Format("Count"));

        var values = PerformanceMonitor.counters.Values.ToArray();

        for (int i = 0; i < values.Length; ++i) {
            // Time is divided by elapsed stopwatch microseconds, so both are taken to be in the
            // same unit. E.g. Time 30000 over 3000000 elapsed gives 1%.
            values[i].Perc = values[i].Time * 100f / msw.ElapsedMicroseconds;
        }

        // Sorts by descending Perc; shares within 0.001 of each other compare equal, so their
        // relative order is not fixed.
        Array.Sort(values, delegate (Counter c1, Counter c2) {
            if (Mathf.Abs(Mathf.Abs(c1.Perc) - Mathf.Abs(c2.Perc)) < 0.001f) {
                return 0;
            } else {
                return c1.Perc > c2.Perc ? -1 : 1;
            }
        });

        // Rows start below the header at y 60 and step down 20 pixels each.
        int y = 60;
        for (int i = 0; i < values.Length; i++) {
            var counter = values[i];

            GUI.color = Color.black;
            GUI.Label(new Rect(551, y + 1, 230, 30), counter.Name);
            GUI.color = Color.white;
            GUI.Label(new Rect(550, y, 230, 30), counter.Name);

            GUI.color = Color.black;
            GUI.Label(new Rect(781, y + 1, 100, 30), string.Format("{0:F2}%", counter.Perc));
            GUI.color = Color.white;
            GUI.Label(new Rect(780, y, 100, 30), string.Format("{0:F2}%", counter.Perc));

            GUI.color = Color.black;
            // Average, Last and Max are divided by 1000 for display, one unit step up from the raw
            // values.
            GUI.Label(new Rect(881, y + 1, 80, 30), string.Format("{0:0.00}", counter.Average / 1000f));
            GUI.color = Color.white;
            GUI.Label(new Rect(880, y, 80, 30), string.Format("{0:0.00}", counter.Average / 1000f));

            GUI.color = Color.black;
            GUI.Label(new Rect(961, y + 1, 60, 30), string.Format("{0:0.0}", counter.Last / 1000f));
            GUI.color = Color.white;
            GUI.Label(new Rect(960, y, 60, 30), string.Format("{0:0.0}", counter.Last / 1000f));

            GUI.color = Color.black;
            GUI.Label(new Rect(1021, y + 1, 60, 30), string.Format("{0:0.0}", counter.Max / 1000f));
            GUI.color = Color.white;
            GUI.Label(new Rect(1020, y, 60, 30), string.Format("{0:0.0}", counter.Max / 1000f));

            GUI.color = Color.black;
            GUI.Label(new Rect(1081, y + 1, 80, 30), string.Format("{0}", counter.Count));
            GUI.color = Color.white;
            GUI.Label(new Rect(1080, y, 80, 30), string.Format("{0}", counter.Count));

            y += 20;
        }
    }
}
