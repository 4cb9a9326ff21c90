/*
 * Loads the MonsterPrefabConfig table into dic, mapping each id in column 0 to the name in column
 * 1. OnLoaded clears dic, skips the first three rows and lets a repeated id replace the earlier
 * one.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class MonsterPrefabConfig
{
    public int m_Id;
    public string m_Name;
    public MonsterPrefabConfig()
    {
    }

    public static Dictionary<int, MonsterPrefabConfig> dic = new Dictionary<int, MonsterPrefabConfig>();

    public static void load()
    {
        CsvHelper.ParseCSV("MonsterPrefabConfig", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0)
                continue;
            MonsterPrefabConfig elem = new MonsterPrefabConfig();
            if( strs.Length > 0 && !string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.m_Id);
            // A row with only one field leaves m_Name null.
            if (strs.Length > 1) elem.m_Name = strs[1];
			dic[elem.m_Id] = elem;
		}
	}

}
