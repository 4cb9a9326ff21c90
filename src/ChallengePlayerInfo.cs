/*
 * One row of a challenge mode's player ranking (CopyManager.GetChallengePlayerList), shown by
 * UIChalengeListSlot.
 */
public class ChallengePlayerInfo
{
    public long m_nRoleID;
    public string m_Name = string.Empty;
    public int m_nLevel;
    public int m_nRoleType;
    /// <summary>The best turn the player reached in the mode.</summary>
    public int m_nRecord;
}
