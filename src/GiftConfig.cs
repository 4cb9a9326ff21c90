/*
 * Loads the GiftConfig table into dic keyed by id: a gift box with its name and description keys,
 * its icon, the items it holds (ItemID with the matching ItemNum counts) and the extra attributes
 * its equipment shows (ExAttrType with the matching ExAttrNum values), which
 * GlobalTools.MakeItemExattr puts on a gift item. OnLoaded clears dic, skips the first three rows
 * and fills each field only when the row reaches its column.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class GiftConfig
{
    public int id;
    public string NameKey;
    public string Desc;
    public string Icon;
    public int[] ItemID = new int[0];
    public int[] ItemNum = new int[0];
    /// <summary>
    /// ItemAddAttr values of the extra attributes, one per entry of ExAttrNum.
    /// </summary>
    public int[] ExAttrType = new int[0];
    public int[] ExAttrNum = new int[0];

    public GiftConfig()
    {
    }

    public static Dictionary<int, GiftConfig> dic = new Dictionary<int, GiftConfig>();

    public static void load()
    {
        CsvHelper.ParseCSV("GiftConfig", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            GiftConfig elem = new GiftConfig();
            if (strs.Length > 0 && !string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.id);
            if (strs.Length > 1) elem.NameKey = strs[1];
            if (strs.Length > 2) elem.Desc = strs[2];
            if (strs.Length > 3) elem.Icon = strs[3];
            if (strs.Length > 4 && !string.IsNullOrEmpty(strs[4])) elem.ItemID = CsvHelper.ToIntArray(strs[4]);
            if (strs.Length > 5 && !string.IsNullOrEmpty(strs[5])) elem.ItemNum = CsvHelper.ToIntArray(strs[5]);
            if (strs.Length > 6 && !string.IsNullOrEmpty(strs[6])) elem.ExAttrType = CsvHelper.ToIntArray(strs[6]);
            if (strs.Length > 7 && !string.IsNullOrEmpty(strs[7])) elem.ExAttrNum = CsvHelper.ToIntArray(strs[7]);
            dic[elem.id] = elem;
        }
    }
}
