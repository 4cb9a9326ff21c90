/*
 * The monsters of each copy (CopyMonsterConfig table): per copy id, the monster ids and, in the
 * same order, how many of each. load() reads the table; rows from the 4th are data.
 */
using System.Collections.Generic;
using CSVHelper;

public class CopyMonsterInfo
{
    public int m_CopyID;
    public List<int> m_MonsterID = new List<int>();
    public List<int> m_MonsterNum = new List<int>();
}

public static class CopyMonsterConfig
{
    public static Dictionary<int, CopyMonsterInfo> dic = new Dictionary<int, CopyMonsterInfo>();

    public static void load()
    {
        CsvHelper.ParseCSV("CopyMonsterConfig", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            CopyMonsterInfo info = new CopyMonsterInfo();
            if (strs.Length < 1 || !int.TryParse(strs[0], out info.m_CopyID))
            {
                continue;
            }
            if (strs.Length > 1)
            {
                info.m_MonsterID.AddRange(CsvHelper.ToIntArray(strs[1]));
            }
            if (strs.Length > 2)
            {
                info.m_MonsterNum.AddRange(CsvHelper.ToIntArray(strs[2]));
            }
            dic[info.m_CopyID] = info;
        }
    }
}
