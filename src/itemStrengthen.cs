/*
 * Strengthening by item id: the item it upgrades into (-1 none) and the two attributes
 * that each upgrade level adds (amount per level, from level 0).
 */
using System;
using System.Collections.Generic;
using CSVHelper;

/// <summary>
/// One instance per CSV row, stored in dic under nID. type1num and type2num are indexed by upgrade
/// level, so a cell parsed to {5, 10, 15} gives 5 at level 0 and 15 at level 2.
/// </summary>
[Serializable]
public class itemStrengthen
{
    public int nID;
    public int upProduecID;
    public int type1;
    public int[] type1num;
    public int type2;
    public int[] type2num;

    public static Dictionary<int, itemStrengthen> dic = new Dictionary<int, itemStrengthen>();

    public static void load()
    {
        CsvHelper.ParseCSV("itemStrengthen", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        // Rows before index 3 are skipped, as are rows whose first cell is empty.
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            itemStrengthen elem = new itemStrengthen();
            if (strs.Length > 0 && !string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.nID);
            // An empty or missing cell leaves upProduecID at 0, not -1.
            if (strs.Length > 1 && !string.IsNullOrEmpty(strs[1])) int.TryParse(strs[1], out elem.upProduecID);
            if (strs.Length > 2 && !string.IsNullOrEmpty(strs[2])) int.TryParse(strs[2], out elem.type1);
            // A missing or empty cell gives an empty array, never null, so a level lookup must
            // check the length.
            elem.type1num = strs.Length > 3 && !string.IsNullOrEmpty(strs[3]) ? CsvHelper.ToIntArray(strs[3]) : new int[0];
            if (strs.Length > 4 && !string.IsNullOrEmpty(strs[4])) int.TryParse(strs[4], out elem.type2);
            elem.type2num = strs.Length > 5 && !string.IsNullOrEmpty(strs[5]) ? CsvHelper.ToIntArray(strs[5]) : new int[0];
            // A duplicate id overwrites the earlier row.
            dic[elem.nID] = elem;
        }
    }
}
