/*
 * Hero skills by skill id (role * 10000 + kind * 100): the name, icon and description keys, and the
 * names of the skill's three focuses.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

/// <summary>
/// One instance per CSV row, stored in dic under nID.
/// </summary>
[Serializable]
public class skillsconfig
{
    public int nID;
    public string name;
    public string icon;
    public string description;
    public string[] FocusNames;

    public static Dictionary<int, skillsconfig> dic = new Dictionary<int, skillsconfig>();

    public static void load()
    {
        CsvHelper.ParseCSV("skillsconfig", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        // Starts at row index 3, skipping the first three rows, and skips rows with an empty id
        // cell.
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            skillsconfig elem = new skillsconfig();
            if (strs.Length > 0 && !string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.nID);
            // Text cells are kept as they stand. A missing column leaves the field null, while an
            // empty cell gives an empty string.
            if (strs.Length > 1) elem.name = strs[1];
            if (strs.Length > 2) elem.icon = strs[2];
            if (strs.Length > 3) elem.description = strs[3];
            // Split by CsvHelper.ToStringArray. A missing or empty cell gives an empty array,
            // never null.
            elem.FocusNames = strs.Length > 4 && !string.IsNullOrEmpty(strs[4]) ? CsvHelper.ToStringArray(strs[4]) : new string[0];
            // A duplicate id overwrites the earlier row.
            dic[elem.nID] = elem;
        }
    }
}
