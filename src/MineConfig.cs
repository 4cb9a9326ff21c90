/*
 * The mine table: for each level band (MinLv..MaxLv) the yield per minute of a low, medium and
 * high mine. SingleMine.nHoleKey finds a mine's row by its level. Rows from the 4th line of
 * MineConfig.csv.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class MineConfig
{
    public int ID;
    public int MinLv;
    public int MaxLv;
    public int Low;
    public int Medium;
    public int High;

    public static Dictionary<int, MineConfig> dic = new Dictionary<int, MineConfig>();

    public static void load()
    {
        CsvHelper.ParseCSV("MineConfig", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            MineConfig elem = new MineConfig();
            int.TryParse(strs[0], out elem.ID);
            if (strs.Length > 1) int.TryParse(strs[1], out elem.MinLv);
            if (strs.Length > 2) int.TryParse(strs[2], out elem.MaxLv);
            if (strs.Length > 3) int.TryParse(strs[3], out elem.Low);
            if (strs.Length > 4) int.TryParse(strs[4], out elem.Medium);
            if (strs.Length > 5) int.TryParse(strs[5], out elem.High);
            dic[elem.ID] = elem;
        }
    }
}
