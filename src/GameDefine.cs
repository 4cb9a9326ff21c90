/*
 * The game's tuning numbers: one row per GameDefineNum id, each a list of numbers (Num) that
 * SceneDefine hands out by index. Loaded from the GameDefine table: column 0 the id, column 1 the
 * row's name (a note), column 2 the numbers.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class GameDefine
{
    /// <summary>Kinds of buff effect results, numbered as the buff fix-value kinds.</summary>
    public enum effect_result
    {
        Eff_SpeedN = 1,
    }

    public int ID;
    public string Name;
    public float[] Num;

    public static Dictionary<int, GameDefine> dic = new Dictionary<int, GameDefine>();

    public static void load()
    {
        CsvHelper.ParseCSV("GameDefine", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            GameDefine elem = new GameDefine();
            int.TryParse(strs[0], out elem.ID);
            if (strs.Length > 1) elem.Name = strs[1];
            elem.Num = strs.Length > 2 ? CsvHelper.ToFloatArray(strs[2]) : new float[0];
            dic[elem.ID] = elem;
        }
    }
}
