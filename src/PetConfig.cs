/*
 * Pets by id: the model prefab a pet shows.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class PetConfig
{
    public int nID;
    public int nPetPrefab;

    public static Dictionary<int, PetConfig> dic = new Dictionary<int, PetConfig>();

    public static void load()
    {
        CsvHelper.ParseCSV("PetConfig", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        // Data starts at the fourth row (index 3); the first three rows are never read as pets.
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            PetConfig elem = new PetConfig();
            // An id cell that is not an integer leaves nID at 0, so such rows all share key 0.
            if (strs.Length > 0 && !string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.nID);
            if (strs.Length > 1 && !string.IsNullOrEmpty(strs[1])) int.TryParse(strs[1], out elem.nPetPrefab);
            // A later row with the same id replaces the earlier one in dic.
            dic[elem.nID] = elem;
        }
    }
}
