/*
 * The logic of one kind of mission (MissionLogic_Agent gives the one for a mission): accepting a
 * mission makes its data, in the accepted status.
 */
public class MissionLogic
{
    public MissionData AddMission(int missionId)
    {
        MissionData data = new MissionData();
        data.nMissionID = missionId;
        data.nStatus = MissionData.STATUS_ACCEPTED;
        return data;
    }
}
