// Small working replacement of the NGUI widget kit, written from the callers in src/: the grid
// (fixed cells) and the table (cells sized by the children's widget bounds). Both lay out their
// direct children at Start, on Reposition() and on the update after repositionNow is set, skip
// inactive children when hideInactive is set, and refresh an enclosing draggable panel's bars.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    /// <summary>Children per row; 0 means one line.</summary>
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow;
    public bool sorted;
    public bool hideInactive = true;

    void Start() { Reposition(); }

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    /// <summary>Places the children from the origin rightward and downward, keeping each z.</summary>
    public void Reposition()
    {
        List<Transform> list = UITable.Children(transform, hideInactive, sorted);
        int x = 0, y = 0;
        foreach (Transform t in list)
        {
            float z = t.localPosition.z;
            t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, z);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
        UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
        if (drag != null) drag.UpdateScrollbars(true);
    }
}

public class UITable : MonoBehaviour
{
    /// <summary>Children per row; 0 means a single row.</summary>
    public int columns;
    /// <summary>Space on each side of every cell.</summary>
    public Vector2 padding = Vector2.zero;
    public bool sorted;
    public bool hideInactive = true;
    public bool repositionNow;

    /// <summary>The children that the last layout placed, in order.</summary>
    public List<Transform> children { get { return Children(transform, hideInactive, sorted); } }

    internal static List<Transform> Children(Transform parent, bool hideInactive, bool sorted)
    {
        var list = new List<Transform>();
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform t = parent.GetChild(i);
            if (t && (!hideInactive || t.gameObject.activeSelf)) list.Add(t);
        }
        if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        return list;
    }

    void Start() { Reposition(); }

    void LateUpdate()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    public void Reposition()
    {
        List<Transform> list = children;
        if (list.Count > 0) RepositionVariableSize(list);
        UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
        if (drag != null) drag.UpdateScrollbars(true);
    }

    /// <summary>Places the children in rows of columns cells: each column as wide as its widest
    /// child, each row as tall as its tallest, every cell padded on all sides.</summary>
    protected virtual void RepositionVariableSize(List<Transform> children)
    {
        int cols = columns > 0 ? columns : children.Count;
        int rows = (children.Count + cols - 1) / cols;
        var bounds = new Bounds[children.Count];
        var widths = new float[cols];
        var heights = new float[rows];
        for (int i = 0; i < children.Count; i++)
        {
            Transform t = children[i];
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t);
            b.SetMinMax(Vector3.Scale(b.min, t.localScale), Vector3.Scale(b.max, t.localScale));
            bounds[i] = b;
            widths[i % cols] = Mathf.Max(widths[i % cols], b.size.x);
            heights[i / cols] = Mathf.Max(heights[i / cols], b.size.y);
        }
        float y = 0f;
        for (int r = 0; r < rows; r++)
        {
            float x = 0f;
            for (int c = 0; c < cols && r * cols + c < children.Count; c++)
            {
                int i = r * cols + c;
                Transform t = children[i];
                Vector3 pos = t.localPosition;
                pos.x = x + padding.x - bounds[i].min.x;
                pos.y = -(y + padding.y) - bounds[i].max.y;
                t.localPosition = pos;
                x += widths[c] + padding.x * 2f;
            }
            y += heights[r] + padding.y * 2f;
        }
    }
}
