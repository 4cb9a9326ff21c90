/*
 * Loads the AssistantConfig table into dic keyed by id (an AssistActionType value): the tasks of the
 * daily assistant with their name key, the count a day asks for, the activity points given, the
 * AssistUIType its Go button opens and whether the list shows it (Show 1). OnLoaded clears dic,
 * skips the first three rows and fills each field only when the row reaches its column.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class AssistantConfig
{
    public int id;
    public string Name;
    public int MaxTime = 1;
    public int ActivePoint;
    public int UIType;
    public int Show = 1;

    public AssistantConfig()
    {
    }

    public static Dictionary<int, AssistantConfig> dic = new Dictionary<int, AssistantConfig>();

    public static void load()
    {
        CsvHelper.ParseCSV("AssistantConfig", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            AssistantConfig elem = new AssistantConfig();
            if (strs.Length > 0 && !string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.id);
            if (strs.Length > 1) elem.Name = strs[1];
            if (strs.Length > 2 && !string.IsNullOrEmpty(strs[2])) int.TryParse(strs[2], out elem.MaxTime);
            if (strs.Length > 3 && !string.IsNullOrEmpty(strs[3])) int.TryParse(strs[3], out elem.ActivePoint);
            if (strs.Length > 4 && !string.IsNullOrEmpty(strs[4])) int.TryParse(strs[4], out elem.UIType);
            if (strs.Length > 5 && !string.IsNullOrEmpty(strs[5])) int.TryParse(strs[5], out elem.Show);
            dic[elem.id] = elem;
        }
    }
}
