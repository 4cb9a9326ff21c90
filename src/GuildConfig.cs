/*
 * Loads the GuildConfig table into dic keyed by guild level (column 0): the guild experience that
 * ends each level (column 1). GuildManager.GetGuildLevel takes the first level whose threshold is
 * above the guild's experience, so the ids must run 1..Count. OnLoaded clears dic, skips the
 * first three rows and fills each field only when the row reaches its column.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class GuildConfig
{
    public int GuildID;
    public int GuildExp;

    public GuildConfig()
    {
    }

    public static Dictionary<int, GuildConfig> dic = new Dictionary<int, GuildConfig>();

    public static void load()
    {
        CsvHelper.ParseCSV("GuildConfig", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0)
                continue;
            GuildConfig elem = new GuildConfig();
            if (strs.Length > 0 && !string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.GuildID);
            if (strs.Length > 1 && !string.IsNullOrEmpty(strs[1])) int.TryParse(strs[1], out elem.GuildExp);
            dic[elem.GuildID] = elem;
        }
    }
}
