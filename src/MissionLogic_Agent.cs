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

    /// <summary>The logic of each mission type; a type without its own uses m_DefaultLogic.</summary>
    private Dictionary<int, MissionLogic> m_Logics = new Dictionary<int, MissionLogic>();
    private MissionLogic m_DefaultLogic = new MissionLogic();
    /// <summary>Counts of the three condition slots of each mission.</summary>
    private Dictionary<int, int[]> m_Progress = new Dictionary<int, int[]>();

    public void SetLogic(int missionType, MissionLogic logic)
    {
        m_Logics[missionType] = logic;
    }

    /// <summary>The logic of the mission's type; null for a mission the table does not have.</summary>
    public MissionLogic getLogicByMission(int missionId)
    {
        MissionInfoConfig config;
        if (!MissionInfoConfig.dic.TryGetValue(missionId, out config))
        {
            return null;
        }
        MissionLogic logic;
        if (m_Logics.TryGetValue(config.nType, out logic))
        {
            return logic;
        }
        return m_DefaultLogic;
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

    /// <summary>How many times condition slot index of the mission has been met.</summary>
    public int GetProgress(int missionId, int index)
    {
        int[] counts;
        if (!m_Progress.TryGetValue(missionId, out counts) || index < 0 || index >= counts.Length)
        {
            return 0;
        }
        return counts[index];
    }
}
