/*
 * Serializable record of one guild fight: both guild and role names, an integer win flag, a guild
 * score and an integer combat flag.
 */
using System;

namespace Lite.Manager
{
    [Serializable]
    public class GuildPKHistory
    {
        public string m_GuildName { get; set; }

        public string m_RoleName { get; set; }

        public string m_ToGuildName { get; set; }

        public string m_ToRoleName { get; set; }

        public int m_IsWin { get; set; }

        public int m_GuildScore { get; set; }

        public int m_IsCombat { get; set; }
    }
}
