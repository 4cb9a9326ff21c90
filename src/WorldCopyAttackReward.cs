/*
 * The world boss damage reward tiers: each tier whose AttackAmount the player's damage passes adds
 * its Reward (WorldBossManager.m_nMyAward). Rows from the 4th line of WorldCopyAttackReward.csv.
 */
using System;
using System.Collections.Generic;
using CSVHelper;

[Serializable]
public class WorldCopyAttackReward
{
    public int ID;
    public int AttackAmount;
    public int Reward;

    public static Dictionary<int, WorldCopyAttackReward> dic = new Dictionary<int, WorldCopyAttackReward>();

    public static void load()
    {
        CsvHelper.ParseCSV("WorldCopyAttackReward", OnLoaded, true);
    }

    public static void OnLoaded(List<CsvRow> rows)
    {
        dic.Clear();
        for (int i = 3; i < rows.Count; i++)
        {
            string[] strs = rows[i].ToArray();
            if (strs.Length <= 0 || string.IsNullOrEmpty(strs[0]))
                continue;
            WorldCopyAttackReward elem = new WorldCopyAttackReward();
            int.TryParse(strs[0], out elem.ID);
            if (strs.Length > 1) int.TryParse(strs[1], out elem.AttackAmount);
            if (strs.Length > 2) int.TryParse(strs[2], out elem.Reward);
            dic[elem.ID] = elem;
        }
    }
}
