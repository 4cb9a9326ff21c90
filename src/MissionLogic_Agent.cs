/*
 * Gives the mission logic of a mission, and counts what the player does toward the current
 * mission: MissionActive reports one action from a source (a monster of a type killed ...).
 * Each of the mission's condition slots (type, target, value) whose type is that source and
 * whose target is the reported id counts one, up to its value; when every used slot is full,
 * Hero.onMissionChanged is raised.
 */
using System.Collections.Generic;

public class MissionLogic_Agent
{
    public static MissionLogic_Agent instance = new MissionLogic_Agent();

    /// <summary>The logic of every mission.</summary>
    private MissionLogic m_DefaultLogic = new MissionLogic();
    /// <summary>Counts of the three condition slots of each mission.</summary>
    private Dictionary<int, int[]> m_Progress = new Dictionary<int, int[]>();

    /// <summary>The logic of the mission; null for a mission the table does not have.</summary>
    public MissionLogic getLogicByMission(int missionId)
    {
        return MissionInfoConfig.dic.ContainsKey(missionId) ? m_DefaultLogic : null;
    }

    public void MissionActive(int missionId, ActiveSource source, int[] param)
    {
        MissionInfoConfig config;
        if (param == null || param.Length == 0 || !MissionInfoConfig.dic.TryGetValue(missionId, out config))
        {
            return;
        }
        byte[] types = { config.Condition0_nType, config.Condition1_nType, config.Condition2_nType };
        int[] targets = { config.Condition0_nTarget, config.Condition1_nTarget, config.Condition2_nTarget };
        int[] values = { config.Condition0_nValue, config.Condition1_nValue, config.Condition2_nValue };

        int[] counts;
        if (!m_Progress.TryGetValue(missionId, out counts))
        {
            counts = new int[3];
            m_Progress[missionId] = counts;
        }
        bool counted = false;
        for (int i = 0; i < 3; i++)
        {
            if (types[i] == (byte)source && targets[i] == param[0] && counts[i] < values[i])
            {
                counts[i]++;
                counted = true;
            }
        }
        if (!counted)
        {
            return;
        }
        for (int i = 0; i < 3; i++)
        {
            if (types[i] != 0 && counts[i] < values[i])
            {
                return;
            }
        }
        if (Hero.onMissionChanged != null)
        {
            Hero.onMissionChanged();
        }
    }
}
