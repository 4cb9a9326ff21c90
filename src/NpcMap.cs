/*
 * Loads the NpcMap table into dic keyed by Id, each entry holding an icon, an NpcId, and name and
 * description text. OnLoaded clears dic, skips the first three rows and reads columns by position.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class NpcMap
{
	public int Id;
	public string Icon;
	public int NpcId;
	public string NpcName;
	public string NpcDesc;
	public NpcMap()
	{
	}

	public static Dictionary<int, NpcMap> dic = new Dictionary<int, NpcMap>();
	public static void load()
	{
		CsvHelper.ParseCSV("NpcMap", OnLoaded, true);
	}

	public static void OnLoaded(List<CsvRow> rows)
	{
		dic.Clear();
		for (int i = 3; i < rows.Count; i++)
		{
			string[] strs = rows[i].ToArray();
			if (strs.Length <= 0)
				continue;
			NpcMap elem = new NpcMap();
            if( strs.Length > 0 && !string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.Id);
			if(strs.Length > 1)elem.Icon = strs[1];
			if(strs.Length > 2 && !string.IsNullOrEmpty(strs[2])) int.TryParse(strs[2], out elem.NpcId);
			if(strs.Length > 3)elem.NpcName = strs[3];
			if(strs.Length > 4)elem.NpcDesc = strs[4];
			// Entries are keyed by Id, not NpcId, so nothing here stops several entries from
			// sharing one NpcId.
			dic[elem.Id] = elem;
		}
	}

}
