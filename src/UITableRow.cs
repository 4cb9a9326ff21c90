/*
 * Lays out children in groups of columns: each group runs downward, and each new group starts a
 * strip to the right of the one before. The first pass measures every child's scaled bounds and
 * merges them into per-index and per-group bounds. The second pass pins each child's left and top
 * edges to running x and y offsets, then shifts the child by those merged bounds and by the
 * padding.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 表格布局
/// 将 row1 向右排列
/// </summary>
public class UITableRow : UITable {

	protected override void RepositionVariableSize (List<Transform> children) {
		float xOffset = 0f, fCurRowTop = 0f;

		int colNum = columns > 0 ? children.Count/columns+1 : 1;
		int rowNum = columns > 0 ? columns : children.Count;

		//得到所有孩子的边框
		Bounds[,] bounds = new Bounds[rowNum, colNum];
		Bounds[] colBounds = new Bounds[rowNum];
		Bounds[] rowBounds = new Bounds[colNum];
		int col = 0, row = 0;
		for (int i = 0, imax = children.Count; i < imax; ++i) {
			Transform t = children[i];
			Bounds b = NGUIMath.CalculateRelativeWidgetBounds(t);
			
			Vector3 scale = t.localScale;
			//适应有缩放的情况
			b.min = Vector3.Scale(b.min, scale);
			b.max = Vector3.Scale(b.max, scale);
			bounds[col, row] = b;
			// Both arrays start as zero-size bounds at the origin, so every merged bound also
			// contains the origin.
			colBounds[col].Encapsulate(b);
			rowBounds[row].Encapsulate(b);

			if(++col >= columns && columns > 0)
			{
				col = 0;
				++row;
			}
		}

		//计数
		col = 0;
		row = 0;

		//由左向右 每行中最高的孩子 决定下一行
		//低矮的孩子们 根据自已的锚点 进行上下底部对齐的操作
		for (int i = 0, imax = children.Count; i < imax; ++i) {
			Transform t = children[i];
			Bounds b = bounds[col, row];
			Bounds colBound = colBounds[col];
			Bounds rowBound = rowBounds[row];
			
			// Before the adjustments below, the child's left edge lands at xOffset and its top
			// edge at -fCurRowTop.
			Vector3 pos = t.localPosition;
			
			//X对齐
			pos.x = xOffset + b.extents.x - b.center.x;

			//Y对齐
			pos.y = -(fCurRowTop + b.extents.y + b.center.y);
			pos.x += (b.min.x - colBound.min.x + padding.x);			//+ padding 跟 最高的身高对齐
			// A shorter child moves down by half the height gap, e.g. a child 20 high in a 40-high
			// group drops by 10 before padding.
			pos.y += (b.max.y - b.min.y - rowBound.max.y + rowBound.min.y) * 0.5f - padding.y;	//高矮对齐

			fCurRowTop += rowBound.size.y + padding.y * 2f;

			//应用位置
			t.localPosition = pos;

			//下一行
			if(++col >= columns && columns > 0)
			{
				col = 0;
				++row;
				fCurRowTop = 0;

				// The next strip begins past the width of the merged bounds for the last index of
				// this group, plus padding on both sides.
				xOffset += colBound.max.x - colBound.min.x + (padding.x * 2f);
			}
		}
	}
}
