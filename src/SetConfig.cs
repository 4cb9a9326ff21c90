/*
 * Fashion sets: the items that make up a set and the attributes (kind and amount, pairwise)
 * that a set adds.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class SetConfig
{
    public int nSetId;
    public int[] Items;
    public int[] AttrType;
    public int[] AttrNum;

    /// <summary>
    /// Maps each set id to its row. A later row with the same id replaces the earlier one, because
    /// the indexer assignment overwrites rather than throwing.
    /// </summary>
    public static Dictionary<int, SetConfig> dic = new Dictionary<int, SetConfig>();

    public static void load()
    {
        CsvHelper.ParseCSV("SetConfig", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        // Reading starts at row index 3, so the first three rows never become sets.
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            SetConfig elem = new SetConfig();
            // If the id does not parse, nSetId stays 0 and the row is stored under key 0.
            if (strs.Length > 0 && !string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.nSetId);
            // A missing or empty column gives an empty array, never null, so Items, AttrType and
            // AttrNum can be looped over without null checks.
            elem.Items = strs.Length > 1 && !string.IsNullOrEmpty(strs[1]) ? CsvHelper.ToIntArray(strs[1]) : new int[0];
            elem.AttrType = strs.Length > 2 && !string.IsNullOrEmpty(strs[2]) ? CsvHelper.ToIntArray(strs[2]) : new int[0];
            elem.AttrNum = strs.Length > 3 && !string.IsNullOrEmpty(strs[3]) ? CsvHelper.ToIntArray(strs[3]) : new int[0];
            dic[elem.nSetId] = elem;
        }
    }
}
