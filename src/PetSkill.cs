/*
 * Pet skills by item id: the attribute a skill adds with its amount per level, and the
 * numbers its description shows per level (nDescNum1 starts with -1 when it shows one).
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class PetSkill
{
    public int nID;
    public int nAttrType;
    public float[] nBuffID;
    public int[] nDescNum;
    public int[] nDescNum1;

    public static Dictionary<int, PetSkill> dic = new Dictionary<int, PetSkill>();

    public static void load()
    {
        CsvHelper.ParseCSV("PetSkill", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            PetSkill elem = new PetSkill();
            if (strs.Length > 0 && !string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.nID);
            if (strs.Length > 1 && !string.IsNullOrEmpty(strs[1])) int.TryParse(strs[1], out elem.nAttrType);
            elem.nBuffID = strs.Length > 2 && !string.IsNullOrEmpty(strs[2]) ? CsvHelper.ToFloatArray(strs[2]) : new float[0];
            elem.nDescNum = strs.Length > 3 && !string.IsNullOrEmpty(strs[3]) ? CsvHelper.ToIntArray(strs[3]) : new int[0];
            elem.nDescNum1 = strs.Length > 4 && !string.IsNullOrEmpty(strs[4]) ? CsvHelper.ToIntArray(strs[4]) : new int[0];
            dic[elem.nID] = elem;
        }
    }
}
