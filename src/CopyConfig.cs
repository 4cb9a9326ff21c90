/*
 * The copy (dungeon) table: name key, CopyType, scene, entry level and icon of each copy.
 * CopyManager reads it for copy names and levels and takes the COPY_TYPE_CHALLENGE rows, by id,
 * as the challenge modes. Rows from the 4th line of CopyConfig.csv.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class CopyConfig
{
    public int m_nID;
    public string m_szName = string.Empty;
    public int m_nCopyType;
    public string m_SceneName = string.Empty;
    public int m_nLevel;
    public string m_szIcon = string.Empty;

    public static Dictionary<int, CopyConfig> dic = new Dictionary<int, CopyConfig>();

    public static void load()
    {
        CsvHelper.ParseCSV("CopyConfig", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            CopyConfig elem = new CopyConfig();
            int.TryParse(strs[0], out elem.m_nID);
            if (strs.Length > 1) elem.m_szName = strs[1];
            if (strs.Length > 2) int.TryParse(strs[2], out elem.m_nCopyType);
            if (strs.Length > 3) elem.m_SceneName = strs[3];
            if (strs.Length > 4) int.TryParse(strs[4], out elem.m_nLevel);
            if (strs.Length > 5) elem.m_szIcon = strs[5];
            dic[elem.m_nID] = elem;
        }
    }
}
