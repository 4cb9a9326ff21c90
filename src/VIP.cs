/*
 * The VIP table: what each VIP level allows, by level (VIP.dic[level]): free soul catches, guild
 * donations, and mine stone grabs and stone purchases a day.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class VIP
{
    public int Level;
    public int CatchSoul;
    public int DonationCount;
    public int stonetimes;
    public int buystonetimes;

    public static Dictionary<int, VIP> dic = new Dictionary<int, VIP>();

    public static void load()
    {
        CsvHelper.ParseCSV("VIP", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            VIP elem = new VIP();
            int.TryParse(strs[0], out elem.Level);
            if (strs.Length > 1) int.TryParse(strs[1], out elem.CatchSoul);
            if (strs.Length > 2) int.TryParse(strs[2], out elem.DonationCount);
            if (strs.Length > 3) int.TryParse(strs[3], out elem.stonetimes);
            if (strs.Length > 4) int.TryParse(strs[4], out elem.buystonetimes);
            dic[elem.Level] = elem;
        }
    }
}
