/*
 * Arranges child transforms into a grid of coloums columns, filling left to right from the origin
 * and stepping down one cellHeight per row. Each child's z is reset to 0. A Reposition call made
 * before Start only sets repositionNow, so that layout happens on the first Update after Start.
 * Name sorting is optional, and a parent draggable panel's scrollbars are refreshed after each
 * layout.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 按朝向排序的自動表格組件
/// </summary>
[AddComponentMenu("NGUI/Interaction/UIGridTable")]
[ExecuteInEditMode]
public class UIGridTable : MonoBehaviour
{
    /// <summary>
    /// 未開啟格子距離 當要開啟一個新的物件也要對起位置按此設定排列
    /// </summary>
    public float cellWidth = 200f;              // 當此值為零時會排序樣式只會有一行
    public float cellHeight = 200f;             // 當此值為零時會排序樣式只會有一列
    /// <summary>
    /// With a value of 1 or less, every child gets its own row, because the counter reaches it
    /// after each child.
    /// </summary>
    public int coloums = 2;                     // 每行的個數

    /// <summary>
    /// 此表格類的多個設定
    /// </summary>
    public int maxPerLine = 0;                  // 最大的每行支程個數（暫時無用）
    public bool hideInactive = true;            // 是否跳過未激活的物件
    public bool repositionNow = false;          // 為真時在Update中重新排列
    public bool sorted = false;                 // 是否按名字順序先排列再改變坐標

    /// <summary>
    /// 私有資訊
    /// </summary>
    private bool mStarted = false;              // 是否已經呼叫Start初始化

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

    public static int SortByName(Transform a, Transform b)   // 按名子排序
    { 
        return string.Compare(a.name, b.name); 
    }

    /// <summary>
    /// 排列
    /// </summary>
    public void Reposition()
    {
        // Before Start the request is only flagged; Update carries it out once Start has run.
        if (false == mStarted)
        {
            repositionNow = true;
            return;
        }

        Transform myTrans = transform;
        int x = 0;
        int y = 0;

        if (sorted)
        {
            List<Transform> list = new List<Transform>();

            for (int i = 0; i < myTrans.childCount; ++i)
            {
                Transform t = myTrans.GetChild(i);
                if (t)
                {
                    if (!hideInactive || NGUITools.GetActive(t.gameObject)) 
                        list.Add(t);
                }
            }

            list.Sort(SortByName);

            int xCount = 0;
            int yCount = 0;
            foreach (Transform t in list)
            {
                // Starting from Vector3.zero discards each child's previous z as well as its x and
                // y.
                Vector3 newPos = Vector3.zero;
                newPos.x = xCount * cellWidth;
                newPos.y = -yCount * cellHeight;

                t.localPosition = newPos;

                xCount++;
                // Example with coloums 2 and 200-unit cells: children go to (0,0), (200,0),
                // (0,-200) and (200,-200).
                if (xCount >= coloums)
                {
                    xCount = 0;
                    yCount++;
                }
            }
        }
        else
        {
            int xCount = 0;
            int yCount = 0;
            for (int i = 0; i < myTrans.childCount; ++i)
            {
                Transform t = myTrans.GetChild(i);

                if (!NGUITools.GetActive(t.gameObject) && hideInactive) continue;

                Vector3 newPos = Vector3.zero;
                newPos.x = xCount * cellWidth;
                newPos.y = -yCount * cellHeight;

                t.localPosition = newPos;

                xCount++;
                if (xCount >= coloums)
                {
                    xCount = 0;
                    yCount++;
                }
            }
        }

        UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);

        if (drag != null)
        {
            drag.UpdateScrollbars(true);
        }
    }
}
