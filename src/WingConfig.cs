/*
 * Wings by item id: quality, upgrade level, the chance and gold of the next upgrade, the
 * next wing (-1 at the top), the attributes (kind and amount, pairwise), the upgrade items with
 * their counts and store entries, and the number of open feather sockets.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

/// <summary>
/// One instance per CSV row, stored in dic under nID.
/// </summary>
[Serializable]
public class WingConfig
{
    public int nID;
    public int nQuality;
    public int nUpgradeLevel;
    public int nUpgradeChanceShow;
    public int nUpgradeGold;
    public int nNextItem;
    public int[] AttrType;
    public int[] AttrNum;
    public int UpgradeItem;
    public int UpgradeItemNum;
    public int[] UpgradeItemBuyID;
    public int nOtherItemNum;
    public int nSocketNum;

    public static Dictionary<int, WingConfig> dic = new Dictionary<int, WingConfig>();

    public static void load()
    {
        CsvHelper.ParseCSV("WingConfig", OnLoaded, true);
    }

    /// <summary>
    /// Clears dic first, so a second load replaces the table instead of merging into it. Reading
    /// starts at row index 3, so the first three rows are never used. Rows with an empty first cell
    /// are skipped.
    /// </summary>
    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            WingConfig elem = new WingConfig();
            // Each int column is read only when it exists and is non-empty. A missing, empty or
            // unparsable cell leaves the field at 0. This includes nNextItem, which then reads 0
            // and not -1.
            if (strs.Length > 0 && !string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.nID);
            if (strs.Length > 1 && !string.IsNullOrEmpty(strs[1])) int.TryParse(strs[1], out elem.nQuality);
            if (strs.Length > 2 && !string.IsNullOrEmpty(strs[2])) int.TryParse(strs[2], out elem.nUpgradeLevel);
            if (strs.Length > 3 && !string.IsNullOrEmpty(strs[3])) int.TryParse(strs[3], out elem.nUpgradeChanceShow);
            if (strs.Length > 4 && !string.IsNullOrEmpty(strs[4])) int.TryParse(strs[4], out elem.nUpgradeGold);
            if (strs.Length > 5 && !string.IsNullOrEmpty(strs[5])) int.TryParse(strs[5], out elem.nNextItem);
            // AttrType and AttrNum are parsed from separate cells. Their lengths are whatever each
            // cell holds, and nothing here makes them match. A missing or empty cell gives an
            // empty array, never null.
            elem.AttrType = strs.Length > 6 && !string.IsNullOrEmpty(strs[6]) ? CsvHelper.ToIntArray(strs[6]) : new int[0];
            elem.AttrNum = strs.Length > 7 && !string.IsNullOrEmpty(strs[7]) ? CsvHelper.ToIntArray(strs[7]) : new int[0];
            if (strs.Length > 8 && !string.IsNullOrEmpty(strs[8])) int.TryParse(strs[8], out elem.UpgradeItem);
            if (strs.Length > 9 && !string.IsNullOrEmpty(strs[9])) int.TryParse(strs[9], out elem.UpgradeItemNum);
            // A missing or empty cell gives an empty array, so readers can loop over it without a
            // null check.
            elem.UpgradeItemBuyID = strs.Length > 10 && !string.IsNullOrEmpty(strs[10]) ? CsvHelper.ToIntArray(strs[10]) : new int[0];
            if (strs.Length > 11 && !string.IsNullOrEmpty(strs[11])) int.TryParse(strs[11], out elem.nOtherItemNum);
            if (strs.Length > 12 && !string.IsNullOrEmpty(strs[12])) int.TryParse(strs[12], out elem.nSocketNum);
            // A later row with the same id replaces the earlier one. A row whose id cell does not
            // parse is stored under 0.
            dic[elem.nID] = elem;
        }
    }
}
