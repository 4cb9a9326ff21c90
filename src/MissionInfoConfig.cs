/*
 * Reads the mission table through CsvHelper and keeps one MissionInfoConfig per mission ID in the
 * static dic. load hands OnLoaded to CsvHelper.ParseCSV as a callback. OnLoaded turns every row
 * from index 3 onward into a record by fixed column position and stores it under nMissionID. Each
 * record is a flat set of fields: story hooks, five generic parameters, a limit, three condition
 * triples, six bonus triples and one cost triple.
 */
using System;
using System.Collections.Generic;
using CSVHelper;


[Serializable]
public class MissionInfoConfig
{
	public int nMissionID;
	public int nNpcId;
	public string sIcon;
	public string sName;
	public string sDis;
	public string sDisTarget;
	public string sDisPos;
	public string sFinDis;
	public int nStoryAccept;
	public int nStoryFinish;
	/// <summary>
	/// Byte fields are filled by byte.TryParse, so a cell outside 0 to 255, or one with non-digit
	/// text, ends up as 0.
	/// </summary>
	public byte nType;
	public byte nSmallType;
	public int param0;
	public int param1;
	public int param2;
	public int param3;
	public int param4;
	public int nNextMission;
	/// <summary>
	/// Parsed with short.TryParse, so values outside the -32768 to 32767 range become 0.
	/// </summary>
	public short nLimit;
	public int nLimitTime;
	/// <summary>
	/// Columns 20 to 28 hold three condition slots, each a type byte followed by target and value
	/// ints.
	/// </summary>
	public byte Condition0_nType;
	public int Condition0_nTarget;
	public int Condition0_nValue;
	public byte Condition1_nType;
	public int Condition1_nTarget;
	public int Condition1_nValue;
	public byte Condition2_nType;
	public int Condition2_nTarget;
	public int Condition2_nValue;
	/// <summary>
	/// Columns 29 to 46 hold six bonus slots, each in the same type, target and value layout as the
	/// conditions.
	/// </summary>
	public byte Bonus0_nType;
	public int Bonus0_nTarget;
	public int Bonus0_nValue;
	public byte Bonus1_nType;
	public int Bonus1_nTarget;
	public int Bonus1_nValue;
	public byte Bonus2_nType;
	public int Bonus2_nTarget;
	public int Bonus2_nValue;
	public byte Bonus3_nType;
	public int Bonus3_nTarget;
	public int Bonus3_nValue;
	public byte Bonus4_nType;
	public int Bonus4_nTarget;
	public int Bonus4_nValue;
	public byte Bonus5_nType;
	public int Bonus5_nTarget;
	public int Bonus5_nValue;
	/// <summary>
	/// Columns 47 to 49 hold one cost slot in that same layout, and column 50 holds nColor.
	/// </summary>
	public byte nCost_nType;
	public int nCost_nTarget;
	public int nCost_Value;
	public int nColor;
	public MissionInfoConfig()
	{
	}

