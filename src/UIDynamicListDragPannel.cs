/*
 * A scrolling list (a draggable panel) whose rows are made on demand: Create(n) leaves exactly n
 * rows under root (the rows it has are kept, missing ones are copies of template, extra ones are
 * removed) and lays them out; Childs gives them in order; RemoveAll removes them; ResetPosition
 * scrolls back to the start. Rows are laid out by root's UIGrid or UITable when it has one, else
 * one under the other, cellHeight apart. The template itself, when it sits in the scene, is hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIDynamicListDragPannel : UIDraggablePanel
{
    /// <summary>The row prefab.</summary>
    public GameObject template;
    /// <summary>The parent of the rows (this object when unset).</summary>
    public Transform root;
    public float cellHeight = 80f;

    List<GameObject> mChilds = new List<GameObject>();

    /// <summary>The rows, in order.</summary>
    public List<GameObject> Childs { get { return mChilds; } }

    public void Create(int count)
    {
        if (root == null)
        {
            root = transform;
        }
        if (template != null && template.transform.parent != null && template.activeSelf)
        {
            template.SetActive(false);
        }
        mChilds.RemoveAll(r => r == null);
        while (mChilds.Count > count && mChilds.Count > 0)
        {
            GameObject extra = mChilds[mChilds.Count - 1];
            mChilds.RemoveAt(mChilds.Count - 1);
            extra.SetActive(false);
            extra.transform.parent = null;
            Object.Destroy(extra);
        }
        while (mChilds.Count < count)
        {
            GameObject row = template != null ? NGUITools.AddChild(root.gameObject, template) : NGUITools.AddChild(root.gameObject);
            row.name = mChilds.Count.ToString();
            if (!row.activeSelf)
            {
                row.SetActive(true);
            }
            mChilds.Add(row);
        }
        UIGrid grid = root.GetComponent<UIGrid>();
        UITable table = root.GetComponent<UITable>();
        if (grid != null)
        {
            grid.Reposition();
        }
        else if (table != null)
        {
            table.Reposition();
        }
        else
        {
            for (int i = 0; i < mChilds.Count; i++)
            {
                mChilds[i].transform.localPosition = new Vector3(0f, -cellHeight * i, 0f);
            }
        }
        UpdateScrollbars(true);
    }

    public void RemoveAll()
    {
        Create(0);
    }
}
