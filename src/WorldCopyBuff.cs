/*
 * The world boss buff table, keyed by buff level 1..n: the damage bonus in percent and the cost of
 * buying that level with spirit (Cost) or with gems (CostGem). Rows from the 4th line of
 * WorldCopyBuff.csv.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class WorldCopyBuff
{
    public int ID;
    public int UpPercent;
    public int Cost;
    public int CostGem;

    public static Dictionary<int, WorldCopyBuff> dic = new Dictionary<int, WorldCopyBuff>();

    public static void load()
    {
        CsvHelper.ParseCSV("WorldCopyBuff", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            WorldCopyBuff elem = new WorldCopyBuff();
            int.TryParse(strs[0], out elem.ID);
            if (strs.Length > 1) int.TryParse(strs[1], out elem.UpPercent);
            if (strs.Length > 2) int.TryParse(strs[2], out elem.Cost);
            if (strs.Length > 3) int.TryParse(strs[3], out elem.CostGem);
            dic[elem.ID] = elem;
        }
    }
}
