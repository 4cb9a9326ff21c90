/*
 * The buff table: one row per buff id with its logic (BUFFLOGIC_ID), its sub-type (the
 * fix-value kind for BUFFLOGIC_FIXVALUE, the BUFF_LIMIT flags for BUFFLOGIC_LIMIT and
 * BUFFLOGIC_FIXLIMIT), a fixed value, a percent of the base value, and its time in seconds
 * (0: until removed). BuffManager reads it when a buff is added.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class BuffConfig
{
    public int m_Id;
    public int m_Logic;
    public int m_SubType;
    public float m_Value;
    public float m_Percent;
    public float m_Time;

    public static Dictionary<int, BuffConfig> dic = new Dictionary<int, BuffConfig>();

    public static void load()
    {
        CsvHelper.ParseCSV("BuffConfig", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            BuffConfig elem = new BuffConfig();
            int.TryParse(strs[0], out elem.m_Id);
            if (strs.Length > 1) int.TryParse(strs[1], out elem.m_Logic);
            if (strs.Length > 2) int.TryParse(strs[2], out elem.m_SubType);
            if (strs.Length > 3) float.TryParse(strs[3], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out elem.m_Value);
            if (strs.Length > 4) float.TryParse(strs[4], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out elem.m_Percent);
            if (strs.Length > 5) float.TryParse(strs[5], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out elem.m_Time);
            dic[elem.m_Id] = elem;
        }
    }
}
