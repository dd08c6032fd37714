using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places the active children in rows or columns of fixed-size cells, then refreshes the scrollbars
/// of any draggable panel on the same object.
/// </summary>
public class NGUIServerGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    /// <summary>
    /// Type of arrangement -- horizontal or vertical.
    /// </summary>

    public Arrangement arrangement = Arrangement.Horizontal;

    /// <summary>
    /// Maximum children per line.
    /// </summary>

    public int maxPerLine = 0;

    /// <summary>
    /// Width of the cell.
    /// </summary>

    public float cellWidth = 200f;

    /// <summary>
    /// Height of the cell.
    /// </summary>

    public float cellHeight = 200f;

    /// <summary>
    /// Whether child game objects will be hidden or just moved out of sight when not visible.
    /// </summary>

    public bool hideInactive = true;

    /// <summary>
    /// Whether the grid will reposition the objects when the game starts.
    /// </summary>

    public bool repositionNow = false;

    // Whether the initial positioning has been done.
    bool mInitDone = false;

    /// <summary>
    /// Initial positioning.
    /// </summary>

    protected void Start()
    {
        mInitDone = true;
        Reposition();
    }

    /// <summary>
    /// Positioning should always be done from Update() to ensure it's executed after all other scripts are done.
    /// </summary>

    protected void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    /// <summary>
    /// Align all of the children.
    /// </summary>

    public void Reposition()
    {
        // A call made before Start only sets the flag, so the first layout happens in Start or
        // Update once everything is set up.
        if (!mInitDone)
        {
            repositionNow = true;
            return;
        }

        List<Transform> list = new List<Transform>();
        Transform myTrans = base.transform;

        for (int i = 0; i < myTrans.childCount; ++i)
        {
            Transform t = myTrans.GetChild(i);
            // Skips children that Unity reports as destroyed.
            if (t)
            {
                if (!hideInactive || NGUITools.GetActive(t.gameObject))
                    list.Add(t);
            }
        }

        int x = 0, y = 0;

        for (int i = 0, imax = list.Count; i < imax; ++i)
        {
            Transform t = list[i];

            // The list was already filtered the same way, so this check only matters if a child
            // changes its active state between the two loops.
            if (!NGUITools.GetActive(t.gameObject) && hideInactive) continue;

			// Keeps each child's z value so that its draw depth does not change.
			float depth = t.localPosition.z;
            t.localPosition = (arrangement == Arrangement.Horizontal) ?
                new Vector3((cellWidth * x), -cellHeight * y, depth) :
                new Vector3((cellWidth * y), -cellHeight * x, depth);

            // A maxPerLine of 0 never wraps, so every child goes on one line. For example, with
            // Horizontal, maxPerLine 3 and 100-unit cells, the fourth child goes to (0, -100).
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }

        // Update the panel's scrollbars
        UIDraggablePanel drag = base.GetComponent<UIDraggablePanel>();

        if (drag != null)
        {
            drag.UpdateScrollbars(true);
        }
    }
}
