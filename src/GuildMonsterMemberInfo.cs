/*
 * One row of the guild hunting-ground ranking (GuildManager.m_GuildMonsterMemberInfo, keyed by
 * place from 0), shown by GuildMonsterRankFrame.
 */
public class GuildMonsterMemberInfo
{
    public long m_RoleID;
    public string m_RoleName = string.Empty;
    public int m_RoleRank;
    public long m_Damage;
}
