/*
 * A guild skill: the GuildPersonalSkill table row (dic, loaded by load()) and, for the copies the
 * hero holds (RoleDataRaw.m_GuildTrainning for the personal training skills, m_GuildOpenSkill
 * for the guild-wide ones; GuildSkillManager fills them), the skill's state: opened and level.
 * Columns: id, Type (a GuildSkillType: 1 personal, 2 guild), Name and Desc (localization keys;
 * Desc[0] formats the effect with {0}), MaxLv, GuildLimitLV (the guild level the skill needs),
 * AttrNum (the effect at each level, level 1 first), OpenCostType / OpenCostValue (the cost of
 * opening, one value per cost type), UpDateCostType (the cost types of a level-up) and CostNum
 * (three numbers a, b, c per level-up cost type: the cost of level n is a*n*n + b*n + c). A cost
 * type is a MoneyType, which is also the id of its currency item in itemconfig.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class GuildPersonalSkill
{
    public int id;
    public int Type;
    public string Name = string.Empty;
    public string[] Desc = new string[0];
    public int MaxLv;
    public int GuildLimitLV;
    public int[] AttrNums = new int[0];
    public int[] OpenCostType = new int[0];
    public int[] OpenCostValue = new int[0];
    public int[] UpDateCostType = new int[0];
    public int[] CostNum = new int[0];

    /// <summary>The hero's state of the skill: opened, and its level (0 before opening).</summary>
    public bool m_bOpened;
    public int Level;

    public GuildPersonalSkill()
    {
    }

    /// <summary>The effect at the current level; 0 below level 1.</summary>
    public int AttrNum
    {
        get { return EffectAt(Level); }
    }

    /// <summary>The effect at the next level; the current one at the last level.</summary>
    public int NextAttrNum
    {
        get { return Level < AttrNums.Length ? EffectAt(Level + 1) : AttrNum; }
    }

    /// <summary>The icon of each level-up cost type (empty for one itemconfig does not hold).</summary>
    public string[] GetUpdateCostIconName
    {
        get { return IconsOf(UpDateCostType); }
    }

    public string[] GetOpenCostIconName
    {
        get { return IconsOf(OpenCostType); }
    }

    private int EffectAt(int level)
    {
        if (level < 1 || AttrNums.Length == 0)
        {
            return 0;
        }
        return AttrNums[Math.Min(level, AttrNums.Length) - 1];
    }

    private static string[] IconsOf(int[] costTypes)
    {
        string[] icons = new string[costTypes.Length];
        for (int i = 0; i < costTypes.Length; i++)
        {
            icons[i] = itemconfig.dic.ContainsKey(costTypes[i]) ? itemconfig.dic[costTypes[i]].iconName : string.Empty;
        }
        return icons;
    }

    /// <summary>A copy of the table row for the hero to hold, not opened, at level 0.</summary>
    public GuildPersonalSkill Copy()
    {
        GuildPersonalSkill skill = (GuildPersonalSkill)MemberwiseClone();
        skill.m_bOpened = false;
        skill.Level = 0;
        return skill;
    }

    public static Dictionary<int, GuildPersonalSkill> dic = new Dictionary<int, GuildPersonalSkill>();

    public static void load()
    {
        CsvHelper.ParseCSV("GuildPersonalSkill", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0)
                continue;
            GuildPersonalSkill elem = new GuildPersonalSkill();
            if (strs.Length > 0 && !string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.id);
            if (strs.Length > 1 && !string.IsNullOrEmpty(strs[1])) int.TryParse(strs[1], out elem.Type);
            if (strs.Length > 2) elem.Name = strs[2];
            if (strs.Length > 3) elem.Desc = CsvHelper.ToStringArray(strs[3]);
            if (strs.Length > 4 && !string.IsNullOrEmpty(strs[4])) int.TryParse(strs[4], out elem.MaxLv);
            if (strs.Length > 5 && !string.IsNullOrEmpty(strs[5])) int.TryParse(strs[5], out elem.GuildLimitLV);
            if (strs.Length > 6) elem.AttrNums = CsvHelper.ToIntArray(strs[6]);
            if (strs.Length > 7) elem.OpenCostType = CsvHelper.ToIntArray(strs[7]);
            if (strs.Length > 8) elem.OpenCostValue = CsvHelper.ToIntArray(strs[8]);
            if (strs.Length > 9) elem.UpDateCostType = CsvHelper.ToIntArray(strs[9]);
            if (strs.Length > 10) elem.CostNum = CsvHelper.ToIntArray(strs[10]);
            dic[elem.id] = elem;
        }
    }
}
