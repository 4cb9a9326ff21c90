/*
 * Loads the Collect table into dic keyed by id: the prizes of a collection-exchange activity. Type
 * is the activity's nSubType, CostType picks the prize slot (1 or 2) and ItemID lists the collected
 * items the exchange needs, one of each; ItemDes, GiftDesc and GiftIcon are the slot's texts and
 * icon. OnLoaded clears dic, skips the first three rows and fills each field only when the row
 * reaches its column.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class Collect
{
    public int id;
    public int Type;
    public int CostType;
    public int[] ItemID = new int[0];
    public string ItemDes;
    public string GiftDesc;
    public string GiftIcon;

    public Collect()
    {
    }

    public static Dictionary<int, Collect> dic = new Dictionary<int, Collect>();

    public static void load()
    {
        CsvHelper.ParseCSV("Collect", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            Collect elem = new Collect();
            if (strs.Length > 0 && !string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.id);
            if (strs.Length > 1 && !string.IsNullOrEmpty(strs[1])) int.TryParse(strs[1], out elem.Type);
            if (strs.Length > 2 && !string.IsNullOrEmpty(strs[2])) int.TryParse(strs[2], out elem.CostType);
            if (strs.Length > 3 && !string.IsNullOrEmpty(strs[3])) elem.ItemID = CsvHelper.ToIntArray(strs[3]);
            if (strs.Length > 4) elem.ItemDes = strs[4];
            if (strs.Length > 5) elem.GiftDesc = strs[5];
            if (strs.Length > 6) elem.GiftIcon = strs[6];
            dic[elem.id] = elem;
        }
    }
}
