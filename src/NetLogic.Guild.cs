/*
 * The guild's and the guild war's requests. All of them are one operation, NetOpCode.GUILD; the
 * byte under GuildControl.GuildPacketType (a GuildEventEnum value) says which, and the other
 * parameters carry the request's values. The server answers each with the same operation code
 * and packet type; every such reply goes to GuildManager.OnProcessOperationResponse.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Lite.Guild;

public partial class NetLogic
{
    /// <summary>Every guild reply goes to GuildManager.</summary>
    private static void OnGuildReply(OperationResponse response)
    {
        GuildManager.Instance.OnProcessOperationResponse(response);
    }

    /// <summary>Sends one guild operation: its packet type plus the given values. The guild screens
    /// send the requests that carry no more than one value through it.</summary>
    public bool SendGuild(GuildEventEnum type, Dictionary<byte, object> parameters = null)
    {
        if (parameters == null)
        {
            parameters = new Dictionary<byte, object>();
        }
        parameters[GuildControl.GuildPacketType] = (byte)type;
        return Send(NetOpCode.GUILD, parameters);
    }

    public bool SendGuild(GuildEventEnum type, byte key, object value)
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[key] = value;
        return SendGuild(type, parameters);
    }

    #region Guild, list and members

    public void SendCreateGuild(string guildName)
    {
        SendGuild(GuildEventEnum.CreateGuild, Basic.GUILD_NAME, guildName);
    }

    /// <summary>One page of the guild list (the page under Guild.COMPARE_ID).</summary>
    public void SendGetGuildList(int page)
    {
        SendGuild(GuildEventEnum.SeachGuildList, Guild.COMPARE_ID, page);
    }

    /// <summary>One guild by id (search by id).</summary>
    public void SendGetGuildInfo(int guildID)
    {
        SendGuild(GuildEventEnum.SeachIDGuild, Basic.GUILD_ID, guildID);
    }

    public void SendJoinGuild(int guildID)
    {
        SendGuild(GuildEventEnum.JoinGuild, Basic.GUILD_ID, guildID);
    }

    public void SendExitGuild()
    {
        SendGuild(GuildEventEnum.ExitGuild);
    }

    public void SendGetGuildMemberList(int guildID)
    {
        SendGuild(GuildEventEnum.GetGuildMemberList, Basic.GUILD_ID, guildID);
    }

    /// <summary>The member list again, for the online members shown among the friends.</summary>
    public void SendCopyGetGuildMemberList(int guildID)
    {
        SendGuild(GuildEventEnum.CopyGetGuildMemberList, Basic.GUILD_ID, guildID);
    }

    public void SendExpelGuildMember(long memberID)
    {
        SendGuild(GuildEventEnum.KickOut, Basic.MEMBERID, memberID);
    }

    public void SendModilyGuildPurpose(string purpose)
    {
        SendGuild(GuildEventEnum.ModifyGuildAnnouncement, Guild.GUILD_ANNOUNCEMENT, purpose);
    }

    /// <summary>The fight power a player needs to join (Guild.AUTO_JOIN).</summary>
    public void SendModilyGuildJoinTJ(int power)
    {
        SendGuild(GuildEventEnum.ModifyAutoJoinGuild, Guild.AUTO_JOIN, power);
    }

    public void SendPromotion(long memberID)
    {
        SendGuild(GuildEventEnum.Promotion, Basic.MEMBERID, memberID);
    }

    public void SendDemotion(long memberID)
    {
        SendGuild(GuildEventEnum.Demotion, Basic.MEMBERID, memberID);
    }

    /// <summary>Makes the member chairman; his name goes with his member id.</summary>
    public void SendGuildTransfer(long memberID, string roleName)
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[Basic.MEMBERID] = memberID;
        parameters[Basic.ROLE_NAME] = roleName;
        SendGuild(GuildEventEnum.MakeOver, parameters);
    }

    public void SendGuildChat(string message)
    {
        SendGuild(GuildEventEnum.GuildChat, Guild.GUILD_MESSAGE, message);
    }

    public void SendGuildDonate(int donationType)
    {
        SendGuild(GuildEventEnum.Donation, Guild.DONATION_TYPE, donationType);
    }

    #endregion

    #region Store and skills

    public void GetGuildStoreItemList()
    {
        SendGuild(GuildEventEnum.GetGuildShopItem);
    }

    public void RefreshGuildStoreItem()
    {
        SendGuild(GuildEventEnum.GetGuildShopRefresh);
    }

    /// <summary>Buys a guild store item (its item id); the reply marks it bought.</summary>
    public void BuyGuildShopItem(int itemID)
    {
        SendGuild(GuildEventEnum.BuyShop, Guild.BUYITEM_COUNT, itemID);
    }

    public void GuildStoreUpgrade()
    {
        SendGuild(GuildEventEnum.UpLevelGuildShop);
    }

    /// <summary>The guild's opened skills (GuildSkill.GUILD_SKILLHASH in the reply).</summary>
    public void SendGetGuildSkillList(int guildID)
    {
        SendGuild(GuildEventEnum.GetGuildSkill, Basic.GUILD_ID, guildID);
    }

    public void SendOpenGuildSkill(int skillID, GuildSkillType type)
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[GuildSkill.GUILD_SKILL_ID] = skillID;
        parameters[GuildSkill.GUILD_SKILL_TYPE] = (byte)type;
        SendGuild(GuildEventEnum.OpenSkill, parameters);
    }

    public void SendUpGuildSkillLevel(int skillID, GuildSkillType type)
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[GuildSkill.GUILD_SKILL_ID] = skillID;
        parameters[GuildSkill.GUILD_SKILL_TYPE] = (byte)type;
        SendGuild(GuildEventEnum.UpLevelSkill, parameters);
    }

    #endregion

    #region Guild boss and hunting ground

    public void GuildOpenBattleUI()
    {
        SendGuild(GuildEventEnum.GuildBossOpenUI);
    }

    public void GuildOpenBattle()
    {
        SendGuild(GuildEventEnum.GuildBossOpen);
    }

    /// <summary>Enters the guild boss's room (Game.EnterGuildBossRoom).</summary>
    public void EnterGuildBossRoom()
    {
        SendGuild(GuildEventEnum.GuildBossEnterRoom);
    }

    /// <summary>Rolls for the boss loot row of this index.</summary>
    public void GuildRandGet(byte index)
    {
        SendGuild(GuildEventEnum.GuildBossRandGet, Guild.ROLL_INDEX, index);
    }

    public void GuildGetRankWard()
    {
        SendGuild(GuildEventEnum.GuildBossGetRankWard);
    }

    public void GetGuildCopyInfo()
    {
        SendGuild(GuildEventEnum.GuildBossCopyInfo);
    }

    public void GuildOpenHuntingUI()
    {
        SendGuild(GuildEventEnum.GuildHuntingOpenUI);
    }

    public void EnterGuildHuntingBossRoom()
    {
        SendGuild(GuildEventEnum.GuildHuntingEnterRoom);
    }

    #endregion

    #region Guild war

    public void OpenGuildWarUI()
    {
        SendGuild(GuildEventEnum.GetGuildCombatOpenUI);
    }

    public void GetGuildCombatHistoryList()
    {
        SendGuild(GuildEventEnum.GetGuildCombatHistoryList);
    }

    public void GetGuildPKDayGift()
    {
        SendGuild(GuildEventEnum.GetGuildCombatDayGift);
    }

    public void GetGuildPKSeasonGift()
    {
        SendGuild(GuildEventEnum.GetGuildCombatSeasonGift);
    }

    /// <summary>The opponents to challenge; with a page (from 0), that page under Guild.COMPARE_ID.</summary>
    public void GetGuildCombatList(int page = -1)
    {
        if (page < 0)
        {
            SendGuild(GuildEventEnum.GetGuildCombatList);
            return;
        }
        SendGuild(GuildEventEnum.GetGuildCombatList, Guild.COMPARE_ID, page);
    }

    public void RefreshGuildCombatList()
    {
        SendGuild(GuildEventEnum.RefreshGetGuildCombatList);
    }

    public void GetGuildCombatMemberList()
    {
        SendGuild(GuildEventEnum.GetGuildCombatMemberList);
    }

    public void ClearLostCombatCount()
    {
        SendGuild(GuildEventEnum.ClearLostCombatCount);
    }

    /// <summary>Challenges the role (Basic.ROLE_ID).</summary>
    public void StartGuildPK(long roleID)
    {
        SendGuild(GuildEventEnum.GuildCombatStart, Basic.ROLE_ID, roleID);
    }

    public void GetGuildCastleList()
    {
        SendGuild(GuildEventEnum.GetGuildCastleList);
    }

    #endregion
}

public static partial class NetOpCode
{
    /// <summary>Every guild and guild-war request (F and G).</summary>
    public const byte GUILD = Lite.Protocol.GuildOperation.Code;
}
