/*
 * Lays out a transform's direct children in one line, centre after centre by their widget bounds,
 * along x or y in the direction that type picks. Reposition gathers the children, can drop
 * inactive ones and sort the rest by name, then places them. Afterwards it can constrain the line
 * to the enclosing panel and refresh that panel's scrollbars. Those panel references are looked up
 * only in Start and only when keepWithinPanel is set, so changing that flag after Start has no
 * effect. Setting repositionNow, even in the editor, requests one layout in the next LateUpdate.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class UICol : MonoBehaviour
{
    public bool hideInactive = true;
    /// <summary>
    /// Each step subtracts padding, so a positive value pulls the next child closer and a negative
    /// value opens a gap.
    /// </summary>
    public float padding = 0f;
    public bool sorted = false;
    public bool repositionNow = false;
    public bool keepWithinPanel = false;
    /// <summary>
    /// Gates only the panel constraint in Reposition; the scrollbar refresh does not depend on it.
    /// </summary>
    public bool repostionAsPannel = true;
    /// <summary>
    /// Type 0 X/add, Type 1 Y/reduce, Type 2 X/reduce, Type 3 Y/add
    /// </summary>
    public int type = 1;

    #region CALLBACK
    UIPanel mPanel;

    UIDraggablePanel mDrag;
    #endregion

    #region SORT METHOD
    static public int SortByName(Transform a, Transform b) { return string.Compare(a.name, b.name); }

    #endregion
    #region REPOSITION METHOD

    /// <summary>
    /// Each centre goes half a width past the running edge, which starts at 0, and y is forced to
    /// 0. Bounds are relative to the child and scaled by its localScale, so widths count in this
    /// object's space. Example: widths 100 and 60 with padding 10 put the first centre at x=50, the
    /// edge at 100-10=90, and the second centre at 120.
    /// </summary>
    private void RepositionVariableX_Add(List<Transform> children)
    {
        float width = 0f;

        for (int i = 0; i < children.Count; ++i)
        {
            Transform t = children[i];

            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(t);
            Vector3 scale = t.localScale;
            bounds.min = Vector3.Scale(bounds.min, scale);
            bounds.max = Vector3.Scale(bounds.max, scale);

            width += bounds.size.x / 2f;

            Vector3 pos = t.localPosition;
            pos.x = width;
            pos.y = 0f;
            t.localPosition = pos;
            width += bounds.size.x / 2f - this.padding;
        }
    }

    /// <summary>
    /// Mirrors the x-add case toward negative x, so the first child's right edge sits at 0.
    /// </summary>
    private void RepositionVariableX_Reduce(List<Transform> children)
    {
        float width = 0f;

        for (int i = 0; i < children.Count; ++i)
        {
            Transform t = children[i];

            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(t);
            Vector3 scale = t.localScale;
            bounds.min = Vector3.Scale(bounds.min, scale);
            bounds.max = Vector3.Scale(bounds.max, scale);

            width -= bounds.size.x / 2f;

            Vector3 pos = t.localPosition;
            pos.x = width;
            pos.y = 0f;
            t.localPosition = pos;
            width -= bounds.size.x / 2f - this.padding;
        }
    }
    private void RepositionVariableY_Add(List<Transform> children)
    {
        float width = 0f;

        for (int i = 0; i < children.Count; ++i)
        {
            Transform t = children[i];

            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(t);
            Vector3 scale = t.localScale;
            bounds.min = Vector3.Scale(bounds.min, scale);
            bounds.max = Vector3.Scale(bounds.max, scale);

            width += bounds.size.y / 2f;

            Vector3 pos = t.localPosition;
            pos.y = width;
            pos.x = 0f;
            t.localPosition = pos;
            width += bounds.size.y / 2f - this.padding;
        }
    }
    /// <summary>
    /// Stacks downward from 0, which is the default layout because type starts at 1; padding again
    /// shortens each step.
    /// </summary>
    private void RepositionVariableY_Reduce(List<Transform> children)
    {
        float width = 0f;

        for (int i = 0; i < children.Count; ++i)
        {
            Transform t = children[i];

            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(t);
            Vector3 scale = t.localScale;
            bounds.min = Vector3.Scale(bounds.min, scale);
            bounds.max = Vector3.Scale(bounds.max, scale);

            width -= bounds.size.y / 2f;

            Vector3 pos = t.localPosition;
            pos.y = width;
            pos.x = 0f;
            t.localPosition = pos;
            width -= bounds.size.y / 2f - this.padding;
        }
    }
    /// <summary>
    /// A type outside 0 to 3 matches no case and leaves the children where they are.
    /// </summary>
    protected virtual void RepositionVariableSize(List<Transform> children)
    {
        switch (type)
        {
            case 0: RepositionVariableX_Add(children); break;
            case 1: RepositionVariableY_Reduce(children); break;
            case 2: RepositionVariableX_Reduce(children); break;
            case 3: RepositionVariableY_Add(children); break;
        }
    }
    public void Reposition()
    {
        Transform myTrans = transform;

        List<Transform> children = new List<Transform>();

        for (int i = 0; i < myTrans.childCount; ++i)
        {
            Transform t = myTrans.GetChild(i);
            // With hideInactive off, disabled children keep their slot in the line.
            if (!hideInactive || t.gameObject.activeSelf)
            {
                children.Add(t);
            }
        }

        // Children are ordered by plain name comparison, so Item10 comes before Item2.
        if (sorted) children.Sort(SortByName);

        if (children.Count > 0) RepositionVariableSize(children);

        // mPanel is non-null only when keepWithinPanel found a panel in Start.
        if (mPanel != null && repostionAsPannel) mPanel.ConstrainTargetToBounds(myTrans, true);

        if (mDrag != null) mDrag.UpdateScrollbars(true);
    }
    #endregion
    #region UNITY_CALLBACK
    void Start()
    {
        if (keepWithinPanel)
        {
            mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
            mDrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
        }
        Reposition();
    }

    void LateUpdate()
    {
        if (repositionNow)
        {
            // The flag is cleared before laying out, so each request runs exactly once.
            repositionNow = false;
            Reposition();
        }

    }
    #endregion
}
