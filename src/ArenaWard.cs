/*
 * The arena ranking reward table: the rank range (MinRank..MaxRank) of each reward row and its
 * courage medals and gems. SimpleRankFrame shows one row per entry (ArenaManager.ArenaWardNum).
 * Rows from the 4th line of ArenaWard.csv.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class ArenaWard
{
    public int ID;
    public int MinRank;
    public int MaxRank;
    public int Medal;
    public int Gem;

    public static Dictionary<int, ArenaWard> dic = new Dictionary<int, ArenaWard>();

    public static void load()
    {
        CsvHelper.ParseCSV("ArenaWard", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            ArenaWard elem = new ArenaWard();
            int.TryParse(strs[0], out elem.ID);
            if (strs.Length > 1) int.TryParse(strs[1], out elem.MinRank);
            if (strs.Length > 2) int.TryParse(strs[2], out elem.MaxRank);
            if (strs.Length > 3) int.TryParse(strs[3], out elem.Medal);
            if (strs.Length > 4) int.TryParse(strs[4], out elem.Gem);
            dic[elem.ID] = elem;
        }
    }

    /// <summary>The row at a position in id order, or null past the end.</summary>
    public static ArenaWard GetByIndex(int index)
    {
        List<int> keys = new List<int>(dic.Keys);
        keys.Sort();
        return index >= 0 && index < keys.Count ? dic[keys[index]] : null;
    }
}
