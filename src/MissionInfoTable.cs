/*
 * Mission lookups: a mission's id, type and next mission, from the MissionInfoConfig table.
 */
public class MissionInfo
{
    public int nMissionID;
    public byte nType;
    public int nNextMission;
}

public static class MissionInfoTable
{
    /// <summary>The mission of this id, or null when the table has none.</summary>
    public static MissionInfo GetMissionInfo(int missionId)
    {
        MissionInfoConfig config;
        if (!MissionInfoConfig.dic.TryGetValue(missionId, out config))
        {
            return null;
        }
        MissionInfo info = new MissionInfo();
        info.nMissionID = config.nMissionID;
        info.nType = config.nType;
        info.nNextMission = config.nNextMission;
        return info;
    }
}
