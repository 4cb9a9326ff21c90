/*
 * A player shown in the friends' lists; GuildManager makes one for each online guild member
 * (RelationshipManager.m_GuildOnLineMember).
 */
public class Friend
{
    public long m_nRoleID;
    public string m_Name = string.Empty;
    public int m_nLevel;
    public int m_nRoleType;
    public int m_nSex;
    public bool m_bOnline;
}
