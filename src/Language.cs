/*
 * The Language table: for each language setting (LoginInfo "Language"), the languages the player
 * may choose (LanguageCount). Each is a localization key and the name of a file under
 * Resources/Localization.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class Language
{
    public int ID;
    public string[] LanguageCount;

    public static Dictionary<int, Language> dic = new Dictionary<int, Language>();

    public static void load()
    {
        CsvHelper.ParseCSV("Language", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            Language elem = new Language();
            int.TryParse(strs[0], out elem.ID);
            elem.LanguageCount = strs.Length > 1 ? CsvHelper.ToStringArray(strs[1]) : new string[0];
            dic[elem.ID] = elem;
        }
    }
}
