/*
 * One opponent that the guild-war combat list offers (GetGuildCombatList reply), shown in a
 * GuildCombatFrame slot.
 */
public class GuildCombatMemberInfo
{
    public int m_GuildID;
    public string m_GuildName = string.Empty;
    public long m_RoleID;
    public string m_RoleName = string.Empty;
    public int m_CurrentScore;
    public int m_HitScore;
    public int m_Sex;
    public int m_Type;
}
