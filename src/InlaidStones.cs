/*
 * Gems by item id: the attribute kind a gem adds when set in a socket and its amount.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class InlaidStones
{
    public int nID;
    public int AttrType;
    public int BaseNum;

    /// <summary>
    /// A row with an id already loaded replaces the earlier one, since OnLoaded writes by key.
    /// </summary>
    public static Dictionary<int, InlaidStones> dic = new Dictionary<int, InlaidStones>();

    public static void load()
    {
        CsvHelper.ParseCSV("InlaidStones", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        // Clearing first makes each load replace the table instead of adding to it.
        dic.Clear();
        // The first three rows are skipped; data starts at the fourth.
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            InlaidStones elem = new InlaidStones();
            // An id cell that is not a number leaves nID at 0, so such rows share key 0.
            if (strs.Length > 0 && !string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.nID);
            if (strs.Length > 1 && !string.IsNullOrEmpty(strs[1])) int.TryParse(strs[1], out elem.AttrType);
            if (strs.Length > 2 && !string.IsNullOrEmpty(strs[2])) int.TryParse(strs[2], out elem.BaseNum);
            dic[elem.nID] = elem;
        }
    }
}