	/// <summary>
	/// Keyed by nMissionID and filled only by OnLoaded, so it stays empty until OnLoaded has run.
	/// </summary>
	public static Dictionary<int, MissionInfoConfig> dic = new Dictionary<int, MissionInfoConfig>();
	public static void load()
	{
		CsvHelper.ParseCSV("MissionInfoConfig", OnLoaded, true);
	}
	/// <summary>
	/// Unlike most tables here, dic is not cleared first: a second load overwrites matching IDs but
	/// keeps IDs that are no longer in the table. Every index up to 50 is read without a length
	/// check, so each non-empty row needs at least 51 fields; otherwise the loop throws
	/// IndexOutOfRangeException and the remaining rows are not loaded.
	/// </summary>
	public static void OnLoaded(List<CsvRow> rows)
	{
		// Starting at 3 skips the first three rows, so a 10-row sheet yields at most seven
		// missions.
		for (int i = 3; i < rows.Count; i++)
		{
			string[] strs = rows[i].ToArray();
			// Only a row with zero fields is skipped, so a row of blank cells still makes a record
			// under key 0.
			if (strs.Length <= 0)
				continue;
			MissionInfoConfig elem = new MissionInfoConfig();
            // An empty cell is skipped and leaves the field at its default 0. A failed TryParse
            // also writes 0, so an ID cell of "abc" files the row under key 0.
            if( !string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.nMissionID);
            if( !string.IsNullOrEmpty(strs[1])) int.TryParse(strs[1], out elem.nNpcId);
			// Text columns are copied as they are, including empty strings.
			elem.sIcon = strs[2];
			elem.sName = strs[3];
			elem.sDis = strs[4];
			elem.sDisTarget = strs[5];
			elem.sDisPos = strs[6];
			elem.sFinDis = strs[7];
            if (!string.IsNullOrEmpty(strs[8])) int.TryParse(strs[8], out elem.nStoryAccept);
            if (!string.IsNullOrEmpty(strs[9])) int.TryParse(strs[9], out elem.nStoryFinish);
            if (!string.IsNullOrEmpty(strs[10])) byte.TryParse(strs[10], out elem.nType);
            if (!string.IsNullOrEmpty(strs[11])) byte.TryParse(strs[11], out elem.nSmallType);
            if (!string.IsNullOrEmpty(strs[12])) int.TryParse(strs[12], out elem.param0);
            if (!string.IsNullOrEmpty(strs[13])) int.TryParse(strs[13], out elem.param1);
            if (!string.IsNullOrEmpty(strs[14])) int.TryParse(strs[14], out elem.param2);
            if (!string.IsNullOrEmpty(strs[15])) int.TryParse(strs[15], out elem.param3);
            if (!string.IsNullOrEmpty(strs[16])) int.TryParse(strs[16], out elem.param4);
            if (!string.IsNullOrEmpty(strs[17])) int.TryParse(strs[17], out elem.nNextMission);
            if (!string.IsNullOrEmpty(strs[18])) short.TryParse(strs[18], out elem.nLimit);
            if (!string.IsNullOrEmpty(strs[19])) int.TryParse(strs[19], out elem.nLimitTime);
            if (!string.IsNullOrEmpty(strs[20])) byte.TryParse(strs[20], out elem.Condition0_nType);
            if (!string.IsNullOrEmpty(strs[21])) int.TryParse(strs[21], out elem.Condition0_nTarget);
            if (!string.IsNullOrEmpty(strs[22])) int.TryParse(strs[22], out elem.Condition0_nValue);
            if (!string.IsNullOrEmpty(strs[23])) byte.TryParse(strs[23], out elem.Condition1_nType);
            if (!string.IsNullOrEmpty(strs[24])) int.TryParse(strs[24], out elem.Condition1_nTarget);
            if (!string.IsNullOrEmpty(strs[25])) int.TryParse(strs[25], out elem.Condition1_nValue);
            if (!string.IsNullOrEmpty(strs[26])) byte.TryParse(strs[26], out elem.Condition2_nType);
            if (!string.IsNullOrEmpty(strs[27])) int.TryParse(strs[27], out elem.Condition2_nTarget);
            if (!string.IsNullOrEmpty(strs[28])) int.TryParse(strs[28], out elem.Condition2_nValue);
            if (!string.IsNullOrEmpty(strs[29])) byte.TryParse(strs[29], out elem.Bonus0_nType);
            if (!string.IsNullOrEmpty(strs[30])) int.TryParse(strs[30], out elem.Bonus0_nTarget);
            if (!string.IsNullOrEmpty(strs[31])) int.TryParse(strs[31], out elem.Bonus0_nValue);
            if (!string.IsNullOrEmpty(strs[32])) byte.TryParse(strs[32], out elem.Bonus1_nType);
            if (!string.IsNullOrEmpty(strs[33])) int.TryParse(strs[33], out elem.Bonus1_nTarget);
            if (!string.IsNullOrEmpty(strs[34])) int.TryParse(strs[34], out elem.Bonus1_nValue);
            if (!string.IsNullOrEmpty(strs[35])) byte.TryParse(strs[35], out elem.Bonus2_nType);
            if (!string.IsNullOrEmpty(strs[36])) int.TryParse(strs[36], out elem.Bonus2_nTarget);
            if (!string.IsNullOrEmpty(strs[37])) int.TryParse(strs[37], out elem.Bonus2_nValue);
            if (!string.IsNullOrEmpty(strs[38])) byte.TryParse(strs[38], out elem.Bonus3_nType);
            if (!string.IsNullOrEmpty(strs[39])) int.TryParse(strs[39], out elem.Bonus3_nTarget);
            if (!string.IsNullOrEmpty(strs[40])) int.TryParse(strs[40], out elem.Bonus3_nValue);
            if (!string.IsNullOrEmpty(strs[41])) byte.TryParse(strs[41], out elem.Bonus4_nType);
            if (!string.IsNullOrEmpty(strs[42])) int.TryParse(strs[42], out elem.Bonus4_nTarget);
            if (!string.IsNullOrEmpty(strs[43])) int.TryParse(strs[43], out elem.Bonus4_nValue);
            if (!string.IsNullOrEmpty(strs[44])) byte.TryParse(strs[44], out elem.Bonus5_nType);
            if (!string.IsNullOrEmpty(strs[45])) int.TryParse(strs[45], out elem.Bonus5_nTarget);
            if (!string.IsNullOrEmpty(strs[46])) int.TryParse(strs[46], out elem.Bonus5_nValue);
            if (!string.IsNullOrEmpty(strs[47])) byte.TryParse(strs[47], out elem.nCost_nType);
            if (!string.IsNullOrEmpty(strs[48])) int.TryParse(strs[48], out elem.nCost_nTarget);
            if (!string.IsNullOrEmpty(strs[49])) int.TryParse(strs[49], out elem.nCost_Value);
            if (!string.IsNullOrEmpty(strs[50])) int.TryParse(strs[50], out elem.nColor);
            // Assigning through the indexer means a duplicate ID keeps the last row read instead
            // of throwing.
            dic[elem.nMissionID] = elem;
		}
	}

}
