/*
 * The extra-attribute quality levels of each item level: an extra attribute at level
 * nMaxLv - 1 is at its best, and its colour is ranked against that.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class ItemQuality
{
    public int nLevel;
    public int nMaxLv;

    public static Dictionary<int, ItemQuality> dic = new Dictionary<int, ItemQuality>();

    public static void load()
    {
        CsvHelper.ParseCSV("ItemQuality", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            ItemQuality elem = new ItemQuality();
            if (strs.Length > 0 && !string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.nLevel);
            if (strs.Length > 1 && !string.IsNullOrEmpty(strs[1])) int.TryParse(strs[1], out elem.nMaxLv);
            dic[elem.nLevel] = elem;
        }
    }
}
