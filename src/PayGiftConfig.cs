/*
 * Loads the PayGiftConfig table into dic keyed by ID, each record holding NeedGem, Job and Gift as
 * ints. OnLoaded clears dic, skips the first three rows and leaves 0 for any empty, unparsable or
 * missing column.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class PayGiftConfig
{
	public int ID;
	public int NeedGem;
	public int Job;
	public int Gift;
	public PayGiftConfig()
	{
	}

	public static Dictionary<int, PayGiftConfig> dic = new Dictionary<int, PayGiftConfig>();
	public static void load()
	{
		CsvHelper.ParseCSV("PayGiftConfig", OnLoaded, true);
	}

	public static void OnLoaded(List<CsvRow> rows)
	{
		dic.Clear();
		for (int i = 3; i < rows.Count; i++)
		{
			string[] strs = rows[i].ToArray();
			if (strs.Length <= 0)
				continue;
			PayGiftConfig elem = new PayGiftConfig();
			if (strs.Length > 0 && !string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.ID);
			if (strs.Length > 1 && !string.IsNullOrEmpty(strs[1])) int.TryParse(strs[1], out elem.NeedGem);
			if (strs.Length > 2 && !string.IsNullOrEmpty(strs[2])) int.TryParse(strs[2], out elem.Job);
			if (strs.Length > 3 && !string.IsNullOrEmpty(strs[3])) int.TryParse(strs[3], out elem.Gift);
			// A repeated ID replaces the earlier row instead of throwing.
			dic[elem.ID] = elem;
		}
	}

}
