/*
 * Result codes of the game server's guild replies, read from the reply's Basic.PARAMETER_CODE
 * value. OperaSucceeded means the operation was applied; each other code names why it was not,
 * and GuildManager shows a tip for it.
 */
namespace Lite
{
    public static class ErrorCode
    {
        public const byte OperaSucceeded = 0;

        // Guild list, creation and joining.
        public const byte NoExistGuild = 1;
        public const byte GuildAlreadyExists = 2;
        public const byte GuildRoleLevelNotReached20 = 3;
        public const byte GuildRoleLevelNotReached25 = 4;
        public const byte GuildRoleAlreayJoinGuild = 5;
        public const byte RoleGuildJoin24Hour = 6;
        public const byte RoleNoGuild = 7;
        public const byte GuildPeopleMax = 8;
        public const byte GuildMemberNoExistent = 9;

        // Management.
        public const byte ModifyAutoJoinGuildFailure = 10;
        public const byte ModifyGuildAnnouncementFailure = 11;
        public const byte KickOutGuildFailure = 12;
        public const byte ExitGuildFailure = 13;
        public const byte MakeOverGuildFailure = 14;
        public const byte GuildMemberDemotionFailure = 15;
        public const byte PromotionFailure = 16;
        public const byte ViceChairmanPromotionFailure = 17;
        public const byte NoChairman = 18;
        public const byte RoleIsChairman = 19;
        public const byte GuildUpLevelFailure = 20;

        // Blessing and donation.
        public const byte RoleGuildDonationContributionCode = 21;
        public const byte RoleGuildDonationTimeCode = 22;
        public const byte RoleGuildDonationNoEnoughContribution = 23;
        public const byte RoleGuildDeonationNoCount = 24;
        public const byte DonationGuildFailure = 25;

        // Gold, store and missions.
        public const byte NoEnoughGuildGold = 26;
        public const byte UpLevelGuildShopFailure = 27;
        public const byte MaxLevelGuildHop = 28;
        public const byte NoEnoughGemCode = 29;
        public const byte LingqunengliangUpFailure = 30;

        // Guild war.
        public const byte GuildCombat = 31;
        public const byte GuildCombatNoCount = 32;
        public const byte GuildCombatRankLastPage = 33;

        // Guild skills.
        public const byte OpenGuildSkillNoContribution = 34;
        public const byte UpGuildSkillNoContribution = 35;
        public const byte UpGuildSkillLevelFailure = 36;
    }
}
