/*
 * The effect prefab table: one row per effect id with the prefab's name, loaded from the
 * SkillPrefabConfig table (column 0 the id, column 1 the name). Monsters load hit, animation and
 * pet grade effects by these names (ResourceManager, kind "Effect").
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class SkillPrefabConfig
{
    public int m_Id;
    public string m_Name;

    public static Dictionary<int, SkillPrefabConfig> dic = new Dictionary<int, SkillPrefabConfig>();

    public static void load()
    {
        CsvHelper.ParseCSV("SkillPrefabConfig", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            SkillPrefabConfig elem = new SkillPrefabConfig();
            int.TryParse(strs[0], out elem.m_Id);
            if (strs.Length > 1) elem.m_Name = strs[1];
            dic[elem.m_Id] = elem;
        }
    }
}
