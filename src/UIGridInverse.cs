/*
 * Lays out child transforms in a grid that grows toward negative x from the parent's origin,
 * keeping each child's z. Horizontal mode fills rows leftward and wraps downward; vertical mode
 * fills columns upward and wraps leftward. Layout runs at Start and again on the next Update after
 * repositionNow is set. Each layout ends by refreshing the scrollbars of any enclosing draggable
 * panel.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class UIGridInverse : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    /// <summary>
    /// How far apart each cell is from another.
    /// </summary>

    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public Arrangement arrangement = Arrangement.Horizontal;

    /// <summary>
    /// Maximum children per line.
    /// If the arrangement is horizontal, this denotes the maximum number of children in one row
    /// If the arrangement is vertical, this denotes the maximum number of children in one column
    /// </summary>
    public int maxPerLine = 0;

    /// <summary>
    /// Whether to hide inactive children objects.
    /// </summary>
    public bool hideInactive = true;

    /// <summary>
    /// Whether to reposition the cells on the next update.
    /// </summary>
    public bool repositionNow = false;

    /// <summary>
    /// Whether children objects will be sorted alphabetically or not.
    /// </summary>
    public bool sorted = false;

    bool mStarted = false;

    void Start()
    {
        mStarted = true;
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    /// <summary>
    /// Uses string.Compare, which is culture-sensitive, so sorted layout follows that name order
    /// rather than sibling order.
    /// </summary>
    public static int SortByName(Transform a, Transform b) { return string.Compare(a.name, b.name); }

    /// <summary>
    /// Reposition all child objects.
    /// </summary>
    public void Reposition()
    {
        Transform myTrans = transform;
        int x = 0;
        int y = 0;

        if (sorted)
        {
            List<Transform> list = new List<Transform>();

            for (int i = 0; i < myTrans.childCount; ++i)
            {
                Transform t = myTrans.GetChild(i);
                // Destroyed transforms compare false through Unity's object equality and are left
                // out.
                if (t)
                {
                    // With hideInactive off, inactive children are kept in the list and take a
                    // cell like any other.
                    if (!hideInactive || NGUITools.GetActive(t.gameObject)) list.Add(t);
                }
            }

            list.Sort(SortByName);

            for (int i = 0, imax = list.Count; i < imax; ++i)
            {
                Transform t = list[i];

                if (!NGUITools.GetActive(t.gameObject) && hideInactive) continue;

                float depth = t.localPosition.z;
                // Example, horizontal with maxPerLine 3 and 200-unit cells: the fourth child lands
                // at (0, -200) and the fifth at (-200, -200).
                t.localPosition = (arrangement == Arrangement.Horizontal) ?
                    new Vector3(-cellWidth * x, -cellHeight * y, depth) :
                    new Vector3(-cellWidth * y, cellHeight * x, depth);

                // A maxPerLine of 0 or less never wraps, so all children stay on one line.
                if (++x >= maxPerLine && maxPerLine > 0)
                {
                    x = 0;
                    ++y;
                }
            }
        }
        else
        {
            for (int i = 0; i < myTrans.childCount; ++i)
            {
                Transform t = myTrans.GetChild(i);

                // A hidden inactive child uses no cell, so the next active child takes its place.
                if (!NGUITools.GetActive(t.gameObject) && hideInactive) continue;

                float depth = t.localPosition.z;
                t.localPosition = (arrangement == Arrangement.Horizontal) ?
                    new Vector3(-cellWidth * x, -cellHeight * y, depth) :
                    new Vector3(-cellWidth * y, cellHeight * x, depth);

                if (++x >= maxPerLine && maxPerLine > 0)
                {
                    x = 0;
                    ++y;
                }
            }
        }

        // Runs after the children move, so a containing scroll view's scrollbars match the new
        // content.
        UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);

        if (drag != null)
        {
            drag.UpdateScrollbars(true);
        }
    }
}
