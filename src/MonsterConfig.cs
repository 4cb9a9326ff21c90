/*
 * Loads monster stats from the MonsterConfig table into the static dic, one MonsterConfig per id.
 * load registers OnLoaded with CsvHelper.ParseCSV, and OnLoaded clears dic before mapping each row
 * from index 3 onward to fields by column position. Every column read is guarded by a length
 * check, so a short row still loads, with its missing trailing fields left at 0 or null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CSVHelper;



[Serializable]
public class MonsterConfig
{
    public int   id;
    public string name;
    public int   level;
    public int   baseExp; 
    public int   baseAiType;
    public int   patrolRange;
	/// <summary>
	/// Float columns like this one go through float.TryParse with the invariant culture, so the
	/// decimal separator is always a dot. A cell that fails to parse becomes 0.
	/// </summary>
	public float Patrol;
    public float randomPatrol;            
    public float FoeceBackResistance;
    public float pow;
    public float range;
    public float viewRange;
    public float attackInterval;          
    public float randomAttack;
    public int   attackType;
    public int   defPhysic;               
    public int   defIce;                  
    public int   defFire;                 
    public int   defThunder;              
    public int   defPoision;              
    public int   MaxHP;
    public int   MaxMP;
    public int   hitRate;
    public int   dodge;
    public int   DROPID;                 
    public int   DropMoneyRandom;  
    public float DropMoneyRate;         
    public float RunSpeed;               
    public float WalkSpeed;             
    public int   backWhenLoseTarget;
    public int   callSupport;        
    public int BossBloodBarNum;
    public MonsterConfig()
	{
	}

    /// <summary>
    /// Keyed by id and rebuilt from scratch on every OnLoaded call.
    /// </summary>
    public static Dictionary<int, MonsterConfig> dic = new Dictionary<int, MonsterConfig>();
    public static void load()
    {
        CsvHelper.ParseCSV("MonsterConfig", OnLoaded, true);
    }
	public static void OnLoaded(List<CsvRow> rows)
	{
		// Clearing first means a reload drops any ids that are no longer present in the table.
		dic.Clear();
        // Rows 0 to 2 are skipped, so a table of 5 rows gives at most two monsters.
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0)
                continue;
            MonsterConfig elem = new MonsterConfig();
            // The strs.Length > 0 test repeats the guard above. Each later column n is read only
            // if the row has more than n fields; for example, a 20-field row leaves MaxHP (column
            // 20) and everything after it at 0.
            if (strs.Length > 0 && !string.IsNullOrEmpty(strs[0])) int.TryParse(strs[0], out elem.id);
            // name is the only text column and is copied even when empty.
            if (strs.Length > 1) elem.name = strs[1];
            if (strs.Length > 2 && !string.IsNullOrEmpty(strs[2])) int.TryParse(strs[2], out elem.level);
            if (strs.Length > 3 && !string.IsNullOrEmpty(strs[3])) int.TryParse(strs[3], out elem.baseExp);
            if (strs.Length > 4 && !string.IsNullOrEmpty(strs[4])) int.TryParse(strs[4], out elem.baseAiType);
            if (strs.Length > 5 && !string.IsNullOrEmpty(strs[5])) int.TryParse(strs[5], out elem.patrolRange);
			if (strs.Length > 6 && !string.IsNullOrEmpty(strs[6])) float.TryParse(strs[6], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out elem.Patrol);
            if (strs.Length > 7 && !string.IsNullOrEmpty(strs[7])) float.TryParse(strs[7], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out elem.randomPatrol);
            if (strs.Length > 8 && !string.IsNullOrEmpty(strs[8])) float.TryParse(strs[8], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out elem.FoeceBackResistance);
            if (strs.Length > 9 && !string.IsNullOrEmpty(strs[9])) float.TryParse(strs[9], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out elem.pow);
            if (strs.Length > 10 && !string.IsNullOrEmpty(strs[10])) float.TryParse(strs[10], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out elem.range);
            if (strs.Length > 11 && !string.IsNullOrEmpty(strs[11])) float.TryParse(strs[11], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out elem.viewRange);
            if (strs.Length > 12 && !string.IsNullOrEmpty(strs[12])) float.TryParse(strs[12], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out elem.attackInterval);
            if (strs.Length > 13 && !string.IsNullOrEmpty(strs[13])) float.TryParse(strs[13], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out elem.randomAttack);
            if (strs.Length > 14 && !string.IsNullOrEmpty(strs[14])) int.TryParse(strs[14], out elem.attackType);
            if (strs.Length > 15 && !string.IsNullOrEmpty(strs[15])) int.TryParse(strs[15], out elem.defPhysic);
            if (strs.Length > 16 && !string.IsNullOrEmpty(strs[16])) int.TryParse(strs[16], out elem.defIce);
            if (strs.Length > 17 && !string.IsNullOrEmpty(strs[17])) int.TryParse(strs[17], out elem.defFire);
            if (strs.Length > 18 && !string.IsNullOrEmpty(strs[18])) int.TryParse(strs[18], out elem.defThunder);
            if (strs.Length > 19 && !string.IsNullOrEmpty(strs[19])) int.TryParse(strs[19], out elem.defPoision);
            if (strs.Length > 20 && !string.IsNullOrEmpty(strs[20])) int.TryParse(strs[20], out elem.MaxHP);
            if (strs.Length > 21 && !string.IsNullOrEmpty(strs[21])) int.TryParse(strs[21], out elem.MaxMP);
            if (strs.Length > 22 && !string.IsNullOrEmpty(strs[22])) int.TryParse(strs[22], out elem.hitRate);
            if (strs.Length > 23 && !string.IsNullOrEmpty(strs[23])) int.TryParse(strs[23], out elem.dodge);
            if (strs.Length > 24 && !string.IsNullOrEmpty(strs[24])) int.TryParse(strs[24], out elem.DROPID);
            if (strs.Length > 25 && !string.IsNullOrEmpty(strs[25])) int.TryParse(strs[25], out elem.DropMoneyRandom);
            // DropMoneyRate is parsed as a float while DropMoneyRandom just before it is parsed as
            // an int, so a fractional value is kept here but would turn DropMoneyRandom into 0.
            if (strs.Length > 26 && !string.IsNullOrEmpty(strs[26])) float.TryParse(strs[26], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out elem.DropMoneyRate);
			if (strs.Length > 27 && !string.IsNullOrEmpty(strs[27])) float.TryParse(strs[27], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out elem.RunSpeed);
			if (strs.Length > 28 && !string.IsNullOrEmpty(strs[28])) float.TryParse(strs[28], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out elem.WalkSpeed);
            if (strs.Length > 29 && !string.IsNullOrEmpty(strs[29])) int.TryParse(strs[29], out elem.backWhenLoseTarget);
			if (strs.Length > 30 && !string.IsNullOrEmpty(strs[30])) int.TryParse(strs[30], out elem.callSupport);
            // Column 31 is the last one read, and any extra fields in the row are ignored.
            if (strs.Length > 31 && !string.IsNullOrEmpty(strs[31])) int.TryParse(strs[31], out elem.BossBloodBarNum);
			// A duplicate id overwrites the earlier row, and rows whose id is blank or non-numeric
			// all land on key 0.
			dic[elem.id] = elem;
		}
	}

}
