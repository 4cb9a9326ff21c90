/*
 * Parameter keys of the guild's requests and replies (Guild, GuildSkill, GuildCombat), the key
 * of the packet type that tells the guild operations apart (GuildControl), and the kinds of guild
 * gift (GuildAttributeInforEnum). Values follow those of Basic, Role and ImpactProperty, each one
 * its own. The mission keys take the numbers that the mission table of a GetGuildActiveInfo
 * reply uses for the same values (37 mission id, 38 target, 39 reward level, 40 step, 46 all
 * rewards taken, 56 reward flag).
 */
namespace Lite.Guild
{
    public static class GuildControl
    {
        /// <summary>The guild operation, a GuildEventEnum value as a byte.</summary>
        public const byte GuildPacketType = 1;
    }

    public static class Guild
    {
        // The guild.
        public const byte GUILD_NAME = 20;
        public const byte GUILD_EXP = 21;
        public const byte GUILD_GOLD = 22;
        public const byte GUILD_CHAIRMAN = 23;
        public const byte GUILD_ANNOUNCEMENT = 24;
        public const byte GUILD_ADDPEOPLE = 25;
        public const byte GUILD_CREATEROLE = 26;
        public const byte AUTO_JOIN = 27;
        public const byte CREATE_TIME = 28;
        public const byte VICE_CHAIRMAN = 29;
        public const byte GUILD_PEOPLEMAX = 30;
        public const byte GUILD_SHOP_LEVEL = 31;
        public const byte GUILD_ACTIVE_POINT = 32;
        public const byte GUILD_SIGN_COUNT = 33;
        public const byte DAY_ACTIVE_POINT = 34;
        public const byte DAYGIFT = 35;
        public const byte DAYGIFTID = 36;
        public const byte DONATION_COUNT = 42;
        public const byte GUILD_INFORDICTIONARY = 43;
        /// <summary>A page number: the page asked for, or the ranking page of a reply.</summary>
        public const byte COMPARE_ID = 44;

        // Missions.
        public const byte PRO1_ID = 37;
        public const byte PRO2_GET = 38;
        public const byte PRO1_GET = 39;
        public const byte TOATAL_VALUE = 40;
        public const byte MISSION_ID = 41;
        public const byte MISSION_FATIGUE = 46;
        public const byte MISSIONREWARDFLAG = 56;

        // Members, chat and blessing.
        public const byte GUILD_MEMBERLIST = 45;
        public const byte DUTY = 47;
        public const byte IS_ZHUFU = 48;
        public const byte DAY_ACTIVEPOINT = 49;
        public const byte ALL_ACTIVEPOINT = 50;
        public const byte DAY_CONTRIBUTION = 51;
        public const byte ALL_CONTRIBUTION = 52;
        public const byte GUILD_MESSAGE = 53;
        public const byte MESSAGE_TYPE = 54;
        public const byte GUILD_CHATRECORD = 55;
        public const byte CONTRIBUTION = 57;
        public const byte FUND = 58;
        public const byte BLESSING_ID = 59;
        public const byte ZHUFU_CISHU = 60;
        public const byte ZHUFU_ENLIGHTENMENT = 61;

        // Activity, gifts and store.
        public const byte GUILD_ACTIVEDICTIONARY = 62;
        public const byte GIFTTYPE = 63;
        public const byte GIFTNUM = 64;
        public const byte GUILD_SHOP_DIC = 65;
        public const byte GUILD_SHOP_REFRESH = 66;
        public const byte ITEM_COUNT = 67;
        public const byte GUILD_SIGN_STATE = 68;
        public const byte BUYITEM_COUNT = 69;
        public const byte GIFTDICTIONARY = 70;
        public const byte GIFT_ID = 71;

        // Guild war.
        public const byte GUILD_RANK = 72;
        public const byte PERSONAL_RANK = 73;
        public const byte PERSONAL_SCORE = 74;
        public const byte Continuous_Day = 75;
        public const byte GUILD_COMBAT_LIST = 76;
        public const byte KEEPWINTIMEMAX = 77;
        public const byte DoYouWantContinue = 78;
        public const byte RecoverLevelNeedCount = 79;
        public const byte CurrentScore = 80;
        public const byte HitScore = 81;
        public const byte BattleResult = 82;
        public const byte RecoverMark = 83;
        public const byte HitGuildName = 84;
        public const byte HitRoleName = 85;
        public const byte HitIsWin = 86;
        public const byte IsCombat = 87;
        public const byte CombatState = 88;
        public const byte GUILD_COMBAT_HISTORY = 89;
        public const byte GET_DAYGIFT = 90;
        public const byte DAY_WARGIFT = 91;
        public const byte GET_WARGIFT = 92;
        public const byte Guild_Reward_ID = 93;
        public const byte PERSONAL_REWARD_ID = 94;
        public const byte ROLE_COMBAT_RANK = 95;

        // Request values.
        /// <summary>The kind of donation asked for (SendGuildDonate).</summary>
        public const byte DONATION_TYPE = 96;
        /// <summary>The boss loot row rolled for (GuildRandGet).</summary>
        public const byte ROLL_INDEX = 97;

        // Guild war pages, boss loot and hunting ranking.
        /// <summary>The number of pages of a paged list (the guilds to challenge).</summary>
        public const byte PAGE_COUNT = 98;
        /// <summary>A boss loot row's roll of the player (0 before rolling) and the best roll.</summary>
        public const byte ROLL_POINT = 99;
        public const byte HIGHEST_POINT = 112;
        /// <summary>The player's own roll state (-1 when he did not beat the boss).</summary>
        public const byte SELF_ROLL = 113;
        public const byte HUNTING_DAMAGE = 114;
    }

    public static class GuildSkill
    {
        public const byte GUILD_SKILL_ID = 100;
        public const byte GUILD_SKILL_STATE = 101;
        public const byte GUILD_SKILL_LEVEL = 102;
        /// <summary>The guild's opened skills: a Hashtable of skill id (int) to level (int).</summary>
        public const byte GUILD_SKILLHASH = 103;
        public const byte OverTime = 104;
        /// <summary>Personal or guild-wide skill (a GuildSkillType value as a byte), in requests.</summary>
        public const byte GUILD_SKILL_TYPE = 105;
    }

    /// <summary>The war's opening hours, sent with the ErrorCode.GuildCombat result.</summary>
    public static class GuildCombat
    {
        public const byte START_HOUR = 108;
        public const byte START_MIN = 109;
        public const byte END_HOUR = 110;
        public const byte END_MIN = 111;
    }

    /// <summary>What a guild gift (SendGuildInfoMessage reply) gives.</summary>
    public static class GuildAttributeInforEnum
    {
        public const byte Gold = 1;
        public const byte Experience = 2;
        public const byte Contribution = 3;
    }
}
