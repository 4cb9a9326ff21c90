/*
 * Loads the OccSkills table into dic keyed by nSkillId. Each record holds a skill's own name,
 * description and icon, followed by four name, description and icon triples in columns 4 to 15.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class OccSkills
{
	public int nSkillId;
	public string SkillName;
	public string SkillDec;
	public string SkillIcon;
	public string sName1;
	public string sDesc1;
	public string sIcon1;
	public string sName2;
	public string sDesc2;
	public string sIcon2;
	public string sName3;
	public string sDesc3;
	public string sIcon3;
	public string sName4;
	public string sDesc4;
	public string sIcon4;
	public OccSkills()
	{
	}

	public static Dictionary<int, OccSkills> dic = new Dictionary<int, OccSkills>();
	public static void load()
	{
		CsvHelper.ParseCSV("OccSkills", OnLoaded, true);
	}
	/// <summary>
	/// dic is not cleared, so entries from an earlier load stay unless overwritten. Every index up
	/// to 15 is read unchecked, so a row with fewer than 16 fields throws IndexOutOfRangeException.
	/// </summary>
	public static void OnLoaded(List<CsvRow> rows)
	{
		for (int i = 3; i < rows.Count; i++)
		{
			string[] strs = rows[i].ToArray();
			if (strs.Length <= 0)
				continue;
			OccSkills elem = new OccSkills();
            if (!string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.nSkillId);
			elem.SkillName = strs[1];
			elem.SkillDec = strs[2];
			elem.SkillIcon = strs[3];
			elem.sName1 = strs[4];
			elem.sDesc1 = strs[5];
			elem.sIcon1 = strs[6];
			elem.sName2 = strs[7];
			elem.sDesc2 = strs[8];
			elem.sIcon2 = strs[9];
			elem.sName3 = strs[10];
			elem.sDesc3 = strs[11];
			elem.sIcon3 = strs[12];
			elem.sName4 = strs[13];
			elem.sDesc4 = strs[14];
			elem.sIcon4 = strs[15];
			dic[elem.nSkillId] = elem;
		}
	}

}
