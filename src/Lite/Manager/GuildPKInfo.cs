/*
 * Serializable record of one guild's ID, name, rank and score in guild war.
 */
using System;

namespace Lite.Manager
{
    [Serializable]
    public class GuildPKInfo
    {
        public int m_GuildID { get; set; }

        public string m_GuildName { get; set; }

        public int m_nGuildRank { get; set; }

        public int m_nGuildScore { get; set; }
    }
}
