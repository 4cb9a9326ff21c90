/*
 * The item table: one row per item template, keyed by uid. ItemDatabase turns a row into the
 * ItemBase template that InvGameItem refers to; screens read names, texts, icons and kinds here.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

/// <summary>
/// One instance per item template, stored in dic under uid.
/// </summary>
[Serializable]
public class itemconfig
{
    public int uid;
    public string name;
    public string description;
    public string iconName;
    public int type;
    public int slot;
    public int EQslot;
    public int quality;
    public int itemLevel;
    public int limitlevel;
    public int limitrole;
    public int numberOfStack;
    public int actionID;
    public int SellType;
    public int SellPrice;
    /// <summary>
    /// These -1 initialisers match the defaults OnLoaded passes for the same columns.
    /// </summary>
    public int CreateRule = -1;
    public int Broadcast = -1;
    public int EffectTime;
    public int eqpartID;
    public int LearnSkillID = -1;
    public int ExtraAtkMin;
    public int ExtraAtkMax;
    public int ExtraHPMin;
    public int ExtraHPMax;
    /// <summary>Per upgrade level, from level 0.</summary>
    public int[] atkValue;
    /// <summary>
    /// Same per-level layout as atkValue. A missing or empty cell gives {0}, so each of these
    /// arrays has at least one element.
    /// </summary>
    public int[] defValue;
    public int[] HpValue;
    public int[] AllRes;
    public int[] FireRes;
    public int[] ColdRes;
    public int[] LightRes;
    public int[] PoisonRes;
    public int[] critical;
    public int[] dodge;

    public static Dictionary<int, itemconfig> dic = new Dictionary<int, itemconfig>();

    public static void load()
    {
        CsvHelper.ParseCSV("itemconfig", OnLoaded, true);
    }

    /// <summary>
    /// Returns def when the column is missing, empty or not an integer; for example "abc" with def
    /// -1 gives -1. So here a bad cell falls back to the column's default rather than to 0.
    /// </summary>
    private static int ReadIntColumn(string[] strs, int i, int def)
    {
        int v;
        if (strs.Length > i && !string.IsNullOrEmpty(strs[i]) && int.TryParse(strs[i], out v))
        {
            return v;
        }
        return def;
    }

    /// <summary>
    /// Returns {0} rather than an empty array, so reading level 0 of an absent column gives 0
    /// instead of throwing.
    /// </summary>
    private static int[] Ints(string[] strs, int i)
    {
        if (strs.Length > i && !string.IsNullOrEmpty(strs[i]))
        {
            return CsvHelper.ToIntArray(strs[i]);
        }
        return new int[] { 0 };
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        // Clearing first makes a reload replace the whole table.
        dic.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            itemconfig elem = new itemconfig();
            // The id cell is known to be non-empty here, but text that is not an integer still
            // yields uid 0.
            elem.uid = ReadIntColumn(strs, 0, 0);
            // Text columns are copied as they stand, and a missing column gives an empty string,
            // never null.
            elem.name = strs.Length > 1 ? strs[1] : string.Empty;
            elem.description = strs.Length > 2 ? strs[2] : string.Empty;
            elem.iconName = strs.Length > 3 ? strs[3] : string.Empty;
            elem.type = ReadIntColumn(strs, 4, 0);
            elem.slot = ReadIntColumn(strs, 5, 0);
            elem.EQslot = ReadIntColumn(strs, 6, 0);
            elem.quality = ReadIntColumn(strs, 7, 0);
            elem.itemLevel = ReadIntColumn(strs, 8, 0);
            elem.limitlevel = ReadIntColumn(strs, 9, 0);
            // Columns 10, 11, 15, 16 and 19 fall back to non-zero defaults (7, 1, -1, -1, -1).
            // Every other int column falls back to 0.
            elem.limitrole = ReadIntColumn(strs, 10, 7);
            elem.numberOfStack = ReadIntColumn(strs, 11, 1);
            elem.actionID = ReadIntColumn(strs, 12, 0);
            elem.SellType = ReadIntColumn(strs, 13, 0);
            elem.SellPrice = ReadIntColumn(strs, 14, 0);
            elem.CreateRule = ReadIntColumn(strs, 15, -1);
            elem.Broadcast = ReadIntColumn(strs, 16, -1);
            elem.EffectTime = ReadIntColumn(strs, 17, 0);
            elem.eqpartID = ReadIntColumn(strs, 18, 0);
            elem.LearnSkillID = ReadIntColumn(strs, 19, -1);
            elem.ExtraAtkMin = ReadIntColumn(strs, 20, 0);
            elem.ExtraAtkMax = ReadIntColumn(strs, 21, 0);
            elem.ExtraHPMin = ReadIntColumn(strs, 22, 0);
            elem.ExtraHPMax = ReadIntColumn(strs, 23, 0);
            elem.atkValue = Ints(strs, 24);
            elem.defValue = Ints(strs, 25);
            elem.HpValue = Ints(strs, 26);
            elem.AllRes = Ints(strs, 27);
            elem.FireRes = Ints(strs, 28);
            elem.ColdRes = Ints(strs, 29);
            elem.LightRes = Ints(strs, 30);
            elem.PoisonRes = Ints(strs, 31);
            elem.critical = Ints(strs, 32);
            elem.dodge = Ints(strs, 33);
            // A later row with the same uid replaces the earlier one.
            dic[elem.uid] = elem;
        }
    }
}
