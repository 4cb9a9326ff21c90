/*
 * Loads the OrnamentsSuit table into dic keyed by ID, each record holding a StrengthenLV and two
 * attribute type and value pairs. OnLoaded clears dic, skips the first three rows and parses all
 * six columns as ints, leaving 0 for anything empty or missing.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class OrnamentsSuit
{
	public int ID;
	public int StrengthenLV;
	public int AttributeType1;
	public int Numerical1;
	public int AttributeType2;
	public int Numerical2;
	public OrnamentsSuit()
	{
	}

	public static Dictionary<int, OrnamentsSuit> dic = new Dictionary<int, OrnamentsSuit>();
	public static void load()
	{
		CsvHelper.ParseCSV("OrnamentsSuit", OnLoaded, true);
	}

	public static void OnLoaded(List<CsvRow> rows)
	{
		dic.Clear();
		for (int i = 3; i < rows.Count; i++)
		{
			string[] strs = rows[i].ToArray();
			if (strs.Length <= 0)
				continue;
			OrnamentsSuit elem = new OrnamentsSuit();
            if( strs.Length > 0 && !string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.ID);
            if (strs.Length > 1 && !string.IsNullOrEmpty(strs[1])) int.TryParse(strs[1], out elem.StrengthenLV);
            if (strs.Length > 2 && !string.IsNullOrEmpty(strs[2])) int.TryParse(strs[2], out elem.AttributeType1);
            if (strs.Length > 3 && !string.IsNullOrEmpty(strs[3])) int.TryParse(strs[3], out elem.Numerical1);
            if (strs.Length > 4 && !string.IsNullOrEmpty(strs[4])) int.TryParse(strs[4], out elem.AttributeType2);
            if (strs.Length > 5 && !string.IsNullOrEmpty(strs[5])) int.TryParse(strs[5], out elem.Numerical2);
			// Because the key is ID alone, two rows with the same ID but different StrengthenLV
			// cannot both be kept, and the later one wins.
			dic[elem.ID] = elem;
		}
	}

}
