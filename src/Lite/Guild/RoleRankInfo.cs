/*
 * One row of the guild-war personal ranking (GetRoleCombatRankList reply), kept in
 * ListManager.m_RoleRankInfo.
 */
namespace Lite.Guild
{
    public class RoleRankInfo
    {
        public string guildName = string.Empty;
        public int rank;
        public string roleName = string.Empty;
        public int score;
    }
}
