/*
 * Skill trainings by id (0, 1, 2 ...): name, icon, the attribute a training adds as
 * A*L*L + B*L + C at level L, scaled by the role's coefficient, the cost scale and the mission
 * after which it opens.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class SkillTraining
{
    public int ID;
    public string Name;
    public string Icon;
    public int AttrIndex;
    /// <summary>
    /// Coefficients of A*L*L + B*L + C. For example, A=2, B=3, C=5 at level L=4 gives 2*16 + 3*4 +
    /// 5 = 49, before the role's coefficient scales it.
    /// </summary>
    public float NumA;
    public float NumB;
    public float NumC;
    public float CoefWorrior;
    public float CoefArcher;
    public float CoefMage;
    public float CostCoefficient;
    public int MissionID;

    /// <summary>
    /// Maps each training's ID to its row. A duplicate ID keeps only the last row read.
    /// </summary>
    public static Dictionary<int, SkillTraining> dic = new Dictionary<int, SkillTraining>();

    public static void load()
    {
        CsvHelper.ParseCSV("SkillTraining", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        // The first three rows are never read; training data starts at row index 3.
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            SkillTraining elem = new SkillTraining();
            // Rows with an empty first column were already skipped, so this check always passes
            // here.
            if (strs.Length > 0 && !string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.ID);
            // A missing column leaves Name or Icon null, while an empty one stores an empty
            // string.
            if (strs.Length > 1) elem.Name = strs[1];
            if (strs.Length > 2) elem.Icon = strs[2];
            if (strs.Length > 3 && !string.IsNullOrEmpty(strs[3])) int.TryParse(strs[3], out elem.AttrIndex);
            // Floats are parsed with the invariant culture, so "1.5" reads as 1.5 whatever the
            // device's locale. A value that fails to parse leaves the field at 0.
            if (strs.Length > 4 && !string.IsNullOrEmpty(strs[4])) float.TryParse(strs[4], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out elem.NumA);
            if (strs.Length > 5 && !string.IsNullOrEmpty(strs[5])) float.TryParse(strs[5], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out elem.NumB);
            if (strs.Length > 6 && !string.IsNullOrEmpty(strs[6])) float.TryParse(strs[6], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out elem.NumC);
            if (strs.Length > 7 && !string.IsNullOrEmpty(strs[7])) float.TryParse(strs[7], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out elem.CoefWorrior);
            if (strs.Length > 8 && !string.IsNullOrEmpty(strs[8])) float.TryParse(strs[8], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out elem.CoefArcher);
            if (strs.Length > 9 && !string.IsNullOrEmpty(strs[9])) float.TryParse(strs[9], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out elem.CoefMage);
            if (strs.Length > 10 && !string.IsNullOrEmpty(strs[10])) float.TryParse(strs[10], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out elem.CostCoefficient);
            if (strs.Length > 11 && !string.IsNullOrEmpty(strs[11])) int.TryParse(strs[11], out elem.MissionID);
            dic[elem.ID] = elem;
        }
    }
}
