/*
 * Soul stones by item id: the attribute a soul stone adds.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class SoulStoneAttr
{
    public int nID;
    public int AttrType;
    public int[] AddNum;

    public static Dictionary<int, SoulStoneAttr> dic = new Dictionary<int, SoulStoneAttr>();

    public static void load()
    {
        CsvHelper.ParseCSV("SoulStoneAttr", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        // Rows at index 0 to 2 are skipped, so data starts at the fourth row; a row with an empty
        // first cell is also skipped.
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            SoulStoneAttr elem = new SoulStoneAttr();
            // An id that fails to parse leaves nID at 0, so that row is stored under key 0.
            if (strs.Length > 0 && !string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.nID);
            if (strs.Length > 1 && !string.IsNullOrEmpty(strs[1])) int.TryParse(strs[1], out elem.AttrType);
            // A missing or empty third cell gives an empty array, for which SoulStone.m_AddNum
            // returns 0.
            elem.AddNum = strs.Length > 2 && !string.IsNullOrEmpty(strs[2]) ? CsvHelper.ToIntArray(strs[2]) : new int[0];
            // A later row with the same id replaces the earlier one.
            dic[elem.nID] = elem;
        }
    }
}
