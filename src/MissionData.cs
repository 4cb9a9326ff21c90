/*
 * One mission the player has: its id and status (1 accepted, 2 done).
 */
public class MissionData
{
    public const int STATUS_ACCEPTED = 1;

    public int nMissionID;
    public int nStatus;
}
