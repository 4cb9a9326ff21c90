/*
 * Sockets by item quality: the most sockets an item may open, the item that opens one, how
 * many of it each further socket needs and the store entry that sells it.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class SocketConfig
{
    public int nQuality;
    public int nSocketMax;
    public int nItemID;
    public int[] nItemNeedNum;
    public int nItemBuyID;

    public static Dictionary<int, SocketConfig> dic = new Dictionary<int, SocketConfig>();

    public static void load()
    {
        CsvHelper.ParseCSV("SocketConfig", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            SocketConfig elem = new SocketConfig();
            if (strs.Length > 0 && !string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.nQuality);
            if (strs.Length > 1 && !string.IsNullOrEmpty(strs[1])) int.TryParse(strs[1], out elem.nSocketMax);
            if (strs.Length > 2 && !string.IsNullOrEmpty(strs[2])) int.TryParse(strs[2], out elem.nItemID);
            elem.nItemNeedNum = strs.Length > 3 && !string.IsNullOrEmpty(strs[3]) ? CsvHelper.ToIntArray(strs[3]) : new int[0];
            if (strs.Length > 4 && !string.IsNullOrEmpty(strs[4])) int.TryParse(strs[4], out elem.nItemBuyID);
            dic[elem.nQuality] = elem;
        }
    }
}
