/*
 * Loads the OrnamentsBox table into dic keyed by ID. Four columns are lists parsed with
 * CsvHelper.ToIntArray, followed by a useItem number and a name.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class OrnamentsBox
{
	public int ID;
	public int[] getItem;
	/// <summary>
	/// OnLoaded fills getItem, itemChance, upLevel and levelChance independently, so nothing here
	/// checks that any two of them have the same length.
	/// </summary>
	public int[] itemChance;
	public int[] upLevel;
	public int[] levelChance;
	public int useItem;
	public string name;
	public OrnamentsBox()
	{
	}

	public static Dictionary<int, OrnamentsBox> dic = new Dictionary<int, OrnamentsBox>();
    public static void load()
    {
        CsvHelper.ParseCSV("OrnamentsBox", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
	{
		dic.Clear();
		for (int i = 3; i < rows.Count; i++)
		{
			string[] strs = rows[i].ToArray();
			if (strs.Length <= 0)
				continue;
			OrnamentsBox elem = new OrnamentsBox();
            if( strs.Length > 0 && !string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.ID);
            // Array columns are converted even when the cell is empty, since only the row length
            // is checked.
            if (strs.Length > 1) elem.getItem = CsvHelper.ToIntArray(strs[1]);
            if (strs.Length > 2) elem.itemChance = CsvHelper.ToIntArray(strs[2]);
            if (strs.Length > 3) elem.upLevel = CsvHelper.ToIntArray(strs[3]);
            if (strs.Length > 4) elem.levelChance = CsvHelper.ToIntArray(strs[4]);
            if (strs.Length > 5 && !string.IsNullOrEmpty(strs[5])) int.TryParse(strs[5], out elem.useItem);
			if(strs.Length > 6)elem.name = strs[6];
			dic[elem.ID] = elem;
		}
	}

}
