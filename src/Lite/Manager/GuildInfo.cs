/*
 * Serializable record of one guild's data: identity, member counts, leader and creator, gold, shop
 * level, activity points and daily gift fields.
 */
using System;
namespace Lite.Manager
{
    [Serializable]
    public class GuildInfo
    {
        /// <summary>
        /// Every member is an auto-property with no checks; numbers default to 0 and strings to
        /// null until set.
        /// </summary>
        public int m_guildID { get; set; }
        public string m_guildName { get; set; }
        public int m_addPeople { get; set; }
        public int m_peopleMax { get; set; }
        public int m_guildExp { get; set; }
        public string m_guildChairman { get; set; }
        public int m_guildGold { get; set; }
        public int m_viceChairmanPeople { get; set; }
        public int m_autoJoinCombat { get; set; }
        public string m_createRole { get; set; }
        public string m_createTime { get; set; }
        public string m_announcement { get; set; }
        public int m_shopLevel { get; set; }
        public int m_activePoint { get; set; }
        public int m_signCount { get; set; }
        public int m_yesterdayActivePoint { get; set; }
        public int m_isDayActivePointGift{get;set;}
        public int m_dayActivePointGiftID { get; set; }
    }
}
