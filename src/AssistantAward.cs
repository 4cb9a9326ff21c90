/*
 * Loads the AssistantAward table into dic keyed by Lv (0 to 4): the five reward tiers of the daily
 * assistant, each reached at NeedPoint activity points and giving the gift GiftID (GiftConfig).
 * OnLoaded clears dic, skips the first three rows and fills each field only when the row reaches
 * its column.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class AssistantAward
{
    public int Lv;
    public int NeedPoint;
    public int GiftID = -1;

    public AssistantAward()
    {
    }

    public static Dictionary<int, AssistantAward> dic = new Dictionary<int, AssistantAward>();

    public static void load()
    {
        CsvHelper.ParseCSV("AssistantAward", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            AssistantAward elem = new AssistantAward();
            if (strs.Length > 0 && !string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.Lv);
            if (strs.Length > 1 && !string.IsNullOrEmpty(strs[1])) int.TryParse(strs[1], out elem.NeedPoint);
            if (strs.Length > 2 && !string.IsNullOrEmpty(strs[2])) int.TryParse(strs[2], out elem.GiftID);
            dic[elem.Lv] = elem;
        }
    }
}
