/*
 * Loads the LuckyTree table into dic keyed by id: the prizes of the wishing tree, each with the draw
 * group it belongs to (CostType 0 for the gem draws, 1 for the gold draw) and the item and count it
 * gives. The wishing-tree screen shows the prizes of the current group and turns the prize ids of a
 * ten-draw reply into items. OnLoaded clears dic, skips the first three rows and fills each field
 * only when the row reaches its column.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class LuckyTree
{
    public int id;
    public int CostType;
    public int ItemID;
    public int ItemNum = 1;

    public LuckyTree()
    {
    }

    public static Dictionary<int, LuckyTree> dic = new Dictionary<int, LuckyTree>();

    public static void load()
    {
        CsvHelper.ParseCSV("LuckyTree", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            LuckyTree elem = new LuckyTree();
            if (strs.Length > 0 && !string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.id);
            if (strs.Length > 1 && !string.IsNullOrEmpty(strs[1])) int.TryParse(strs[1], out elem.CostType);
            if (strs.Length > 2 && !string.IsNullOrEmpty(strs[2])) int.TryParse(strs[2], out elem.ItemID);
            if (strs.Length > 3 && !string.IsNullOrEmpty(strs[3])) int.TryParse(strs[3], out elem.ItemNum);
            dic[elem.id] = elem;
        }
    }
}
