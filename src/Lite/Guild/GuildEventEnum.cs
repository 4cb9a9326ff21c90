/*
 * The guild operations. Every guild request and reply carries one of these as a byte under
 * GuildControl.GuildPacketType, beside the one guild operation code (NetOpCode.GUILD); the
 * reply's value picks the case of GuildManager.OnProcessOperationResponse.
 */
namespace Lite.Guild
{
    public enum GuildEventEnum : byte
    {
        // Guild, list and members.
        CreateGuild = 1,
        JoinGuild = 2,
        SeachIDGuild = 3,
        SeachGuildList = 4,
        GetGuildRanking = 5,
        GetGuildMemberList = 6,
        CopyGetGuildMemberList = 7,
        ExitGuild = 8,
        KickOut = 9,
        ModifyGuildAnnouncement = 10,
        ModifyAutoJoinGuild = 11,
        Promotion = 12,
        Demotion = 13,
        MakeOver = 14,
        UpdateDuty = 15,

        // Chat and blessing.
        GuildChat = 16,
        LoadGuildChatRecord = 17,
        UseZhuFu = 18,
        GetZhuFuInfo = 19,
        GetZhuFuContribution = 20,
        ZhufuChat = 21,

        // Donation, gifts, sign-in and activity.
        Donation = 22,
        SendGuildInfoMessage = 23,
        GetIsSign = 24,
        Sign = 25,
        GetGiftState = 26,
        GiftReceive = 27,
        UpdateActivePoint = 28,
        UpdateGuildGold = 29,
        UpdateGuildContribution = 30,

        // Missions.
        GetGuildActiveInfo = 31,
        UpMissionReward = 32,
        UpdateMissionState = 33,
        GetMissionFinalReward = 34,
        completeguildmission = 35,

        // Store.
        GetGuildShopItem = 36,
        UpLevelGuildShop = 37,
        GetGuildShopRefresh = 38,
        BuyShop = 39,

        // Skills.
        GetGuildSkill = 40,
        OpenSkill = 41,
        UpLevelSkill = 42,
        GuildSkillTimeEnd = 43,

        // Guild war season.
        GetGuildCombatOpenUI = 44,
        GetGuildCombatList = 45,
        RefreshGetGuildCombatList = 46,
        GetGuildCombatMemberList = 47,
        ClearLostCombatCount = 48,
        GuildCombatStart = 49,
        GuildCombatSettlement = 50,
        SetGuildCombatHistory = 51,
        GetGuildCombatHistoryList = 52,
        GetGuildCombatDayGift = 53,
        GetGuildCombatSeasonGift = 54,
        GetRoleCombatRankList = 55,

        // Castles.
        GetGuildCastleList = 56,
        SetFangshouRole = 57,
        GetGuildCastleGift = 58,
        GetFangshouRoleList = 59,
        IsOpenGuildCastle = 60,

        // Guild boss and hunting ground: the boss's loot after opening and after a roll, and the
        // hunting ground's damage ranking; the other replies are not handled.
        GuildBossOpenUI = 61,
        GuildBossOpen = 62,
        GuildBossEnterRoom = 63,
        GuildBossRandGet = 64,
        GuildBossGetRankWard = 65,
        GuildBossCopyInfo = 66,
        GuildHuntingOpenUI = 67,
        GuildHuntingEnterRoom = 68,
        GetGuildHuntingRank = 69,
    }
}
