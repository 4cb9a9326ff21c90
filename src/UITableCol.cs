/*
 * Stacks each child of the table downward by its scaled widget height, replacing UITable's
 * variable-size placement. A first pass measures every child's bounds, then a second pass sets
 * local positions with x fixed at 0 and a running vertical offset that restarts after every
 * columns children.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 表格布局
/// 将 column1 向下排列
/// 
/// 要转动方向 y 轴在 NGUI 中 上下数值是颠倒的 所以 此部分未转换
/// </summary>
[ExecuteInEditMode]
public class UITableCol : UITable {

    protected override void RepositionVariableSize (List<Transform> children) {
        //得到所有孩子的边框
        Bounds[] bounds = new Bounds[children.Count];

        int col = 0, row = 0;
        for (int i = 0, imax = children.Count; i < imax; ++i) {
            Transform t = children[i];
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t);

            Vector3 scale = t.localScale;
            //适应有缩放的情况
            b.min = Vector3.Scale(b.min, scale);
            b.max = Vector3.Scale(b.max, scale);
            bounds[i] = b;
        }

        //计数
        col = 0;
        row = 0;

        float y = 0;
        for (int i = 0, imax = children.Count; i < imax; ++i) {
            Transform t = children[i];
            Bounds b = bounds[i];
            // Each position starts from the table's own local position, so z, and for the first
            // child also y, come from the table.
            Vector3 pos = transform.localPosition;

            if (i != 0) {
                pos.y = y;
            }
            else {
                pos = transform.localPosition;
            }
            // Running offset: heights 20 and 30 with padding.y 5 put child 1 at y = -30 and leave
            // y at -70 for child 2.
            y -= b.size.y + (padding.y * 2f);

            pos.x = 0;

            //应用位置
            t.localPosition = pos;

            // With columns at 0 or less this never fires, so all children form a single stack.
            if (++col >= columns && columns > 0) {
                col = 0;
                ++row;

                //将高度还原 进行新的一行计算
                y = 0f;
            }
        }
    }
}
