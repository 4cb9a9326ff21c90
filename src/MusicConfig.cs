/*
 * Loads the MusicConfig table into dic, keyed by the scene-name text in column 0, with column 1
 * kept as m_szName. OnLoaded clears dic and skips the first three rows.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class MusicConfig
{
    public string m_sceneName;
    public string m_szName;
    public MusicConfig()
    {
    }

    public static Dictionary<string, MusicConfig> dic = new Dictionary<string, MusicConfig>();

    public static void load()
    {
        CsvHelper.ParseCSV("MusicConfig", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0)
                continue;
            MusicConfig elem = new MusicConfig();
            if (strs.Length > 0)
                elem.m_sceneName = strs[0];
            if (strs.Length > 1)
                elem.m_szName = strs[1];
            // The key is the raw cell text, so lookups are case-sensitive, and a later row for the
            // same scene replaces the earlier one.
            dic[elem.m_sceneName] = elem;
        }
    }

}
