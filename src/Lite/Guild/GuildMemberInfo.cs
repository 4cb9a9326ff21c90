/*
 * One member of the player's guild as the member-list reply gives it (GuildManager keeps them in
 * dic_GuildMemberList by member id). Duty: 0 member, 1 vice-chairman, 2 chairman.
 */
namespace Lite.Guild
{
    public class GuildMemberInfo
    {
        public long m_memberID;
        public long m_roleID;
        public string m_roleName = string.Empty;
        public int m_roleLevel;
        public int m_contribution;
        public byte m_duty;
        public string m_offlineTime = string.Empty;
        public bool m_isOnline;
        public bool m_IsZhuFu;
        public int m_dayActivePoint;
        public int m_allActivePoint;
        public int m_dayContribution;
        public int m_allContribution;
        public int RoleType;
        public int Sex;
        public int MineID;
        public int BattlePower;
    }
}
