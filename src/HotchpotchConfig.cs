/*
 * Loads the HotchpotchConfig table into dic keyed by id: the events of the event calendar. A row
 * names its page (0 to 2), texts, icon, the icons and descriptions of up to four rewards, the
 * AssistUIType its Join button opens (ActionNum), the level it needs, the weekdays it runs (0 =
 * Sunday; none = every day) and its hours (StartTime and EndTime as HH:mm; none = all day), its kind
 * (0 plain, 1 world boss, 2 SM tower, 3 challenge, 4 brave-man tournament) and whether it has an aid
 * instruction (Intervence 1). OnLoaded clears dic, skips the first three rows and fills each field
 * only when the row reaches its column.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class HotchpotchConfig
{
    public const int KIND_WORLD_BOSS = 1;
    public const int KIND_SM_TOWER = 2;
    public const int KIND_CHALLENGE = 3;
    public const int KIND_BRAVE_TOURNAMENT = 4;

    public int id;
    public int Page;
    public string Name;
    public string Desc;
    public string Icon;
    public string[] GiftIcon = new string[0];
    public string[] GiftDesc = new string[0];
    public int ActionNum;
    public int LimitLev;
    public int[] OpenDays = new int[0];
    public string StartTime;
    public string EndTime;
    public int Kind;
    public int Intervence;

    public HotchpotchConfig()
    {
    }

    public static Dictionary<int, HotchpotchConfig> dic = new Dictionary<int, HotchpotchConfig>();

    public static void load()
    {
        CsvHelper.ParseCSV("HotchpotchConfig", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            HotchpotchConfig elem = new HotchpotchConfig();
            if (strs.Length > 0 && !string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.id);
            if (strs.Length > 1 && !string.IsNullOrEmpty(strs[1])) int.TryParse(strs[1], out elem.Page);
            if (strs.Length > 2) elem.Name = strs[2];
            if (strs.Length > 3) elem.Desc = strs[3];
            if (strs.Length > 4) elem.Icon = strs[4];
            if (strs.Length > 5 && !string.IsNullOrEmpty(strs[5])) elem.GiftIcon = CsvHelper.ToStringArray(strs[5]);
            if (strs.Length > 6 && !string.IsNullOrEmpty(strs[6])) elem.GiftDesc = CsvHelper.ToStringArray(strs[6]);
            if (strs.Length > 7 && !string.IsNullOrEmpty(strs[7])) int.TryParse(strs[7], out elem.ActionNum);
            if (strs.Length > 8 && !string.IsNullOrEmpty(strs[8])) int.TryParse(strs[8], out elem.LimitLev);
            if (strs.Length > 9 && !string.IsNullOrEmpty(strs[9])) elem.OpenDays = CsvHelper.ToIntArray(strs[9]);
            if (strs.Length > 10) elem.StartTime = strs[10];
            if (strs.Length > 11) elem.EndTime = strs[11];
            if (strs.Length > 12 && !string.IsNullOrEmpty(strs[12])) int.TryParse(strs[12], out elem.Kind);
            if (strs.Length > 13 && !string.IsNullOrEmpty(strs[13])) int.TryParse(strs[13], out elem.Intervence);
            dic[elem.id] = elem;
        }
    }
}
