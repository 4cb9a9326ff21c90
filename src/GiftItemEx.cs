/*
 * Gift items by item id: how many sockets a gift item shows already open.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

/// <summary>
/// Loads the GiftItemEx table into dic, keyed by item id, with the number of sockets that gift item
/// shows open. OnLoaded clears dic, starts at row index 3, skips rows whose first column is empty,
/// and a later row with the same id replaces the earlier one.
/// </summary>
[Serializable]
public class GiftItemEx
{
    public int nID;
    public int nSocketNum;

    public static Dictionary<int, GiftItemEx> dic = new Dictionary<int, GiftItemEx>();

    public static void load()
    {
        CsvHelper.ParseCSV("GiftItemEx", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            GiftItemEx elem = new GiftItemEx();
            if (strs.Length > 0 && !string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.nID);
            // An empty or unparsable second column leaves nSocketNum at 0.
            if (strs.Length > 1 && !string.IsNullOrEmpty(strs[1])) int.TryParse(strs[1], out elem.nSocketNum);
            dic[elem.nID] = elem;
        }
    }
}
