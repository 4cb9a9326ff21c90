/*
 * One member of the player's guild in the guild-war member ranking (GetGuildCombatMemberList
 * reply); the rank is the member's place in the reply.
 */
public class GuildPKMemberInfo
{
    public long m_RoleID;
    public string m_RoleName = string.Empty;
    public int m_RoleRank;
    public bool m_IsOnline;
    public int m_RoleScore;
}
