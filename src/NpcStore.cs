/*
 * Loads the NpcStore table into dic keyed by id, one record per store row with item, page, cost
 * and purchase-limit data. OnLoaded clears dic, skips the first three rows and fills each field
 * from its column only if the row reaches that column.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class NpcStore
{
    public int id;
    public int NPCID;
    public int ItemId;
	public string ItemName;
    public int PageId;
    public int CostType;
    /// <summary>
    /// Filled by CsvHelper.ToIntArray from column 6, the only list column in this table.
    /// </summary>
    public int[] CostNum;
    public int UpgradeID;
    public string PageName;
    public int StoreType;         
    public int MaxBuyNum;  

    
    public NpcStore()
    {
    }

    public static Dictionary<int, NpcStore> dic = new Dictionary<int, NpcStore>();

    public static void load()
    {
        CsvHelper.ParseCSV("NpcStore", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0)
                continue;
            NpcStore elem = new NpcStore();
            if (strs.Length > 0 && !string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.id);
            if (strs.Length > 1 && !string.IsNullOrEmpty(strs[1])) int.TryParse(strs[1], out elem.NPCID);
            if (strs.Length > 2 && !string.IsNullOrEmpty(strs[2])) int.TryParse(strs[2], out elem.ItemId);
			if (strs.Length > 3) elem.ItemName = strs[3];
            if (strs.Length > 4 && !string.IsNullOrEmpty(strs[4])) int.TryParse(strs[4], out elem.PageId);
            if (strs.Length > 5 && !string.IsNullOrEmpty(strs[5])) int.TryParse(strs[5], out elem.CostType);
            // Unlike the numeric columns, this one has no IsNullOrEmpty guard, so an empty cell is
            // still passed to ToIntArray and CostNum gets whatever that call returns.
            if (strs.Length > 6) elem.CostNum = CsvHelper.ToIntArray(strs[6]);
            if (strs.Length > 7 && !string.IsNullOrEmpty(strs[7])) int.TryParse(strs[7], out elem.UpgradeID);
            if (strs.Length > 8) elem.PageName = strs[8];
            if (strs.Length > 9 && !string.IsNullOrEmpty(strs[9])) int.TryParse(strs[9], out elem.StoreType);
            if (strs.Length > 10 && !string.IsNullOrEmpty(strs[10])) int.TryParse(strs[10], out elem.MaxBuyNum);
			dic[elem.id] = elem;
		}
	}

}
