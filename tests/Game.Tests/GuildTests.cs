// Areas F and G: the guild and the guild war, through GuildManager's requests and replies and the guild screens.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using GameServer;
using Lite.Guild;
using UnityEngine;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class GuildTests
{
    static GuildManager GM { get { return GuildManager.Instance; } }

    static void Reply(GuildEventEnum type, params object[] kv)
    {
        Answer(0, (byte)type, kv);
    }

    static void Fail(byte code, params object[] kv)
    {
        Answer(code, null, kv);
    }

    static void Answer(byte code, byte? type, object[] kv)
    {
        Dictionary<byte, object> p = D(kv);
        p[0] = code;
        if (type != null)
        {
            p[1] = type.Value;
        }
        NetLogic.Instance.OnOperationResponse(new OperationResponse { OperationCode = NetOpCode.GUILD, Parameters = p });
        World.Tick(2);
    }

    static Dictionary<byte, object> D(params object[] kv)
    {
        var d = new Dictionary<byte, object>();
        for (int i = 0; i < kv.Length; i += 2)
        {
            d[Convert.ToByte(kv[i])] = kv[i + 1];
        }
        return d;
    }

    static Hashtable H(params object[] kv)
    {
        var h = new Hashtable();
        for (int i = 0; i < kv.Length; i += 2)
        {
            h[kv[i]] = kv[i + 1];
        }
        return h;
    }

    /// <summary>A reply rule of the server stand-in for one guild operation.</summary>
    static string Rule(GuildEventEnum type, string parameters = "")
    {
        int t = (int)type;
        return "{\"op\":30,\"match\":{\"key\":1,\"value\":{\"byte\":" + t + "}},\"params\":{\"0\":{\"byte\":0},\"1\":{\"byte\":" + t + "}"
            + (parameters.Length > 0 ? "," + parameters : "") + "}}";
    }

    /// <summary>Ticks until a guild request of this type reached the server.</summary>
    static ReceivedRequest Sent(GameServerStandIn server, GuildEventEnum type)
    {
        ReceivedRequest found = null;
        Driver.TickUntil(() => (found = server.Requests.LastOrDefault(r => r.Kind == RequestKind.Operation && r.Code == NetOpCode.GUILD
            && r.Get(GuildControl.GuildPacketType) is byte b && b == (byte)type)) != null, 500, 5);
        Assert.True(found != null, type + " did not reach the server");
        return found;
    }

    static GuildMemberInfo Member(long id, long role, string name, byte duty, int contribution = 0)
    {
        return new GuildMemberInfo { m_memberID = id, m_roleID = role, m_roleName = name, m_duty = duty, m_contribution = contribution };
    }

    /// <summary>Offline scene; the hero (role 5) chairs guild 77 "Lions" with Ann (vice), Bob and Cat.</summary>
    static void Setup()
    {
        World.Boot();
        Hero.MyHero.RoleId = 5;
        Hero.MyHero.Name = "Hero";
        FillGuild();
    }

    static void FillGuild()
    {
        Hero.MyHero.RoleLoginData.guildID = 77;
        GM.GuildInfo = new Lite.Manager.GuildInfo { m_guildID = 77, m_guildName = "Lions", m_guildExp = 150, m_guildGold = 900,
            m_viceChairmanPeople = 2, m_shopLevel = 1, m_peopleMax = 30, m_guildChairman = "Hero" };
        GM.dic_GuildMemberList.Clear();
        foreach (GuildMemberInfo m in new[] { Member(1, Hero.MyHero.RoleId, "Hero", 2, 40), Member(2, 6, "Ann", 1), Member(3, 7, "Bob", 0), Member(4, 8, "Cat", 0) })
        {
            GM.dic_GuildMemberList.Add(m.m_memberID, m);
        }
        GM.IsSearchGuild = false;
        GM.IsPageClick = false;
        GM.IsInRank = false;
    }

    /// <summary>The values of a create, join or search-by-id reply.</summary>
    static object[] Info(int id, string name)
    {
        return new object[] { Basic.GUILD_ID, id, Basic.GUILD_NAME, name, Guild.GUILD_EXP, 50, Guild.GUILD_GOLD, 10, Guild.GUILD_CHAIRMAN, "Rex",
            Guild.GUILD_ANNOUNCEMENT, "Howl", Guild.GUILD_ADDPEOPLE, 4, Guild.GUILD_CREATEROLE, "Rex", Guild.AUTO_JOIN, 0, Guild.CREATE_TIME, "today",
            Guild.VICE_CHAIRMAN, 1, Guild.GUILD_PEOPLEMAX, 20, Guild.GUILD_SHOP_LEVEL, 1, Guild.GUILD_ACTIVE_POINT, 0, Guild.GUILD_SIGN_COUNT, 0,
            Guild.DAY_ACTIVE_POINT, 0, Guild.DAYGIFT, 0, Guild.DAYGIFTID, 0, Guild.DONATION_COUNT, 0 };
    }

    /// <summary>One guild of a list or ranking reply.</summary>
    static Dictionary<byte, object> Listed(int id, string name, int exp)
    {
        return D(Basic.GUILD_ID, id, Guild.GUILD_ADDPEOPLE, 4, Guild.GUILD_PEOPLEMAX, 20, Guild.GUILD_EXP, exp, Guild.GUILD_CREATEROLE, "Rex",
            Guild.GUILD_CHAIRMAN, "Rex", Guild.VICE_CHAIRMAN, 1, Basic.GUILD_NAME, name, Guild.GUILD_GOLD, 10, Guild.AUTO_JOIN, 0,
            Guild.GUILD_ANNOUNCEMENT, "Howl", Guild.CREATE_TIME, "today");
    }

    static string Loc(string key)
    {
        return Localization.Localize(key);
    }

    static Lite.Manager.GuildPKHistory Fight(string guild, string role, string toGuild, string toRole, int win)
    {
        return new Lite.Manager.GuildPKHistory { m_GuildName = guild, m_RoleName = role, m_ToGuildName = toGuild, m_ToRoleName = toRole, m_IsWin = win };
    }

    static string Opponent(int guild, string guildName, long role, string name)
    {
        return "{\"dict\":[[6," + guild + "],[20,\"" + guildName + "\"],[2,{\"long\":" + role + "}],[12,\"" + name + "\"],[80,50],[81,8],[5,0],[14,1]]}";
    }

    /// <summary>The store frame, loaded and hidden. The store's manager is made first, as its list request makes it.</summary>
    static GuildStoreFrame StoreFrame()
    {
        GuildStoreManage.Instance.Init();
        GuildStoreFrame f = World.Frame<GuildStoreFrame>(ID_FRAME.ID_GUILD_STORE_FRAME);
        f.gameObject.SetActive(false);
        return f;
    }

    static int Count(GameServerStandIn server, GuildEventEnum type)
    {
        return server.Requests.Count(r => r.Code == NetOpCode.GUILD && r.Get(GuildControl.GuildPacketType) is byte b && b == (byte)type);
    }

    static MessageBox Box()
    {
        return GameStart.UIRoot.GetComponentsInChildren<MessageBox>(true)[0];
    }

    // F2, F4, F14: a guild created over the server; the reply loads the guild, its members and its skills; joining also tells the chat.
    [Fact]
    public void CreateGuildOverTheServerLoadsTheGuildItsMembersAndSkills()
    {
        string lions = "\"6\":77,\"7\":\"Lions\",\"21\":150,\"22\":900,\"23\":\"Hero\",\"24\":\"Be brave\",\"25\":1,"
            + "\"26\":\"Hero\",\"27\":0,\"28\":\"today\",\"29\":2,\"30\":30,\"31\":1,\"32\":0,\"33\":0,\"34\":0,\"35\":0,\"36\":0,\"42\":3";
        string me = "{\"dict\":[[8,{\"long\":501}],[2,{\"long\":4294967297}],[12,\"Hero\"],[13,10],[10,40],[47,{\"byte\":2}],[16,\"\"],"
            + "[15,true],[48,false],[49,3],[50,3],[51,0],[52,0],[14,1],[5,0],[11,0],[17,1500]]}";
        using GameServerStandIn server = World.Online(
            Rule(GuildEventEnum.CreateGuild, lions) + "," + Rule(GuildEventEnum.JoinGuild, lions) + ","
            + Rule(GuildEventEnum.GetGuildMemberList, "\"45\":{\"dict\":[[0," + me + "]]}") + ","
            + Rule(GuildEventEnum.GetGuildSkill, "\"103\":{\"hashtable\":[[{\"int\":3},{\"int\":2}]]}"));
        GM.GuildInfo = null;
        Hero.MyHero.myRoleData.m_GuildOpenSkill[3] = GuildPersonalSkill.dic[3].Copy();

        GM.CreateGuild("Lions");

        Assert.Equal("Lions", Sent(server, GuildEventEnum.CreateGuild).Get(Basic.GUILD_NAME));
        Assert.Equal(77, Sent(server, GuildEventEnum.GetGuildMemberList).Get(Basic.GUILD_ID));
        Assert.Equal(77, Sent(server, GuildEventEnum.GetGuildSkill).Get(Basic.GUILD_ID));
        Assert.True(Driver.TickUntil(() => Hero.MyHero.myRoleData.m_GuildOpenSkill[3].Level == 2 && GM.dic_GuildMemberList.Count == 1, 500, 5));
        Assert.Equal(77, GM.GuildInfo.m_guildID);
        Assert.Equal("Be brave", GM.GuildInfo.m_announcement);
        Assert.Equal(77, Hero.MyHero.RoleLoginData.guildID);
        Assert.Equal("Lions", Hero.MyHero.RoleLoginData.guildName);
        Assert.Equal(3, Hero.MyHero.RoleLoginData.guildDonateTime);
        Assert.Equal(2, GM.GetMemberPost(4294967297));
        Assert.True(Hero.MyHero.myRoleData.m_GuildOpenSkill[3].m_bOpened);
        GuildMemberListFrame frame = World.Frame<GuildMemberListFrame>(ID_FRAME.ID_GUILD_MEMBER_LIST_FRAME);
        Assert.True(frame.bActive);
        Assert.Equal("Lions", frame.lab_GuildName.text);
        Assert.Equal("40", frame.lab_MyContribution.text);
        Assert.Equal(0, Count(server, GuildEventEnum.GuildChat));
        GM.JoinGuild(77);
        Assert.Equal(77, Sent(server, GuildEventEnum.JoinGuild).Get(Basic.GUILD_ID));
        Assert.Equal("#2<1, >System#Hero has joined the guild.", Sent(server, GuildEventEnum.GuildChat).Get(Guild.GUILD_MESSAGE));
        Assert.Empty(Driver.Exceptions);
    }

    // F4: the member list asked again gives the online members but the hero as friends.
    [Fact]
    public void OnlineMembersBecomeFriends()
    {
        Setup();
        RelationshipManager rm = RelationshipManager.MyRelationshipManager;
        int refreshed = 0;
        rm.onRefreshGuildMember = () => refreshed++;
        Reply(GuildEventEnum.CopyGetGuildMemberList, Guild.GUILD_MEMBERLIST, D(
            0, D(Basic.ROLE_ID, 6L, Basic.NAME, "Ann", Role.ROLE_LEVEL, 12, Role.ROLE_TYPE, 2, Basic.SEX, 1, Role.ROLE_ONLINE, true),
            1, D(Basic.ROLE_ID, 5L, Basic.NAME, "Hero", Role.ROLE_LEVEL, 10, Role.ROLE_TYPE, 1, Basic.SEX, 0, Role.ROLE_ONLINE, true),
            2, D(Basic.ROLE_ID, 7L, Basic.NAME, "Bob", Role.ROLE_LEVEL, 9, Role.ROLE_TYPE, 1, Basic.SEX, 0, Role.ROLE_ONLINE, false)));
        rm.onRefreshGuildMember = null;
        Friend ann = rm.m_GuildOnLineMember.Single();
        Assert.Equal(new object[] { 6L, "Ann", 12, 2 }, new object[] { ann.m_nRoleID, ann.m_Name, ann.m_nLevel, ann.m_nRoleType });
        Assert.Equal(1, refreshed);
        Assert.Equal(4, GM.dic_GuildMemberList.Count);
    }

    // F1: a failed reply shows the tip of its code; the war-hours code formats the hours it carries.
    [Fact]
    public void FailedRepliesShowTheTipOfTheirCode()
    {
        Setup();
        ArenaManager.MyArenaManager.applying = true;
        Fail(Lite.ErrorCode.GuildPeopleMax);
        Fail(Lite.ErrorCode.GuildCombat, GuildCombat.START_HOUR, 9, GuildCombat.START_MIN, 5, GuildCombat.END_HOUR, 21, GuildCombat.END_MIN, 0);
        Fail(Lite.ErrorCode.GuildCombatNoCount);
        Assert.Equal(new[] { "The guild is full.", "Guild war runs from 09:05 to 21:00.", Localization.Localize("guildCombatNoCount") }, World.Tips());
        Assert.False(ArenaManager.MyArenaManager.applying);
    }

    // F3: a search by id shows the guild found in the search frame and keeps the player's own guild (mended fault).
    [Fact]
    public void SearchByIdShowsTheGuildFoundAndKeepsTheOwnGuild()
    {
        Setup();
        Hero.MyHero.RoleLoginData.guildDonateTime = 2;
        Lite.Manager.GuildInfo own = GM.GuildInfo;
        SearchGuildFrame search = World.Open<SearchGuildFrame>(ID_FRAME.ID_SEARCH_GUILD_FRAME);
        GM.IsSearchGuild = true;
        Reply(GuildEventEnum.SeachIDGuild, Info(9, "Wolves"));
        Assert.Equal("Wolves", search.lab_GuildName.text);
        Assert.Equal("9", search.lab_GuildID.text);
        Assert.Equal("4/20", search.lab_Members.text);
        Assert.Same(own, GM.GuildInfo);
        Assert.Equal(2, Hero.MyHero.RoleLoginData.guildDonateTime);
        Assert.Equal(77, Hero.MyHero.RoleLoginData.guildID);
        Assert.False(GM.IsSearchGuild);
    }

    // F5 (and F1's no-guild code): the list opens, a page click redraws it, past the last page it steps back.
    [Fact]
    public void GuildListOpensPagesAndStepsBackPastTheLastPage()
    {
        Setup();
        Reply(GuildEventEnum.SeachGuildList, Guild.GUILD_INFORDICTIONARY, D(0, Listed(9, "Wolves", 50)));
        GuildListFrame list = World.Frame<GuildListFrame>(ID_FRAME.ID_GUILD_LIST_FRAME);
        Assert.True(list.bActive);
        Assert.Contains("Wolves", list.lab_Guilds[0].text);
        World.Click(list.btn_Next);
        Assert.True(GM.IsPageClick);
        Reply(GuildEventEnum.SeachGuildList, Guild.GUILD_INFORDICTIONARY, D(0, Listed(10, "Bears", 350), 1, Listed(11, "Owls", 0)));
        Assert.Equal(new[] { 10, 11 }, GM.dic_GuildList.Keys);
        Assert.False(GM.IsPageClick);
        Assert.Equal("2", list.lab_PageNum.text);
        Assert.Contains("Owls", list.lab_Guilds[1].text);
        Assert.False(list.lab_Guilds[2].gameObject.activeSelf);
        World.Click(list.btn_Next);
        Fail(Lite.ErrorCode.NoExistGuild);
        Assert.Equal(1, list.PageNum);
        Assert.Equal(Loc("IsLasePage"), World.Tips().Last());
        Assert.Equal(new[] { 10, 11 }, GM.dic_GuildList.Keys);
    }

    // F6: leaving over the server clears the guild, closes the screens and tells the guild chat.
    [Fact]
    public void ExitGuildClearsTheGuildClosesTheScreensAndTellsTheChat()
    {
        using GameServerStandIn server = World.Online(Rule(GuildEventEnum.ExitGuild));
        FillGuild();
        World.Open<GuildMemberListFrame>(ID_FRAME.ID_GUILD_MEMBER_LIST_FRAME);
        GM.ExitGuild();
        Sent(server, GuildEventEnum.ExitGuild);
        Assert.EndsWith("Hero has left the guild.", (string)Sent(server, GuildEventEnum.GuildChat).Get(Guild.GUILD_MESSAGE));
        Assert.Null(GM.GuildInfo);
        Assert.Empty(GM.dic_GuildMemberList);
        Assert.Equal(-1, Hero.MyHero.RoleLoginData.guildID);
        Assert.Equal(string.Empty, Hero.MyHero.RoleLoginData.guildName);
        Assert.Empty(CommonUIManager.Instance.ShownFrames);
    }

    // F7: expel, promote, demote and transfer replies set duties, tip and redraw the members; the vice-chairman limit holds.
    [Fact]
    public void MemberRepliesSetDutiesAndKeepTheViceChairmanLimit()
    {
        Setup();
        GuildMemberListFrame frame = World.Open<GuildMemberListFrame>(ID_FRAME.ID_GUILD_MEMBER_LIST_FRAME);
        Assert.True(GM.IsPromotion());
        Reply(GuildEventEnum.Promotion, Basic.MEMBERID, 3L);
        Assert.Equal(1, GM.dic_GuildMemberList[3].m_duty);
        Assert.False(GM.IsPromotion());
        Reply(GuildEventEnum.Demotion, Basic.MEMBERID, 2L);
        Assert.Equal(0, GM.dic_GuildMemberList[2].m_duty);
        Assert.True(GM.IsPromotion());
        Reply(GuildEventEnum.KickOut, Basic.MEMBERID, 4L);
        Assert.False(GM.dic_GuildMemberList.ContainsKey(4));
        Reply(GuildEventEnum.MakeOver, Basic.MEMBERID, 3L, Basic.ROLE_NAME, "Bob", Basic.NEWROLEID, 5L);
        Assert.Equal(2, GM.dic_GuildMemberList[3].m_duty);
        Assert.Equal(0, GM.dic_GuildMemberList[1].m_duty);
        Assert.Equal("Bob", GM.GuildInfo.m_guildChairman);
        Assert.Equal(new[] { "Member promoted.", Loc("DemotionSucceed"), "Member expelled.", Loc("TransferSucceed") }, World.Tips());
        Assert.True(frame.lab_Members[2].gameObject.activeSelf);
        Assert.False(frame.lab_Members[3].gameObject.activeSelf);
    }

    // F8: purpose and join-power replies update the guild and the member frame.
    [Fact]
    public void PurposeAndJoinPowerRepliesUpdateTheGuild()
    {
        Setup();
        GuildMemberListFrame frame = World.Open<GuildMemberListFrame>(ID_FRAME.ID_GUILD_MEMBER_LIST_FRAME);
        Reply(GuildEventEnum.ModifyGuildAnnouncement, Guild.GUILD_ANNOUNCEMENT, "Hold the gate");
        Reply(GuildEventEnum.ModifyAutoJoinGuild, Guild.AUTO_JOIN, 3000);
        Assert.Equal("Hold the gate", GM.GuildInfo.m_announcement);
        Assert.Equal("Hold the gate", frame.lab_Purpose.text);
        Assert.Equal(3000, GM.GuildInfo.m_autoJoinCombat);
        Assert.Equal(Loc("ModilyPowerSucceed"), World.Tips().Single());
    }

    // F9: a blessing marks the member; the blessing info opens its frame; collecting adds the contribution.
    [Fact]
    public void BlessingRepliesMarkTheMemberOpenTheFrameAndAddContribution()
    {
        Setup();
        GuildMemberListFrame members = World.Open<GuildMemberListFrame>(ID_FRAME.ID_GUILD_MEMBER_LIST_FRAME);
        Reply(GuildEventEnum.UseZhuFu, Guild.BLESSING_ID, 6L);
        Assert.Equal("Ann", GM.BlessingName);
        Assert.True(GM.IsBlessingGetPoint);
        Assert.True(GM.dic_GuildMemberList[2].m_IsZhuFu);
        Reply(GuildEventEnum.GetZhuFuInfo, Guild.ZHUFU_CISHU, 2, Guild.ZHUFU_ENLIGHTENMENT, 30);
        GetGuildBlessingFrame blessing = World.Frame<GetGuildBlessingFrame>(ID_FRAME.ID_GET_GUILD_BLESSING_FRAME);
        Assert.True(blessing.bActive);
        Assert.Equal("2", blessing.lab_BlessingTime.text);
        Assert.Equal("30", blessing.lab_Contribution.text);
        Reply(GuildEventEnum.GetZhuFuContribution, Guild.ZHUFU_ENLIGHTENMENT, 0, Guild.CONTRIBUTION, 30);
        Assert.Equal(70, GM.dic_GuildMemberList[1].m_contribution);
        Assert.Equal(0, GM.ContributionValue);
        Assert.False(blessing.bActive);
        Assert.True(members.bActive);
        Assert.Equal("70", members.lab_MyContribution.text);
        Assert.Equal("Contribution +30", World.Tips().Last());
    }

    // F10: a chat line goes to the guild chat, a boss notice to a dialog and the marquee, a record is appended.
    [Fact]
    public void ChatRepliesAddLinesNoticesAndRecords()
    {
        Setup();
        GM.diclist = null;
        GlobalTools.Instance.chatRecordList.Clear();
        string marquee = null;
        GlobalTools.MarqueeDelegate onMarquee = (type, i, text, delay) => marquee = text;
        GlobalTools.Instance.OnMaquee += onMarquee;
        Reply(GuildEventEnum.GuildChat, Guild.GUILD_MESSAGE, "#2<1, >Ann#Hello");
        GlobalTools.chatInfor line = GlobalTools.Instance.chatRecordList.Single();
        Assert.Equal("Hello", line.content);
        Assert.Equal("#2<1, >Ann#", line.exInfor);
        Assert.Equal(6, line.channel);
        Reply(GuildEventEnum.GuildChat, Guild.GUILD_MESSAGE, "The boss is up", Guild.MESSAGE_TYPE, (byte)1);
        Assert.Equal("openguildboss", Box().localize.Key);
        GlobalTools.Instance.OnMaquee -= onMarquee;
        Assert.Equal("The boss is up", marquee);
        Reply(GuildEventEnum.LoadGuildChatRecord, Guild.GUILD_CHATRECORD, D(0, "#2<1, >Bob#Earlier"));
        Assert.Equal(new object[] { "#2<1, >Ann#Hello", "#2<1, >Bob#Earlier" }, GM.diclist);
    }

    // F36, F35, F11: Donate over the server; the reply adds contribution, guild gold and the count, and the frame shows the next one.
    // The start's click is settled when it returns: the reply and the chat line that the server pushes after it are handled.
    [Fact]
    public void DonatingOverTheServerAddsContributionGoldAndTheCount()
    {
        string chat = Rule(GuildEventEnum.GuildChat, "\"53\":\"#2<1, >Ann#Thanks\"");
        string donation = Rule(GuildEventEnum.Donation, "\"57\":10,\"58\":100");
        using GameServerStandIn server = World.Online(donation.Substring(0, donation.Length - 1) + ",\"replies\":[" + chat + "]}");
        FillGuild();
        Hero.MyHero.RoleLoginData.viplevel = 0;
        Hero.MyHero.RoleLoginData.guildDonateTime = 0;
        GuildDonateFrame frame = World.Open<GuildDonateFrame>(ID_FRAME.ID_GUILD_DONATE_FRAME);
        Assert.Equal("Gold", frame.spr_Icon.spriteName);
        Assert.Equal(new[] { "10", "100", "10", "40" }, new[] { frame.lab_GemNum.text, frame.lab_GuildMoney.text, frame.lab_Contribution.text, frame.lab_MyContribution.text });
        Assert.Equal("Donations today: 0/3", frame.lab_TxtNum.text);
        Assert.Equal("ok", GameStart.Command("click " + GameStart.PathOf(frame.btn_Donate.transform)));
        Assert.Equal(1, Hero.MyHero.RoleLoginData.guildDonateTime);
        Assert.Equal("#2<1, >Ann#Thanks", GM.diclist.Last());
        Assert.Equal(0, Sent(server, GuildEventEnum.Donation).Get(Guild.DONATION_TYPE));
        Assert.Equal(50, GM.dic_GuildMemberList[1].m_contribution);
        Assert.Equal(1000, GM.GuildInfo.m_guildGold);
        Assert.Equal("Diamond", frame.spr_Icon.spriteName);
        Assert.Equal(new[] { "22", "110", "11", "50" }, new[] { frame.lab_GemNum.text, frame.lab_GuildMoney.text, frame.lab_Contribution.text, frame.lab_MyContribution.text });
        Assert.Equal(Loc("DonateSucceed"), World.Tips().Last());
    }

    // F35, F36: at the VIP limit the Donate button is dimmed and refuses; Escape closes the frame.
    [Fact]
    public void DonateFrameAtTheLimitDimsAndRefusesAndEscapeCloses()
    {
        Setup();
        Hero.MyHero.RoleLoginData.guildDonateTime = 3;
        GuildDonateFrame frame = World.Open<GuildDonateFrame>(ID_FRAME.ID_GUILD_DONATE_FRAME);
        Assert.Equal(38f / 255f, frame.spr_btn_BK.color.a, 3);
        Assert.Equal("26", frame.lab_GemNum.text);
        World.Click(frame.btn_Donate);
        Assert.Equal(new[] { "No donations left today." }, World.Tips());
        World.Key(KeyCode.Escape);
        Assert.False(frame.bActive);
    }

    // F12: gift, sign-in, activity, duty and gold replies set their values and the activity frame.
    [Fact]
    public void GiftSignActivityDutyAndGoldRepliesSetTheirValues()
    {
        Setup();
        GuildActivityFrame act = World.Open<GuildActivityFrame>(ID_FRAME.ID_GUILD_ACTIVITY_REAME);
        Reply(GuildEventEnum.SendGuildInfoMessage, Guild.GIFTTYPE, GuildAttributeInforEnum.Gold, Guild.GIFTNUM, 50);
        Reply(GuildEventEnum.SendGuildInfoMessage, Guild.GIFTTYPE, GuildAttributeInforEnum.Experience, Guild.GIFTNUM, 20);
        Reply(GuildEventEnum.SendGuildInfoMessage, Guild.GIFTTYPE, GuildAttributeInforEnum.Contribution, Guild.GIFTNUM, 5);
        Assert.Equal(950, GM.GuildInfo.m_guildGold);
        Assert.Equal(170, GM.GuildInfo.m_guildExp);
        Assert.Equal(45, GM.dic_GuildMemberList[1].m_contribution);
        Reply(GuildEventEnum.GetIsSign, Guild.GUILD_SIGN_STATE, 0);
        Assert.Equal(0, GM.IsSign);
        Assert.True(act.tabs[1].activeSelf);
        Reply(GuildEventEnum.Sign, Guild.GUILD_SIGN_COUNT, 6);
        Assert.Equal(1, GM.IsSign);
        Assert.Equal("6", act.lab_SignCount.text);
        Reply(GuildEventEnum.UpdateActivePoint, Guild.GUILD_ACTIVE_POINT, 5);
        Assert.Equal("5", act.lab_ActivePoint.text);
        Reply(GuildEventEnum.UpdateDuty, Guild.DUTY, 1);
        Assert.Equal(1, Hero.MyHero.RoleLoginData.guildDuty);
        Reply(GuildEventEnum.UpdateGuildGold, Guild.FUND, 1234);
        Assert.Equal("1234", act.lab_GuildGold.text);
        Assert.Equal(new[] { "Guild gold +50", "Guild experience +20", "Contribution +5", Loc("GuildSignSucceed") }, World.Tips());
    }

    // F15: the create costs, the guild level from its experience, the store level, contribution and posts.
    [Fact]
    public void QueriesReadTheTablesTheGuildAndTheMembers()
    {
        Setup();
        Assert.Equal(new[] { 15, 500, 100000 }, new[] { GM.GetCreateGuildLevel, GM.GetCreateGuildGem, GM.GetCreateGuildGold });
        GM.GuildInfo.m_guildExp = 250;
        Assert.Equal(2, GM.GetGuildLevel(77));
        GM.GuildInfo.m_guildExp = 5000;
        Assert.Equal(5, GM.GetGuildLevel(77));
        Assert.Equal(1, GM.GetGuildStoreLevel());
        Assert.Equal(40, GM.GetGuildContribution(5));
        Assert.Equal(1, GM.GetMemberPost(6));
        Assert.Equal(-1, GM.GetMemberPost(99));
        Assert.False(GM.IsExitGuild());
        GM.GuildInfo = null;
        GM.dic_GuildList.Clear();
        GM.dic_GuildList[9] = new Lite.Manager.GuildInfo { m_guildID = 9, m_guildExp = 99 };
        Assert.Equal(1, GM.GetGuildLevel(9));
        Assert.Equal(0, GM.GetGuildStoreLevel());
    }

    // F17, F20: the war-open reply over the server sets ranks and scores on the war tab and asks for the history and the day gift.
    [Fact]
    public void WarOpenOverTheServerShowsTheWarTabHistoryAndDayGift()
    {
        string fight = "{\"dict\":[[20,\"Lions\"],[12,\"Hero\"],[84,\"Wolves\"],[85,\"Rex\"],[86,1],[18,30],[88,1]]}";
        using GameServerStandIn server = World.Online(
            Rule(GuildEventEnum.GetGuildCombatOpenUI, "\"72\":3,\"18\":120,\"73\":9,\"74\":40,\"75\":2") + ","
            + Rule(GuildEventEnum.GetGuildCombatHistoryList, "\"89\":{\"dict\":[[0," + fight + "]]}") + ","
            + Rule(GuildEventEnum.GetGuildCombatDayGift, "\"90\":true,\"91\":7"));
        FillGuild();
        GuildActivityFrame act = World.Open<GuildActivityFrame>(ID_FRAME.ID_GUILD_ACTIVITY_REAME);
        GM.ApplyOpenGuildPKInfoFrame();
        Sent(server, GuildEventEnum.GetGuildCombatOpenUI);
        Sent(server, GuildEventEnum.GetGuildCombatHistoryList);
        Sent(server, GuildEventEnum.GetGuildCombatDayGift);
        Assert.True(Driver.TickUntil(() => GM.m_IsGetGuildPKDayReward && GM.m_GuildPKList.Count == 1, 500, 5));
        Assert.Equal(new[] { 3, 120, 9, 40, 2, 7 }, new[] { GM.m_nGuildPKRank, GM.m_nGuildPKScore, GM.m_nMyPKRank, GM.m_nMyPKScore, GM.m_GuildCombatTime, GM.m_GuildPKDayGiftID });
        Assert.True(act.tabs[3].activeSelf);
        Assert.False(act.tabs[0].activeSelf);
        Assert.Equal(new[] { "3", "120", "9", "40" }, new[] { act.lab_GuildRank.text, act.lab_GuildScore.text, act.lab_MyRank.text, act.lab_MyScore.text });
        Assert.Contains("Wolves", act.lab_History[0].text);
        Assert.False(act.lab_History[1].gameObject.activeSelf);
    }

    // F20: a new fight record keeps the last 20; the season gift reply opens its frame with the ranks.
    [Fact]
    public void FightRecordKeepsTheLastTwentyAndSeasonGiftOpensItsFrame()
    {
        Setup();
        GM.m_GuildPKList.Clear();
        for (int i = 0; i < 20; i++)
        {
            GM.m_GuildPKList.Add(Fight("Lions", "r" + i, "Wolves", "Rex", 0));
        }
        Reply(GuildEventEnum.SetGuildCombatHistory, Basic.GUILD_NAME, "Lions", Role.ROLE_NAME, "Hero", Guild.HitGuildName, "Wolves",
            Guild.HitRoleName, "Rex", Guild.HitIsWin, 1, ImpactProperty.Score, 30, Guild.IsCombat, 1);
        Assert.Equal(20, GM.m_GuildPKList.Count);
        Assert.Equal("r1", GM.m_GuildPKList[0].m_RoleName);
        Assert.Equal(30, GM.m_GuildPKList[19].m_GuildScore);
        Reply(GuildEventEnum.GetGuildCombatSeasonGift, Guild.GET_WARGIFT, true, Guild.Guild_Reward_ID, 2, Guild.PERSONAL_REWARD_ID, 5);
        GuildPKSeasonAwardsFrame season = World.Frame<GuildPKSeasonAwardsFrame>(ID_FRAME.ID_GUILDPK_SEASON_AWARD_FRAME);
        Assert.True(season.bActive);
        Assert.Equal(new[] { "2", "5", Loc("SeasonGiftTaken") }, new[] { season.lab_GuildRank.text, season.lab_MemberRank.text, season.lab_State.text });
    }

    // F18, G1, G2, F19: the combat list over the server opens the duel frame; its Refresh, Clear, Fight and close work.
    [Fact]
    public void CombatListOverTheServerOpensTheDuelFrameAndItsButtonsWork()
    {
        string rex = Opponent(12, "Wolves", 900, "Rex");
        using GameServerStandIn server = World.Online(
            Rule(GuildEventEnum.GetGuildCombatList, "\"76\":{\"dict\":[[0," + rex + "]]},\"77\":4,\"78\":1,\"79\":2") + ","
            + Rule(GuildEventEnum.RefreshGetGuildCombatList, "\"76\":{\"dict\":[[0," + rex + "],[1," + Opponent(13, "Bears", 901, "Max") + "]]},\"77\":3,\"78\":1,\"79\":2") + ","
            + Rule(GuildEventEnum.ClearLostCombatCount, "\"77\":0") + ","
            + Rule(GuildEventEnum.GuildCombatStart, "\"2\":{\"long\":900}"));
        FillGuild();
        ArenaManager.MyArenaManager.applying = false;
        GM.m_GuildCombatTime = 1;
        GM.m_GuildPKList.Clear();
        GM.m_GuildPKList.Add(Fight("Lions", "Hero", "Wolves", "Rex", 1));
        GM.m_GuildPKList.Add(Fight("Lions", "Hero", "Bears", "Max", 0));
        GM.ApplyOpenGuildPKListFrame();
        Sent(server, GuildEventEnum.GetGuildCombatList);
        Assert.True(Driver.TickUntil(() => GuildCombatFrame.my != null && GuildCombatFrame.my.bActive, 500, 5));
        World.Tick();
        GuildCombatFrame f = GuildCombatFrame.my;
        Assert.Equal(new[] { "4", "4", string.Format(Loc("WinsAward"), "50%") }, new[] { f.lb_Wins.text, f.lb_CombatTimes.text, f.lb_Reward.text });
        Assert.True(f.btn_Clear.gameObject.activeSelf);
        Assert.Equal("Rex", f.Slot[0].lb_RoleName.text);
        Assert.False(f.Slot[1].gameObject.activeSelf);
        UIGuildCombatInfo[] rows = f.GetComponentsInChildren<UIGuildCombatInfo>(true).Where(r => GM.m_GuildPKList.Contains(r.info)).ToArray();
        Assert.Equal(new[] { "Lions Hero", "Lions Hero" }, rows.Select(r => r.lb_Attacker.text));
        Assert.Equal(new[] { "Bears Max", "Wolves Rex" }, rows.Select(r => r.lb_Defender.text));

        World.Click(f.btn_Refresh);
        Sent(server, GuildEventEnum.RefreshGetGuildCombatList);
        Assert.True(Driver.TickUntil(() => f.Slot[1].gameObject.activeSelf, 500, 5));
        Assert.Equal("Max", f.Slot[1].lb_RoleName.text);

        World.Click(f.btn_Clear);
        Assert.Equal("ClearCombatLostRecord", Box().localize.Key);
        Assert.Equal("50", Box().localize.RepacleText[0]);
        World.Click(Box().btn_ok);
        Sent(server, GuildEventEnum.ClearLostCombatCount);
        Assert.True(Driver.TickUntil(() => GM.bIsVictoryBreak == 0, 500, 5));
        World.Tick();
        Assert.Equal(new[] { "0", "5" }, new[] { f.lb_Wins.text, f.lb_CombatTimes.text });
        Assert.False(f.btn_Clear.gameObject.activeSelf);

        World.Click(f.Slot[0].btn_Fight);
        Assert.Equal(900L, Sent(server, GuildEventEnum.GuildCombatStart).Get(Basic.ROLE_ID));
        Assert.True(ArenaManager.MyArenaManager.applying);
        Assert.Equal(12, GM.ToGuildID);
        Assert.Equal("Wolves", GM.ToGuildName);
        Assert.True(Driver.TickUntil(() => ArenaManager.MyArenaManager.m_PkType == PKType.PK_Guild, 500, 5));
        Assert.Equal(new[] { 900L }, ArenaManager.MyArenaManager.m_OppoIDs);

        Reply(GuildEventEnum.GetGuildCombatMemberList, Guild.GUILD_MEMBERLIST, D(0, D(Basic.ROLE_ID, 900L, Role.ROLE_NAME, "Rex", Role.ROLE_ONLINE, true,
            Guild.PERSONAL_SCORE, 60), 1, D(Basic.ROLE_ID, 5L, Role.ROLE_NAME, "Hero", Role.ROLE_ONLINE, false, Guild.PERSONAL_SCORE, 40)));
        Assert.Equal(new object[] { "Hero", 2, 40 }, new object[] { GM.m_GuildPKMemberInfo[1].m_RoleName, GM.m_GuildPKMemberInfo[1].m_RoleRank, GM.m_GuildPKMemberInfo[1].m_RoleScore });
        Assert.Equal(new[] { ID_FRAME.ID_GUILD_MEMBER_FRAME }, CommonUIManager.Instance.ShownFrames);
        CommonUIManager.Instance.HideTop();
        World.Click(f.btn_close);
        Assert.Empty(CommonUIManager.Instance.ShownFrames);
        ArenaManager.MyArenaManager.applying = false;
    }

    // F19: a fight settlement adds the score and the recover mark and reports a win or a loss.
    [Fact]
    public void FightSettlementAddsTheScoreAndReportsTheResult()
    {
        Setup();
        GM.m_nMyPKScore = 40;
        GM.m_GuildCombatTime = 2;
        var results = new List<PkResult>();
        ArenaManager.MyArenaManager.onEndBattle = r => results.Add(r);
        Reply(GuildEventEnum.GuildCombatSettlement, ImpactProperty.Score, 30, Guild.BattleResult, 1, Guild.RecoverMark, 5);
        Reply(GuildEventEnum.GuildCombatSettlement, ImpactProperty.Score, 0, Guild.BattleResult, 0, Guild.RecoverMark, 0);
        ArenaManager.MyArenaManager.onEndBattle = null;
        Assert.Equal(new[] { PkResult.Result_Win, PkResult.Result_Lost }, results);
        Assert.Equal(75, GM.m_nMyPKScore);
        Assert.Equal(4, GM.m_GuildCombatTime);
    }

    // F21: ranking replies fill ListManager's page and type, or tip "NoListPlayer" when there is none.
    [Fact]
    public void RankingRepliesFillTheListPagesOrTipNoEntries()
    {
        Setup();
        ListManager lm = ListManager.MyListManager;
        lm.m_GuildInfo.Clear();
        lm.m_RoleRankInfo.Clear();
        lm.m_ListType = ListType.List_None;
        lm.m_ListNextType = ListType.List_Guild;
        int updates = 0;
        lm.onUpdateGuild = () => updates++;
        lm.onUpdateGuildMember = () => updates += 10;
        Reply(GuildEventEnum.GetGuildRanking, Guild.COMPARE_ID, 2, Guild.GUILD_INFORDICTIONARY, D(0, Listed(9, "Wolves", 50)));
        Assert.Equal("Wolves", lm.m_GuildInfo.Single().m_guildName);
        Assert.Equal(2, lm.m_ListPage);
        Assert.Equal(ListType.List_Guild, lm.m_ListType);
        lm.m_ListNextType = ListType.List_GuildCombat;
        Reply(GuildEventEnum.GetRoleCombatRankList, Guild.ROLE_COMBAT_RANK, D(), Guild.COMPARE_ID, 0);
        Assert.Equal(new[] { Loc("NoListPlayer") }, World.Tips());
        Assert.Equal(ListType.List_Guild, lm.m_ListType);
        Reply(GuildEventEnum.GetRoleCombatRankList, Guild.COMPARE_ID, 1,
            Guild.ROLE_COMBAT_RANK, D(0, D(Basic.GUILD_NAME, "Lions", ImpactProperty.RoleRank, 1, Basic.NAME, "Hero", ImpactProperty.Score, 75)));
        Assert.Equal("Hero", lm.m_RoleRankInfo.Single().roleName);
        Assert.Equal(1, lm.m_ListPage);
        Assert.Equal(ListType.List_GuildCombat, lm.m_ListType);
        Assert.Equal(11, updates);
        lm.onUpdateGuild = null;
        lm.onUpdateGuildMember = null;
    }

    static Hashtable Defender(long id, string name, int power)
    {
        return H((byte)0, id, (byte)1, 1, (byte)2, name, (byte)3, 30, (byte)4, 1, (byte)5, 0, (byte)6, power);
    }

    // F22, G3: castle replies fill GuildPKManager and the war tab: castle rows with owner or none, a picked castle, defenders strongest first.
    [Fact]
    public void CastleRepliesFillTheCastlesTheirRowsAndTheDefenders()
    {
        Setup();
        GuildPKManager pk = GuildPKManager.MyManager;
        pk.CastleID = -1;
        GuildActivityFrame act = World.Open<GuildActivityFrame>(ID_FRAME.ID_GUILD_ACTIVITY_REAME);
        Reply(GuildEventEnum.GetGuildCastleList, GuildCastle.Castle_HashTable, (byte)1, GuildCastle.Castel_Caopture, true, Guild.GUILD_MEMBERLIST,
            H(0, H((byte)0, 2, (byte)1, -1, (byte)2, ""), 1, H((byte)0, 1, (byte)1, 12, (byte)2, "Wolves")));
        Assert.Equal(new[] { 1, 2 }, pk.m_Castles.Keys);
        Assert.Equal((byte)1, pk.giftstatus);
        Assert.True(act.tabs[3].activeSelf);
        Reply(GuildEventEnum.IsOpenGuildCastle, GuildCastle.Castel_Caopture, true, Guild.MISSIONREWARDFLAG, 2);
        Assert.Equal(2, pk.CastleStatus);
        Assert.Equal(new[] { "Wolves", Loc("NoOwnerCastle") }, new[] { act.castleItems[0].lb_guildname.text, act.castleItems[1].lb_guildname.text });
        Assert.False(act.castleItems[2].gameObject.activeSelf);
        GuildCastle picked = null;
        act.castleItems[0].OnResetGuildWarFrameBottom = c => picked = c;
        World.Click(act.castleItems[0].btn);
        Assert.Equal(1, pk.CastleID);
        Assert.Same(pk.m_Castles[1], picked);

        Reply(GuildEventEnum.GetFangshouRoleList, Guild.GUILD_MEMBERLIST, H(0, Defender(31, "Ann", 900), 1, Defender(32, "Bob", 1200)), GuildCastle.Castel_Caopture, false);
        Assert.Equal(new[] { "Bob", "Ann" }, pk.m_GuardianInfo.Select(p => p.m_PlayerName));
        Assert.Equal("Bob 1200\nAnn 900", act.lab_Defenders.text);
        Assert.False(pk.ReachWarTime);
        int defenders = 0, opponents = 0;
        pk.DefenderStateChangedHandler = () => defenders++;
        pk.OnFightOpponentHandler = () => opponents++;
        Reply(GuildEventEnum.SetFangshouRole, Guild.GUILD_SIGN_STATE, true);
        Reply(GuildEventEnum.IsOpenGuildCastle, GuildCastle.Castel_Caopture, true, Guild.MISSIONREWARDFLAG, 3);
        Assert.Equal(new[] { 1, 1 }, new[] { defenders, opponents });
        act.go_WarGift.SetActive(true);
        Reply(GuildEventEnum.GetGuildCastleGift, Guild.GUILD_SIGN_STATE, true);
        Assert.False(act.go_WarGift.activeSelf);
        pk.DefenderStateChangedHandler = null;
        pk.OnFightOpponentHandler = null;
    }

    // G4, F16: a boss loot row rolls once over the server, then shows the scores; its icon shows the loot once the boss is beaten.
    [Fact]
    public void BossLootRowRollsOnceShowsScoresAndItsLoot()
    {
        using GameServerStandIn server = World.Online();
        GuildBossItem item = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/GuildBossItem"))).GetComponent<GuildBossItem>();
        item.m_Index = 3;
        item.m_GuildBossGift = new GuildBossGift { m_GiftID = 201 };
        World.Tick();
        Assert.Equal(string.Format(Loc("HighestScore"), "--"), item.lb_Socre.text);
        World.Click(item.btn_Lottery);
        Assert.Equal((byte)3, Sent(server, GuildEventEnum.GuildBossRandGet).Get(Guild.ROLL_INDEX));
        GM.ApplyOpenGuildHuntingGround();
        Sent(server, GuildEventEnum.GuildHuntingOpenUI);
        item.m_GuildBossGift.m_MyPoint = 57;
        item.m_GuildBossGift.m_HighestPoint = 88;
        item.m_GuildBossGift.m_PlayerName = "Ann";
        item.RefreshItem();
        Assert.False(item.btn_Lottery.gameObject.activeSelf);
        Assert.Equal(new[] { string.Format(Loc("MyScore"), "57"), "Ann", string.Format(Loc("HighestScore"), "88") },
            new[] { item.lb_MySocre.text, item.lb_playerName.text, item.lb_Socre.text });
        GM.m_Self_CallRoll = -1;
        World.Click(item.Icon);
        Assert.Equal(new[] { Loc("NotKillGuildBoss") }, World.Tips());
        GM.m_Self_CallRoll = 0;
        World.Click(item.Icon);
        BagContentFrame bag = World.Frame<BagContentFrame>(ID_FRAME.ID_BAG_CONTENT_FRAME);
        Assert.True(bag.bActive);
        Assert.Equal(new[] { 1001, 1002 }, bag.slots.Take(2).Select(s => s.contentItem.baseItem.uid));
        GM.m_Self_CallRoll = -1;
    }

    // G5: the hunting ranking shows five rows a page, pages with Previous/Next, highlights the clicked row only (mended fault); Escape closes.
    [Fact]
    public void HuntingRankingPagesHighlightsTheClickedRowAndCloses()
    {
        Setup();
        GM.m_GuildMonsterMemberInfo.Clear();
        for (int i = 0; i < 7; i++)
        {
            GM.m_GuildMonsterMemberInfo.Add(i, new GuildMonsterMemberInfo { m_RoleRank = i + 1, m_RoleName = "m" + i, m_Damage = 100 * i });
        }
        GuildMonsterRankFrame f = World.Open<GuildMonsterRankFrame>(ID_FRAME.ID_GUILD_MONSTER_RANK_FRAME);
        Assert.Equal("1/2", f.lb_PageNum.text);
        Assert.Equal("m4", f.m_UIGuildMonsterInfoItem[4].lb_RoleName.text);
        World.Click(f.btn_Previous);
        World.Click(f.btn_Next);
        Assert.Equal("2/2", f.lb_PageNum.text);
        Assert.Equal(new[] { "m5", "600" }, new[] { f.m_UIGuildMonsterInfoItem[0].lb_RoleName.text, f.m_UIGuildMonsterInfoItem[1].lb_Damage.text });
        Assert.False(f.m_UIGuildMonsterInfoItem[2].gameObject.activeSelf);
        World.Click(f.btn_Next);
        Assert.Equal(new[] { Loc("IsFirstPage"), Loc("IsLasePage") }, World.Tips());
        World.Click(f.m_UIGuildMonsterInfoItem[1]);
        Assert.Equal(new[] { false, true }, f.m_UIGuildMonsterInfoItem.Take(2).Select(r => r.spr_Bk.gameObject.activeSelf));
        World.Key(KeyCode.Escape);
        Assert.False(f.bActive);
    }

    // G6, G7: the guilds to challenge a page at a time; the own guild is refused, another challenged; paging asks for its page (mended fault).
    [Fact]
    public void GuildsToChallengeRefuseTheOwnChallengeAnotherAndAskForPages()
    {
        using GameServerStandIn server = World.Online();
        FillGuild();
        ArenaManager.MyArenaManager.applying = false;
        GM.m_GuildPKInfo.Clear();
        GM.m_GuildPKInfo.Add(new Lite.Manager.GuildPKInfo { m_GuildID = 77, m_GuildName = "Lions", m_nGuildRank = 1, m_nGuildScore = 500 });
        GM.m_GuildPKInfo.Add(new Lite.Manager.GuildPKInfo { m_GuildID = 12, m_GuildName = "Wolves", m_nGuildRank = 2, m_nGuildScore = 300 });
        GM.m_TotalGuildPKInfoCount = 3;
        OtherGuildListFrame f = World.Open<OtherGuildListFrame>(ID_FRAME.ID_OTHER_GUILD_LIST_FRAME);
        f.RefreshItem(0);
        Assert.Equal("1/3", f.lb_PageNum.text);
        UIGuildInfoItem[] rows = f.m_UIGuildInfoItem;
        Assert.Equal(new[] { "Wolves", "2", "300" }, new[] { rows[1].lb_GuildName.text, rows[1].lb_Rank.text, rows[1].lb_Score.text });
        Assert.False(rows[2].gameObject.activeSelf);
        World.Click(rows[0]);
        Assert.Equal(new[] { Loc("NotCombatMyGuild") }, World.Tips());
        World.Click(rows[1]);
        Assert.Equal(new[] { false, true }, rows.Take(2).Select(r => r.spr_Bk.gameObject.activeSelf));
        Assert.Equal(12, GM.ToGuildID);
        Sent(server, GuildEventEnum.GuildCombatStart);
        World.Click(f.btn_Previous);
        Assert.Equal(Loc("IsFirstPage"), World.Tips().Last());
        World.Click(f.btn_Next);
        Assert.Equal(1, Sent(server, GuildEventEnum.GetGuildCombatList).Get(Guild.COMPARE_ID));
        World.Key(KeyCode.Escape);
        Assert.False(f.bActive);
        ArenaManager.MyArenaManager.applying = false;
    }

    // G8: the war help closes by its button and by Escape.
    [Fact]
    public void WarHelpClosesByItsButtonAndEscape()
    {
        Setup();
        GuildwarHlelpFrame help = World.Open<GuildwarHlelpFrame>(ID_FRAME.ID_GUILDWAR_HELP_FRAME);
        World.Click(help.btn_Close);
        Assert.False(help.bActive);
        World.Open<GuildwarHlelpFrame>(ID_FRAME.ID_GUILDWAR_HELP_FRAME);
        World.Key(KeyCode.Escape);
        Assert.False(help.bActive);
    }

    // F39: closing the blessing rules goes back to the blessing frame.
    [Fact]
    public void BlessingRulesReopenTheBlessingFrameOnClose()
    {
        Setup();
        GuildBlessingRuleFrame rules = World.Open<GuildBlessingRuleFrame>(ID_FRAME.ID_GUILD_BLESSING_RULE_FRAME);
        World.Key(KeyCode.Escape);
        Assert.False(rules.bActive);
        Assert.True(World.Frame<GetGuildBlessingFrame>(ID_FRAME.ID_GET_GUILD_BLESSING_FRAME).bActive);
    }

    // F23, F24, F25: the mission reply opens the activity frame; reward, state and final replies update the mission, badge and frame.
    [Fact]
    public void MissionRepliesOpenTheActivityFrameAndUpdateTheMission()
    {
        Setup();
        GuildActivityMamage.Instance.m_GuildActivityInfo = null;
        var badges = new List<bool>();
        GM.onRefreshGuildBtnSub = b => badges.Add(b);
        Reply(GuildEventEnum.GetGuildActiveInfo, Guild.GUILD_ACTIVEDICTIONARY, D(0, D(37, 5, 38, 2, 39, (byte)1, 40, (byte)3, 46, (byte)0, 56, (byte)0)));
        GuildActivityInfo info = GuildActivityMamage.Instance.m_GuildActivityInfo;
        Assert.Equal(new[] { 5, 2, 1, 3 }, new[] { info.m_MissionID, info.m_TargetState, info.m_RewardLevel, info.m_MissionStep });
        GuildActivityFrame act = World.Frame<GuildActivityFrame>(ID_FRAME.ID_GUILD_ACTIVITY_REAME);
        Assert.True(act.bActive);
        Assert.Equal("3/10", act.lab_MissionStep.text);
        Assert.False(act.btn_GetReward.gameObject.activeSelf);
        Reply(GuildEventEnum.UpMissionReward, Guild.PRO1_ID, 6, Guild.PRO1_GET, 2);
        Assert.Equal(new[] { 6, 2 }, new[] { info.m_MissionID, info.m_RewardLevel });
        Reply(GuildEventEnum.UpdateMissionState, Guild.MISSION_ID, 1, Guild.PRO1_ID, 7, Guild.TOATAL_VALUE, 4, Guild.PRO1_GET, 1, Guild.PRO2_GET, 9,
            Guild.MISSION_FATIGUE, 0, Guild.MISSIONREWARDFLAG, (byte)1);
        Assert.Equal(new[] { 7, 4, 1, 9, 0, 1 }, new[] { info.m_MissionID, info.m_MissionStep, info.m_RewardLevel, info.m_TargetState, info.m_IsGetAllReward, info.m_MissionWardStatus });
        Assert.Equal("4/10", act.lab_MissionStep.text);
        Assert.True(act.btn_GetReward.gameObject.activeSelf);
        Reply(GuildEventEnum.UpdateMissionState, Guild.MISSION_ID, 2, Guild.TOATAL_VALUE, 10, Guild.MISSION_FATIGUE, 1, Guild.MISSIONREWARDFLAG, (byte)0);
        Assert.Equal(new[] { 0, 10, 1 }, new[] { info.m_MissionID, info.m_MissionStep, info.m_IsGetAllReward });
        Reply(GuildEventEnum.GetMissionFinalReward, Guild.MISSION_FATIGUE, 0);
        Assert.Equal(new[] { 255, 0 }, new[] { info.m_MissionStep, info.m_IsGetAllReward });
        Assert.False(act.btn_GetReward.gameObject.activeSelf);
        Assert.Equal(new[] { false, true, true, false }, badges);
        GM.onRefreshGuildBtnSub = null;
        Assert.Equal(new[] { "icon1001", "ItemDesc1001", "" }, new[] { GuildActivityMamage.Instance.GetGuildTaskGiftIcon(1001),
            GuildActivityMamage.Instance.GetGuildTaskGiftDesc(1001), GuildActivityMamage.Instance.GetGuildTaskGiftIcon(1) });
    }

    // F27, F30, F34: the store list over the server opens the store with level, balances, page dots, six slots and bought marks; the countdown runs and asks again at 0.
    [Fact]
    public void StoreListOverTheServerOpensTheStoreAndItsCountdownAsksAgain()
    {
        using GameServerStandIn server = World.Online(Rule(GuildEventEnum.GetGuildShopItem,
            "\"65\":{\"intdict\":[[1006,0],[1001,1],[1002,0],[1003,0],[1004,0],[1005,0],[1007,0]]},\"66\":3725,\"67\":3"));
        FillGuild();
        Hero.MyHero.Gem = 12345678;
        Hero.MyHero.Gold = 500;
        GuildStoreFrame f = StoreFrame();
        GuildStoreManage.Instance.GetGuildStoreList();
        Sent(server, GuildEventEnum.GetGuildShopItem);
        Assert.True(Driver.TickUntil(() => f.bActive, 500, 5));
        World.Tick();
        Assert.Equal(new[] { "1", "12345K", "500", "40" }, new[] { f.lab_GuildStoreLevel.text, f.lab_Gem.text, f.lab_Gold.text, f.lab_Cont.text });
        Transform dots = f.pointTemplate.transform.parent;
        Assert.NotNull(dots.Find("1"));
        Assert.Null(dots.Find("2"));
        Assert.True(f.slots[5].gameObject.activeSelf);
        Assert.False(f.slots[6].gameObject.activeSelf);
        Assert.Equal(new[] { 1006, 1001 }, f.slots.Take(2).Select(x => x.m_GuildShowItem.baseItem.uid));
        Assert.Equal(new[] { false, true, false }, f.slots.Take(3).Select(x => x.go_Bought.activeSelf));
        Assert.Equal("GuildStoreNextRefreshTime", f.lab_Countdown.Key);
        Assert.StartsWith("01:02:0", f.lab_Countdown.RepacleText[0]);
        World.Click("GuildStoreFrame/btn_NextPage");
        Assert.Equal(1007, f.slots[0].m_GuildShowItem.baseItem.uid);
        Assert.False(f.slots[1].gameObject.activeSelf);
        World.Click("GuildStoreFrame/btn_LastPage");
        Assert.Equal(1006, f.slots[0].m_GuildShowItem.baseItem.uid);
        GuildStoreManage.Instance.RefrehsHour = 0;
        World.Tick(110);
        Assert.Equal(2, Count(server, GuildEventEnum.GetGuildShopItem));
    }

    // F33, F32, F28: Upgrade needs an officer and a guild above the store, then confirms; Refresh confirms its cost or offers gems; the replies redraw the store.
    [Fact]
    public void StoreUpgradeAndRefreshConfirmSendAndRedrawTheStore()
    {
        using GameServerStandIn server = World.Online(
            Rule(GuildEventEnum.GetGuildShopItem, "\"65\":{\"intdict\":[[1006,0],[1001,0]]},\"66\":3725,\"67\":3") + ","
            + Rule(GuildEventEnum.UpLevelGuildShop, "\"31\":2,\"58\":500") + ","
            + Rule(GuildEventEnum.GetGuildShopRefresh, "\"65\":{\"intdict\":[[1007,0]]},\"67\":4,\"58\":450"));
        FillGuild();
        GuildStoreFrame f = StoreFrame();
        GuildStoreManage.Instance.GetGuildStoreList();
        Assert.True(Driver.TickUntil(() => f.bActive, 500, 5));
        World.Tick();
        GM.dic_GuildMemberList[1].m_duty = 0;
        World.Click(f.btn_StoreUpgrade);
        GM.dic_GuildMemberList[1].m_duty = 2;
        GM.GuildInfo.m_shopLevel = 2;
        World.Click(f.btn_StoreUpgrade);
        Assert.Equal(new[] { Loc("NotEnoughAuthority"), Loc("NotEnoughGuildLevel") }, World.Tips());
        GM.GuildInfo.m_shopLevel = 1;
        World.Click(f.btn_StoreUpgrade);
        Assert.Equal("ShopUpgradeTip", Box().localize.Key);
        Assert.Equal(new[] { "2000", "1", "6", "2", "8" }, Box().localize.RepacleText);
        World.Click(Box().btn_ok);
        Sent(server, GuildEventEnum.UpLevelGuildShop);
        Assert.True(Driver.TickUntil(() => f.lab_GuildStoreLevel.text == "2", 500, 5));
        Assert.Equal(500, GM.GuildInfo.m_guildGold);

        Hero.MyHero.Gem = 16;
        World.Click(f.btn_RefreshGuildStore);
        Assert.Equal(new[] { "RefreshGuildStoreItemTip", "16" }, new[] { Box().localize.Key, Box().localize.RepacleText[0] });
        World.Click(Box().btn_ok);
        Assert.Equal("GemLack", Box().localize.Key);
        World.Click(Box().btn_cancel);
        Hero.MyHero.Gem = 100;
        World.Click(f.btn_RefreshGuildStore);
        World.Click(Box().btn_ok);
        Sent(server, GuildEventEnum.GetGuildShopRefresh);
        Assert.True(Driver.TickUntil(() => GuildStoreManage.Instance.RefreshCount == 4, 500, 5));
        World.Tick();
        Assert.Equal(450, GM.GuildInfo.m_guildGold);
        Assert.Equal(1007, f.slots[0].m_GuildShowItem.baseItem.uid);
        Assert.False(f.slots[1].gameObject.activeSelf);
        World.Click(f.btn_Donate);
        Assert.True(World.Frame<GuildDonateFrame>(ID_FRAME.ID_GUILD_DONATE_FRAME).bActive);
    }

    // F26, F29: the catalogue holds the guild rows; pages of six stop at the last (mended fault); a purchase checks the balance of the row it buys (mended fault).
    [Fact]
    public void StoreCataloguePagesStopAtTheLastAndBuyingChecksTheRowItBuys()
    {
        Setup();
        NpcStore.dic[90] = new NpcStore { id = 90, ItemId = 1008, CostType = 1, CostNum = new[] { 100 }, StoreType = 9 };
        NpcStore.dic[91] = new NpcStore { id = 91, ItemId = 1008, CostType = 1, CostNum = new[] { 900 }, StoreType = 9 };
        GuildStoreManage store = GuildStoreManage.Instance;
        store.Init();
        Assert.All(store.m_AllItems.Values, r => Assert.Equal(9, r.StoreType));
        Assert.Contains(6, store.m_AllItems.Keys);
        GuildStoreFrame f = StoreFrame();
        var items = new Dictionary<int, int> { { 1006, 0 }, { 1001, 0 }, { 1002, 0 }, { 1003, 0 }, { 1004, 0 }, { 1005, 0 }, { 1008, 0 } };
        Reply(GuildEventEnum.GetGuildShopItem, Guild.GUILD_SHOP_DIC, items, Guild.GUILD_SHOP_REFRESH, 60, Guild.ITEM_COUNT, 0);
        Assert.Equal(2, store.m_nPageNum);
        store.NextPage();
        store.NextPage();
        Assert.Equal(1, store.nItemPage);
        Assert.Equal(1008, store.m_CurrentPageItems.Single().baseItem.uid);

        Hero.MyHero.Gold = 500;
        store.BuyItem(1008);
        Assert.Equal(90, BuyItemFrame.BuyItemID);
        Assert.Equal(1008, store.BuyGuildStoreItemID);
        Assert.True(World.Frame<BuyItemFrame>(ID_FRAME.ID_BUY_ITEM_FRAME).bActive);
        Hero.MyHero.Gold = 50;
        store.BuyItem(1008);
        Assert.Equal("GoldLack", Box().localize.Key);
        World.Click(Box().btn_cancel);
        store.BuyItem(1006);
        Assert.Equal("ContributionLackTip", Box().localize.Key);
        World.Click(Box().btn_SingleOk);
        Assert.True(World.Frame<GuildDonateFrame>(ID_FRAME.ID_GUILD_DONATE_FRAME).bActive);

        CommonUIManager.Instance.ShowUI(ID_FRAME.ID_GUILD_STORE_FRAME);
        World.Tick();
        GM.dic_GuildMemberList[1].m_contribution = 500;
        Reply(GuildEventEnum.BuyShop, Guild.CONTRIBUTION, 300, Guild.BUYITEM_COUNT, 1006);
        Assert.Equal(1, store.itemisbuy[1006]);
        Assert.Equal(200, GM.dic_GuildMemberList[1].m_contribution);
        Assert.Equal("200", f.lab_Cont.text);
        Assert.True(f.slots[0].go_Bought.activeSelf);
        Assert.Equal(-1, store.BuyGuildStoreItemID);
    }

    // F31: a slot click shows the item's tooltip; Preview dresses the dummy with a piece, a whole set or a wing (mended faults).
    [Fact]
    public void StoreSlotShowsItsTooltipAndPreviewDressesTheDummy()
    {
        Setup();
        GuildStoreFrame f = StoreFrame();
        var items = new Dictionary<int, int> { { 1003, 0 }, { 1002, 0 }, { 9101, 0 }, { 370100, 0 } };
        Reply(GuildEventEnum.GetGuildShopItem, Guild.GUILD_SHOP_DIC, items, Guild.GUILD_SHOP_REFRESH, 60, Guild.ITEM_COUNT, 0);
        World.Click(f.slots[0]);
        Assert.True(f.tooltip.gameObject.activeSelf);
        Assert.Same(f.slots[0].m_GuildShowItem, f.tooltip.item);
        Assert.False(f.btn_Preview.gameObject.activeSelf);
        World.Click(f.slots[1]);
        Assert.True(f.btn_Preview.gameObject.activeSelf);
        World.Click(f.btn_Preview);
        Assert.True(f.dumyPreview.gameObject.activeSelf);
        Assert.Equal(201, f.dumyPreview.DressingModels[(int)EquipPart.Head]);
        World.Click(f.slots[2]);
        Assert.Equal(new[] { 901, 902 }, new[] { f.dumyPreview.DressingModels[(int)EquipPart.Head], f.dumyPreview.DressingModels[(int)EquipPart.Body] });
        Assert.Equal(1.3f, f.dumyPreview.mDummyPosition.transform.localScale.x, 3);
        World.Click(f.slots[3]);
        Assert.Equal(new[] { 3701, 0 }, new[] { f.dumyPreview.WingID, f.dumyPreview.PetID });
        Assert.Empty(Driver.Exceptions);
    }

    // F37, F38: the skill frame shows a skill's costs; Study and Learn confirm and check the balance (the last level costs too: mended fault), then send; the reply raises the level.
    [Fact]
    public void SkillFrameChecksTheBalanceSendsAndTheReplyRaisesTheLevel()
    {
        using GameServerStandIn server = World.Online(Rule(GuildEventEnum.UpLevelSkill, "\"100\":1,\"101\":{\"byte\":1},\"102\":5"));
        FillGuild();
        GuildSkillManager skills = GuildSkillManager.MyGuildSkillManager;
        RoleDataRaw role = Hero.MyHero.myRoleData;
        role.m_GuildTrainning.Clear();
        role.m_GuildTrainning[1] = GuildPersonalSkill.dic[1].Copy();
        role.m_GuildTrainning[2] = GuildPersonalSkill.dic[2].Copy();
        role.m_GuildOpenSkill.Clear();
        role.m_GuildOpenSkill[3] = GuildPersonalSkill.dic[3].Copy();
        skills.SkillType = GuildSkillType.oneSkill;
        GuildSkillFrame f = World.Frame<GuildSkillFrame>(ID_FRAME.ID_GUILD_SKILL_FRAME);
        World.Open<GuildSkillFrame>(ID_FRAME.ID_GUILD_SKILL_FRAME);
        Assert.Equal(2, f.contentpanel.Childs.Count(c => c.activeSelf));
        Assert.Equal(new[] { Loc("GuildSkillOpenTip"), Loc("Study"), "100" }, new[] { f.lb_currentskill.text, f.lb_studyorlearn.text, f.lb_currentcost.text });
        World.Click(f.btn_studyorlearn);
        Assert.Equal("IsOpenGuildSkill", Box().localize.Key);
        World.Click(Box().btn_ok);
        GuildPersonalSkill first = role.m_GuildTrainning[1];
        first.m_bOpened = true;
        first.Level = 4;
        f.Initialize();
        Assert.Equal(new[] { Loc("Learning"), "350" }, new[] { f.lb_studyorlearn.text, f.lb_currentcost.text });
        World.Click(f.btn_studyorlearn);
        Assert.Equal("IsLearnGuildSkill", Box().localize.Key);
        World.Click(Box().btn_ok);
        Assert.Equal(new[] { Loc("NotEnoughGuildContribution"), Loc("NotEnoughGuildContribution") }, World.Tips());
        Assert.Equal(0, Count(server, GuildEventEnum.UpLevelSkill) + Count(server, GuildEventEnum.OpenSkill));

        GM.dic_GuildMemberList[1].m_contribution = 400;
        World.Click(f.btn_studyorlearn);
        World.Click(Box().btn_ok);
        ReceivedRequest up = Sent(server, GuildEventEnum.UpLevelSkill);
        Assert.Equal(new object[] { 1, (byte)1 }, new[] { up.Get(GuildSkill.GUILD_SKILL_ID), up.Get(GuildSkill.GUILD_SKILL_TYPE) });
        Assert.True(Driver.TickUntil(() => first.Level == 5, 500, 5));
        World.Tick();
        Assert.False(f.btn_studyorlearn.gameObject.activeSelf);

        skills.SkillType = GuildSkillType.allSkill;
        GM.GuildInfo.m_guildChairman = "Ann";
        f.Initialize();
        World.Click(f.btn_studyorlearn);
        Assert.Equal(Loc("NoOperateRight"), World.Tips().Last());
        skills.SkillType = GuildSkillType.oneSkill;
    }
}
