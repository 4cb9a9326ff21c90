// Areas F and G: the guild and the guild war, through GuildManager's requests and replies and the guild screens.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using GameServer;
using Lite.Guild;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the guild and guild-war client end to end and checks the requests, the manager state and
/// the screens. Online tests start World.Online with JSON reply rules for operation 30, built by
/// Rule, Match, Dict and the *Json helpers, then click UI paths through GameStart commands and wait
/// on Sent for the requests the server received. Offline tests call Setup and push replies straight
/// into NetLogic through Reply and Fail. Every test shares the singletons GuildManager.Instance,
/// Hero.MyHero and the other managers, so each one assigns the fields it reads, and detaches any
/// callbacks it attached once it is done with them.
/// </summary>
public class GuildTests
{
    /// <summary>
    /// Every call returns the same singleton, so values left by an earlier test stay in place until
    /// a test or Setup overwrites them.
    /// </summary>
    static GuildManager GM { get { return GuildManager.Instance; } }

    /// <summary>
    /// A success reply: code 0 with the event type at key 1, built and delivered by Answer.
    /// </summary>
    static void Reply(GuildEventEnum type, params object[] kv)
    {
        Answer(0, (byte)type, kv);
    }

    /// <summary>
    /// A failure reply: only the error code is set, and no type is added at key 1, so the handler
    /// sees a bare error with whatever key/value pairs follow.
    /// </summary>
    static void Fail(byte code, params object[] kv)
    {
        Answer(code, null, kv);
    }

    /// <summary>
    /// Builds the parameter dictionary, feeds it to NetLogic as a GUILD operation response, then
    /// advances the world two ticks so the handler's effects are in place before the caller
    /// asserts.
    /// </summary>
    static void Answer(byte code, byte? type, object[] kv)
    {
        // World.D pairs the arguments as key, value, key, value, as the calls here show
        // (Basic.GUILD_ID, id, ...).
        Dictionary<byte, object> p = World.D(kv);
        // Key 0 is written after the pairs, so a pair with key 0 would be overwritten by the code.
        p[0] = code;
        // A null type (from Fail) leaves key 1 out entirely rather than writing a zero.
        if (type != null)
        {
            p[1] = type.Value;
        }
        // The response goes through the same entry point as network traffic, so the offline tests
        // exercise the real dispatch on NetOpCode.GUILD.
        NetLogic.Instance.OnOperationResponse(new OperationResponse { OperationCode = NetOpCode.GUILD, Parameters = p });
        World.Tick(2);
    }

    /// <summary>A reply rule of the server stand-in for one guild operation, pushing these rules' replies after it.</summary>
    static string Rule(GuildEventEnum type, string parameters = "", params string[] pushes)
    {
        // The value matched at key 1 is the event type written as a typed byte. For example,
        // Rule(GuildEventEnum.ExitGuild) yields a rule matching {"byte":T} at key 1 that answers
        // code 0 and type T with no other values, T being the enum's integer value.
        return Match(1, "{\"byte\":" + (int)type + "}", type, parameters, pushes);
    }

    /// <summary>A reply rule for the guild requests that carry this value (typed JSON) at this key.</summary>
    static string Match(int key, string value, GuildEventEnum type, string parameters, params string[] pushes)
    {
        // The reply always carries code 0 at "0" and the same type at "1", whatever key and value
        // the rule matches on.
        int t = (int)type;
        // The parameters text must already be JSON members without braces, since it is spliced in
        // after a comma; the "replies" array appears only when pushes are given. Example:
        // Match(44, "1", SeachGuildList, "\"43\":X") gives
        // {"op":30,"match":{"key":44,"value":1},"params":{"0":{"byte":0},"1":{"byte":T},"43":X}}.
        return "{\"op\":30,\"match\":{\"key\":" + key + ",\"value\":" + value + "},\"params\":{\"0\":{\"byte\":0},\"1\":{\"byte\":" + t + "}"
            + (parameters.Length > 0 ? "," + parameters : "") + "}" + (pushes.Length > 0 ? ",\"replies\":[" + string.Join(",", pushes) + "]" : "") + "}";
    }

    /// <summary>The guild chat lines that the client sends are taken without a reply of their own.</summary>
    const string ChatAck = "{\"op\":30,\"match\":{\"key\":1,\"value\":{\"byte\":16}},\"params\":{\"0\":{\"byte\":0},\"1\":{\"byte\":0}}}";

    /// <summary>The README's hero.</summary>
    const long HeroId = 4294967297;

    /// <summary>The values of a create, join or search-by-id reply.</summary>
    static string GuildJson(int id, string name)
    {
        // Returns bare JSON members for splicing as a Rule's parameters: only the id at "6" and
        // the name at "7" vary, and every guild built here shares the remaining fixed values.
        return "\"6\":" + id + ",\"7\":\"" + name + "\",\"21\":150,\"22\":900,\"23\":\"Hero\",\"24\":\"Be brave\",\"25\":1,\"26\":\"Hero\",\"27\":0,"
            + "\"28\":\"today\",\"29\":2,\"30\":30,\"31\":1,\"32\":0,\"33\":0,\"34\":0,\"35\":0,\"36\":0,\"42\":3";
    }

    /// <summary>
    /// One member as a typed dictionary: the member id goes at 8 and the role id at 2 (both long),
    /// the name at 12, the contribution at 10 and the duty byte at 47; all other fields are fixed.
    /// </summary>
    static string MemberJson(long id, long role, string name, int duty, int contribution)
    {
        // The duty must be written as a typed byte and the ids as typed longs, so the client reads
        // them with the types it expects.
        return "{\"dict\":[[8,{\"long\":" + id + "}],[2,{\"long\":" + role + "}],[12,\"" + name + "\"],[13,10],[10," + contribution + "],[47,{\"byte\":" + duty
            + "}],[16,\"\"],[15,true],[48,false],[49,3],[50,3],[51,0],[52,0],[14,1],[5,0],[11,0],[17,1500]]}";
    }

    /// <summary>
    /// One guild row of a list reply: the id at 6 and the name at 7 vary, while the chairman "Rex"
    /// and the other values are the same for every row.
    /// </summary>
    static string ListedJson(int id, string name)
    {
        return "{\"dict\":[[6," + id + "],[25,4],[30,20],[21,50],[26,\"Rex\"],[23,\"Rex\"],[29,1],[7,\"" + name + "\"],[22,10],[27,0],[24,\"Howl\"],[28,\"today\"]]}";
    }

    /// <summary>These typed values as a Dictionary&lt;byte,object&gt; with keys 0, 1, ...</summary>
    static string Dict(params string[] entries)
    {
        // Keys come from the argument order. For example, Dict(a, b) gives {"dict":[[0,a],[1,b]]},
        // so the first entry is key 0.
        return "{\"dict\":[" + string.Join(",", entries.Select((e, i) => "[" + i + "," + e + "]")) + "]}";
    }

    /// <summary>
    /// Online with these rules. The role data gives the hero guild 77 "Lions", which he chairs with Ann (vice), Bob and Cat (members
    /// 1 to 4); the main screen's guild button opens its member screen. The mission info opens the activity screen.
    /// </summary>
    static GameServerStandIn OwnGuild(params string[] rules)
    {
        // The login role data for HeroId and the name "Hero", ending with the guild id 77 that
        // makes the main screen's guild button take the own-guild path.
        string role = "{\"op\":247,\"app\":\"LiteLobby\",\"params\":{\"0\":{\"hashtable\":[[{\"byte\":0},{\"long\":" + HeroId
            + "}],[{\"byte\":1},\"Hero\"],[{\"byte\":2},1],[{\"byte\":3},0],[{\"byte\":4},10],[{\"byte\":12},77]]}}}";
        // Member ids 1 to 4 in this order. The member screen shows them as rows 0 to 3 (Hero, Ann,
        // Bob, Cat), so lab_Members2 is Bob, member 3 with role 7. Only the hero, with duty 2,
        // holds contribution 40.
        string members = Dict(MemberJson(1, HeroId, "Hero", 2, 40), MemberJson(2, 6, "Ann", 1, 0), MemberJson(3, 7, "Bob", 0, 0), MemberJson(4, 8, "Cat", 0, 0));
        // The activity test reads this entry as mission 1001, target state 2, reward level 1 and
        // step 3.
        string mission = "\"62\":" + Dict("{\"dict\":[[37,1001],[38,2],[39,{\"byte\":1}],[40,{\"byte\":3}],[46,{\"byte\":0}],[56,{\"byte\":0}]]}");
        // The caller's rules are placed before the defaults, followed by the role data, search,
        // members, skills, chat acknowledgement and activity rules.
        GameServerStandIn server = World.Online(string.Join(",", rules.Concat(new[] { role, Rule(GuildEventEnum.SeachIDGuild, GuildJson(77, "Lions")),
            Rule(GuildEventEnum.GetGuildMemberList, "\"45\":" + members), Rule(GuildEventEnum.GetGuildSkill, "\"103\":{\"hashtable\":[]}"), ChatAck,
            Rule(GuildEventEnum.GetGuildActiveInfo, mission) })));
        Press("MainFrame/btn_Guild");
        Assert.Equal(77, Sent(server, GuildEventEnum.SeachIDGuild).Get(Basic.GUILD_ID));
        Assert.True(World.Frame<GuildMemberListFrame>(ID_FRAME.ID_GUILD_MEMBER_LIST_FRAME).bActive);
        return server;
    }

    /// <summary>OwnGuild, then the member screen's activity button.</summary>
    static GameServerStandIn Activity(params string[] rules)
    {
        // OwnGuild leaves the member screen open, which is where the activity button lives.
        GameServerStandIn server = OwnGuild(rules);
        Press("GuildMemberListFrame/btn_Activity");
        return server;
    }

    /// <summary>Clicks an object under the UI root through the start, which settles the replies and what they ask for next.</summary>
    static void Press(string path)
    {
        // A click that the start command cannot perform returns something other than "ok", which
        // fails the assertion here and not later.
        Assert.Equal("ok", GameStart.Command("click UI Root/" + path));
        // The wait's result is not checked; it only gives the click's replies another round to be
        // handled.
        GameStart.Command("wait 1");
    }

    static void Type(string path, string text)
    {
        // The command form is "type <path> | <text>", with the separator written with surrounding
        // spaces.
        Assert.Equal("ok", GameStart.Command("type UI Root/" + path + " | " + text));
    }

    /// <summary>Ticks until a guild request of this type reached the server.</summary>
    static ReceivedRequest Sent(GameServerStandIn server, GuildEventEnum type)
    {
        // The type's name is passed along with the predicate to World.Received as a label; the
        // result is the received request, for reading its parameters with Get.
        return World.Received(server, r => Is(r, type), type.ToString());
    }

    static bool Is(ReceivedRequest r, GuildEventEnum type)
    {
        // The packet type must be boxed as a byte: an int with the same value fails the `is byte`
        // pattern, and events and other operation codes are excluded before that check.
        return r.Kind == RequestKind.Operation && r.Code == NetOpCode.GUILD && r.Get(GuildControl.GuildPacketType) is byte b && b == (byte)type;
    }

    static GuildMemberInfo Member(long id, long role, string name, byte duty, int contribution = 0)
    {
        // Builds only the fields the offline tests read; contribution defaults to 0.
        return new GuildMemberInfo { m_memberID = id, m_roleID = role, m_roleName = name, m_duty = duty, m_contribution = contribution };
    }

    /// <summary>Offline scene; the hero (role 5) chairs guild 77 "Lions" with Ann (vice), Bob and Cat.</summary>
    static void Setup()
    {
        // Boots offline, with no server; replies come only from Reply and Fail.
        World.Boot();
        // Role id 5 is the value FillGuild gives member 1, so the hero's own row is the chairman
        // row.
        Hero.MyHero.RoleId = 5;
        Hero.MyHero.Name = "Hero";
        FillGuild();
    }

    static void FillGuild()
    {
        // The login data needs the same guild id as GuildInfo for the own-guild checks to see a
        // guild.
        Hero.MyHero.RoleLoginData.guildID = 77;
        GM.GuildInfo = new Lite.Manager.GuildInfo { m_guildID = 77, m_guildName = "Lions", m_guildExp = 150, m_guildGold = 900,
            m_viceChairmanPeople = 2, m_shopLevel = 1, m_peopleMax = 30, m_guildChairman = "Hero" };
        // Cleared first because Add throws on a key left over from an earlier test.
        GM.dic_GuildMemberList.Clear();
        foreach (GuildMemberInfo m in new[] { Member(1, Hero.MyHero.RoleId, "Hero", 2, 40), Member(2, 6, "Ann", 1), Member(3, 7, "Bob", 0), Member(4, 8, "Cat", 0) })
        {
            GM.dic_GuildMemberList.Add(m.m_memberID, m);
        }
        // Search, page and rank modes are reset so the offline replies take their plain path.
        GM.IsSearchGuild = false;
        GM.IsPageClick = false;
        GM.IsInRank = false;
    }

    /// <summary>One guild of a list or ranking reply.</summary>
    static Dictionary<byte, object> Listed(int id, string name, int exp)
    {
        // The same shape as ListedJson but built from the named constants, for Reply; only the id,
        // name and experience vary.
        return World.D(Basic.GUILD_ID, id, Guild.GUILD_ADDPEOPLE, 4, Guild.GUILD_PEOPLEMAX, 20, Guild.GUILD_EXP, exp, Guild.GUILD_CREATEROLE, "Rex",
            Guild.GUILD_CHAIRMAN, "Rex", Guild.VICE_CHAIRMAN, 1, Basic.GUILD_NAME, name, Guild.GUILD_GOLD, 10, Guild.AUTO_JOIN, 0,
            Guild.GUILD_ANNOUNCEMENT, "Howl", Guild.CREATE_TIME, "today");
    }

    static string Loc(string key)
    {
        // Expected texts go through the same localization as the client, so assertions hold for
        // whatever the table holds.
        return Localization.Localize(key);
    }

    static Lite.Manager.GuildPKHistory Fight(string guild, string role, string toGuild, string toRole, int win)
    {
        return new Lite.Manager.GuildPKHistory { m_GuildName = guild, m_RoleName = role, m_ToGuildName = toGuild, m_ToRoleName = toRole, m_IsWin = win };
    }

    static string Opponent(int guild, string guildName, long role, string name)
    {
        // An opponent of the combat list: guild id at 6, guild name at 20, role id at 2 and name
        // at 12, with the other values fixed.
        return "{\"dict\":[[6," + guild + "],[20,\"" + guildName + "\"],[2,{\"long\":" + role + "}],[12,\"" + name + "\"],[80,50],[81,8],[5,0],[14,1]]}";
    }

    /// <summary>The store frame, loaded and hidden. The store's manager is made first, as its list request makes it.</summary>
    static GuildStoreFrame StoreFrame()
    {
        // Init runs before the frame loads so the store's item rows exist when the frame reads
        // them.
        GuildStoreManage.Instance.Init();
        GuildStoreFrame f = World.Frame<GuildStoreFrame>(ID_FRAME.ID_GUILD_STORE_FRAME);
        // Hidden so the test sees the frame change when a reply opens or redraws it.
        f.gameObject.SetActive(false);
        return f;
    }

    static int Count(GameServerStandIn server, GuildEventEnum type)
    {
        // Counts every request of this type received so far, unlike Sent, which waits for one; a
        // zero here shows that nothing was sent.
        return server.Requests.Count(r => Is(r, type));
    }

    // F5, F3, F2, F4, F14, F6 (and F1's no-guild code): without a guild, the main screen's guild button opens the list; it pages and
    // steps back past the last page; the search by id shows the guild found; Join joins the picked row's guild and tells the chat;
    // Exit leaves it and tells the chat; Create, for a hero of the level, gems and gold that a guild costs, makes a guild of the typed
    // name, whose reply loads it, its members and its skills.
    [Fact]
    public void WithoutAGuildTheListPagesSearchesJoinsAndCreates()
    {
        using GameServerStandIn server = World.Online(string.Join(",",
            Match(44, "1", GuildEventEnum.SeachGuildList, "\"43\":" + Dict(ListedJson(14, "Owls"))),
            "{\"op\":30,\"match\":{\"key\":44,\"value\":2},\"params\":{\"0\":{\"byte\":" + Lite.ErrorCode.NoExistGuild + "}}}",
            Rule(GuildEventEnum.SeachGuildList, "\"43\":" + Dict(ListedJson(12, "Wolves"), ListedJson(13, "Bears"))),
            Match(6, "13", GuildEventEnum.SeachIDGuild, GuildJson(13, "Bears")), Rule(GuildEventEnum.JoinGuild, GuildJson(12, "Wolves")),
            Rule(GuildEventEnum.CreateGuild, GuildJson(77, "Lions")), Rule(GuildEventEnum.GetGuildMemberList, "\"45\":" + Dict(MemberJson(501, HeroId, "Hero", 2, 40))),
            Rule(GuildEventEnum.GetGuildSkill, "\"103\":{\"hashtable\":[[{\"int\":3},{\"int\":2}]]}"), Rule(GuildEventEnum.ExitGuild), ChatAck));
        // With no guild the guild button opens the guild list instead of searching by id.
        GM.GuildInfo = null;
        // Gives the hero an entry for skill 3, so the create path's skill reply ({3: 2}) has a
        // skill to open and raise to level 2.
        Hero.MyHero.myRoleData.m_GuildOpenSkill[3] = GuildPersonalSkill.dic[3].Copy();
        // The first page request has no key 44 of value 1 or 2, so the general SeachGuildList rule
        // answers it with Wolves (12) and Bears (13).
        Press("MainFrame/btn_Guild");
        GuildListFrame list = World.Frame<GuildListFrame>(ID_FRAME.ID_GUILD_LIST_FRAME);
        Assert.True(list.bActive);
        Assert.Equal(new[] { 12, 13 }, GM.dic_GuildList.Keys);
        // The next page's request matches key 44 = 1 and gets the one-row Owls page, so row 1
        // hides and the page label reads 2.
        Press("GuildListFrame/btn_Next");
        Assert.Equal("2", list.lab_PageNum.text);
        Assert.Contains("Owls", list.lab_Guilds[0].text);
        Assert.False(list.lab_Guilds[1].gameObject.activeSelf);
        // Key 44 = 2 gets the NoExistGuild code; the list keeps PageNum at 1 and tips that it is
        // the last page.
        Press("GuildListFrame/btn_Next");
        Assert.Equal(1, list.PageNum);
        Assert.Equal(Loc("IsLasePage"), World.Tips().Last());
        Press("GuildListFrame/btn_Previous");
        Assert.Contains("Wolves", list.lab_Guilds[0].text);

        // The search by id 13 matches the rule on key 6 and returns Bears.
        Press("GuildListFrame/btn_Search");
        Type("SearchGuildFrame/ip_GuildID", "13");
        Press("SearchGuildFrame/btn_Search");
        SearchGuildFrame search = World.Frame<SearchGuildFrame>(ID_FRAME.ID_SEARCH_GUILD_FRAME);
        Assert.Equal(new[] { "Bears", "13", "1/30" }, new[] { search.lab_GuildName.text, search.lab_GuildID.text, search.lab_Members.text });
        // Searching another guild shows it without making it the hero's: GuildInfo stays null and
        // the search flag ends false.
        Assert.Null(GM.GuildInfo);
        Assert.False(GM.IsSearchGuild);
        Press("SearchGuildFrame/btn_Close");
        // Row 0 is Wolves, so Join sends guild 12.
        Press("GuildListFrame/lab_Guilds0");
        Press("GuildListFrame/btn_Join");
        Assert.Equal(12, Sent(server, GuildEventEnum.JoinGuild).Get(Basic.GUILD_ID));
        // The join also sends a system chat line with the hero's name, which ChatAck takes without
        // a reply.
        Assert.Equal("#2<1, >System#Hero has joined the guild.", Sent(server, GuildEventEnum.GuildChat).Get(Guild.GUILD_MESSAGE));
        GuildMemberListFrame members = World.Frame<GuildMemberListFrame>(ID_FRAME.ID_GUILD_MEMBER_LIST_FRAME);
        Assert.True(members.bActive);
        // The 40 is the contribution of the hero's only member row in this test's member list
        // reply.
        Assert.Equal(new[] { "Wolves", "40" }, new[] { members.lab_GuildName.text, members.lab_MyContribution.text });

        // The exit reply clears the guild, the member list and the login's guild id and name (to
        // -1 and empty), and leaves no frame shown.
        Press("GuildMemberListFrame/btn_Exit");
        Sent(server, GuildEventEnum.ExitGuild);
        Assert.Equal("#2<1, >System#Hero has left the guild.", Sent(server, GuildEventEnum.GuildChat).Get(Guild.GUILD_MESSAGE));
        Assert.Null(GM.GuildInfo);
        Assert.Empty(GM.dic_GuildMemberList);
        Assert.Equal(new object[] { -1, string.Empty }, new object[] { Hero.MyHero.RoleLoginData.guildID, Hero.MyHero.RoleLoginData.guildName });
        Assert.Empty(World.Shown());

        Press("MainFrame/btn_Guild");
        // Level, gems and gold are raised after the list opens and before Create; the next test
        // shows that Create checks them in this order.
        Hero.MyHero.Level = 15;
        Hero.MyHero.Gem = 500;
        Hero.MyHero.Gold = 100000;
        Type("GuildListFrame/ip_GuildName", "Lions");
        Press("GuildListFrame/btn_Create");
        Assert.Equal("Lions", Sent(server, GuildEventEnum.CreateGuild).Get(Basic.GUILD_NAME));
        // The create reply loads guild 77, and the client then asks for its member list and its
        // skills by that id.
        Assert.Equal(77, Sent(server, GuildEventEnum.GetGuildMemberList).Get(Basic.GUILD_ID));
        Assert.Equal(77, Sent(server, GuildEventEnum.GetGuildSkill).Get(Basic.GUILD_ID));
        Assert.Equal(new object[] { 77, "Lions", 3 }, new object[] { Hero.MyHero.RoleLoginData.guildID, Hero.MyHero.RoleLoginData.guildName, Hero.MyHero.RoleLoginData.guildDonateTime });
        // Duty 2 comes from the member reply for HeroId.
        Assert.Equal(2, GM.GetMemberPost(HeroId));
        // The skill reply's pair 3 → 2 opens skill 3 and sets its level to 2.
        Assert.True(Hero.MyHero.myRoleData.m_GuildOpenSkill[3].m_bOpened);
        Assert.Equal(2, Hero.MyHero.myRoleData.m_GuildOpenSkill[3].Level);
        Assert.True(members.bActive);
        Assert.Equal("Lions", members.lab_GuildName.text);
        // No exception was logged by the driver during the whole flow.
        Assert.Empty(Driver.Exceptions);
    }

    // F15: Create refuses a hero short of the level, then of the gems, then of the gold that a guild costs, each with its tip, and sends nothing.
    [Fact]
    public void CreateRefusesAHeroShortOfTheLevelTheGemsOrTheGold()
    {
        using GameServerStandIn server = World.Online(Rule(GuildEventEnum.SeachGuildList, "\"43\":" + Dict(ListedJson(12, "Wolves"))));
        // With no guild the button opens the list, and the one SeachGuildList rule answers its
        // request.
        GM.GuildInfo = null;
        Press("MainFrame/btn_Guild");
        Type("GuildListFrame/ip_GuildName", "Lions");
        // The first press fails on level, the second (level 15) on gems, the third (gems 500) on
        // gold, giving three tips in that order.
        Press("GuildListFrame/btn_Create");
        Hero.MyHero.Level = 15;
        Press("GuildListFrame/btn_Create");
        Hero.MyHero.Gem = 500;
        Press("GuildListFrame/btn_Create");
        Assert.Equal(new[] { Loc("LevelLow"), Loc("NotEnoughGem"), Loc("NotEnoughMoney") }, World.Tips());
        // No Create request reached the server for any of the three refusals.
        Assert.Equal(0, Count(server, GuildEventEnum.CreateGuild));
    }

    // F7, F8 (and F4's member path): the guild of the login's role data opens its member screen by the main screen's guild button; a row
    // picks the member whom Promote, Demote, Expel and Transfer send; the vice-chairman limit holds; purpose and join power go from their inputs.
    [Fact]
    public void MemberScreenPicksMembersForDutiesAndSendsPurposeAndPower()
    {
        using GameServerStandIn server = OwnGuild(Rule(GuildEventEnum.Promotion, "\"8\":{\"long\":3}"), Rule(GuildEventEnum.Demotion, "\"8\":{\"long\":2}"),
            Rule(GuildEventEnum.KickOut, "\"8\":{\"long\":4}"), Rule(GuildEventEnum.MakeOver, "\"8\":{\"long\":3},\"3\":\"Bob\",\"9\":{\"long\":" + HeroId + "}"),
            Rule(GuildEventEnum.ModifyGuildAnnouncement, "\"24\":\"Hold the gate\""), Rule(GuildEventEnum.ModifyAutoJoinGuild, "\"27\":3000"));
        GuildMemberListFrame frame = World.Frame<GuildMemberListFrame>(ID_FRAME.ID_GUILD_MEMBER_LIST_FRAME);
        Assert.Equal("Lions", frame.lab_GuildName.text);
        // IsPromotion is true with Ann as the only vice chairman, false once Bob's promotion makes
        // two, and true again after Ann is demoted.
        Assert.True(GM.IsPromotion());
        // Row 2 is Bob, member id 3, and the Promotion reply's "8" of 3 names him, so his duty
        // becomes 1.
        Press("GuildMemberListFrame/lab_Members2");
        Press("GuildMemberListFrame/btn_Promotion");
        Assert.Equal(3L, Sent(server, GuildEventEnum.Promotion).Get(Basic.MEMBERID));
        Assert.Equal(1, GM.dic_GuildMemberList[3].m_duty);
        Assert.Equal("Member promoted.", World.Tips().Last());
        Assert.False(GM.IsPromotion());
        // Row 1 is Ann, member 2, whose demotion brings her duty to 0.
        Press("GuildMemberListFrame/lab_Members1");
        Press("GuildMemberListFrame/btn_Demotion");
        Assert.Equal(2L, Sent(server, GuildEventEnum.Demotion).Get(Basic.MEMBERID));
        Assert.Equal(0, GM.dic_GuildMemberList[2].m_duty);
        Assert.Equal(Loc("DemotionSucceed"), World.Tips().Last());
        Assert.True(GM.IsPromotion());
        // Row 3 is Cat, member 4; the expel reply removes her entry, and the client also sends a
        // system chat line about it.
        Press("GuildMemberListFrame/lab_Members3");
        Press("GuildMemberListFrame/btn_Expel");
        Assert.Equal(4L, Sent(server, GuildEventEnum.KickOut).Get(Basic.MEMBERID));
        Assert.False(GM.dic_GuildMemberList.ContainsKey(4));
        Assert.Equal("Member expelled.", World.Tips().Last());
        Assert.Equal("#2<1, >System#Cat was expelled from the guild.", Sent(server, GuildEventEnum.GuildChat).Get(Guild.GUILD_MESSAGE));
        // After Cat is gone, row 2 is still Bob. The transfer reply names member 3 with the name
        // "Bob" at "3", and the hero's role at "9".
        Press("GuildMemberListFrame/lab_Members2");
        Press("GuildMemberListFrame/btn_Transfer");
        ReceivedRequest transfer = Sent(server, GuildEventEnum.MakeOver);
        Assert.Equal(new object[] { 3L, "Bob" }, new[] { transfer.Get(Basic.MEMBERID), transfer.Get(Basic.ROLE_NAME) });
        // The hero drops to duty 0 and Bob rises to 2, and Bob becomes the guild's chairman.
        Assert.Equal(new[] { 0, 2 }, new int[] { GM.dic_GuildMemberList[1].m_duty, GM.dic_GuildMemberList[3].m_duty });
        Assert.Equal("Bob", GM.GuildInfo.m_guildChairman);
        Assert.Equal(Loc("TransferSucceed"), World.Tips().Last());
        Assert.StartsWith("Bob Lv.10 " + Loc("GuildDuty2"), frame.lab_Members[2].text);
        // Only three members remain, so the fourth row is hidden.
        Assert.False(frame.lab_Members[3].gameObject.activeSelf);

        Type("GuildMemberListFrame/ip_Purpose", "Hold the gate");
        Press("GuildMemberListFrame/btn_Purpose");
        Assert.Equal("Hold the gate", Sent(server, GuildEventEnum.ModifyGuildAnnouncement).Get(Guild.GUILD_ANNOUNCEMENT));
        Assert.Equal("Hold the gate", frame.lab_Purpose.text);
        // The power input's text "3000" is sent as the number 3000, and the reply's 3000 is stored
        // on GuildInfo.
        Type("GuildMemberListFrame/ip_Power", "3000");
        Press("GuildMemberListFrame/btn_Power");
        Assert.Equal(3000, Sent(server, GuildEventEnum.ModifyAutoJoinGuild).Get(Guild.AUTO_JOIN));
        Assert.Equal(3000, GM.GuildInfo.m_autoJoinCombat);
        Assert.Equal(Loc("ModilyPowerSucceed"), World.Tips().Last());
    }

    // F9: the member screen's blessing button opens the blessing screen with its info; Bless blesses the picked member, who is marked;
    // Collect adds the contribution, closes the screen and redraws the member screen.
    [Fact]
    public void BlessingScreenBlessesThePickedMemberAndCollects()
    {
        using GameServerStandIn server = OwnGuild(Rule(GuildEventEnum.GetZhuFuInfo, "\"60\":2,\"61\":30"), Rule(GuildEventEnum.UseZhuFu, "\"59\":{\"long\":6}"),
            Rule(GuildEventEnum.GetZhuFuContribution, "\"61\":0,\"57\":30"));
        GuildMemberListFrame members = World.Frame<GuildMemberListFrame>(ID_FRAME.ID_GUILD_MEMBER_LIST_FRAME);
        // Row 1 picks Ann, whose role id is 6, not her member id 2.
        Press("GuildMemberListFrame/lab_Members1");
        Press("GuildMemberListFrame/btn_Blessing");
        GetGuildBlessingFrame blessing = World.Frame<GetGuildBlessingFrame>(ID_FRAME.ID_GET_GUILD_BLESSING_FRAME);
        Assert.True(blessing.bActive);
        // The GetZhuFuInfo reply shows 2 at the blessing time label and 30 at the contribution
        // label.
        Assert.Equal(new[] { "2", "30" }, new[] { blessing.lab_BlessingTime.text, blessing.lab_Contribution.text });
        Press("GetGuildBlessingFrame/btn_Bless");
        // The blessing request carries Ann's role id 6; her name is stored and her row gains the
        // blessed mark.
        Assert.Equal(6L, Sent(server, GuildEventEnum.UseZhuFu).Get(Guild.BLESSING_ID));
        Assert.Equal("Ann", GM.BlessingName);
        Assert.True(GM.IsBlessingGetPoint);
        Assert.EndsWith(Loc("GuildBlessed"), members.lab_Members[1].text);
        // The collect reply adds 30 to the hero's 40, giving 70, resets ContributionValue to 0,
        // closes the blessing screen and redraws the member screen.
        Press("GetGuildBlessingFrame/btn_Collect");
        Sent(server, GuildEventEnum.GetZhuFuContribution);
        Assert.Equal(70, GM.dic_GuildMemberList[1].m_contribution);
        Assert.Equal(0, GM.ContributionValue);
        Assert.False(blessing.bActive);
        Assert.True(members.bActive);
        Assert.Equal("70", members.lab_MyContribution.text);
        Assert.Equal("Contribution +30", World.Tips().Last());
    }

    // F10: the member screen's chat button opens the guild chat, which asks for the record; the record and the line another member
    // sends after it show as its rows; a boss notice opens the dialog and the marquee.
    [Fact]
    public void GuildChatShowsTheRecordAndTheLinesOfOtherMembers()
    {
        using GameServerStandIn server = OwnGuild(Rule(GuildEventEnum.LoadGuildChatRecord, "\"55\":" + Dict("\"#2<1, >Bob#Earlier\""),
            Rule(GuildEventEnum.GuildChat, "\"53\":\"#2<1, >Ann#Hello\""), Rule(GuildEventEnum.GuildChat, "\"53\":\"The boss is up\",\"54\":{\"byte\":1}")));
        // Cleared so the record and chat counts below start from nothing.
        GM.diclist = null;
        GlobalTools.Instance.chatRecordList.Clear();
        string marquee = null;
        // The handler is attached only around the press and removed after, so it does not stay on
        // the GlobalTools singleton.
        GlobalTools.MarqueeDelegate onMarquee = (type, i, text, delay) => marquee = text;
        GlobalTools.Instance.OnMaquee += onMarquee;
        // The record reply pushes two chat replies after it: Ann's line, then a boss notice with
        // "54" set to byte 1.
        Press("GuildMemberListFrame/btn_Chat");
        GlobalTools.Instance.OnMaquee -= onMarquee;
        Sent(server, GuildEventEnum.LoadGuildChatRecord);
        SocialFrame chat = World.Frame<SocialFrame>(ID_FRAME.ID_SOCIAL_FRAME);
        // The rows drop the "#2<1, >Name#" prefix and show the text only, the record line first.
        Assert.Equal(new[] { "Earlier", "Hello" }, chat.chatPannel_Guild.Childs.Select(r => r.GetComponent<UILabel>().text));
        Assert.Equal(new object[] { "#2<1, >Bob#Earlier", "#2<1, >Ann#Hello" }, GM.diclist);
        // Only the pushed line, not the record's, lands in chatRecordList, with its prefix kept
        // apart and channel 6.
        GlobalTools.chatInfor line = GlobalTools.Instance.chatRecordList.Single();
        Assert.Equal(new object[] { "Hello", "#2<1, >Ann#", 6 }, new object[] { line.content, line.exInfor, line.channel });
        // The boss notice opens a dialog with the openguildboss key and sends its text to the
        // marquee.
        Assert.Equal("openguildboss", World.Box().localize.Key);
        Assert.Equal("The boss is up", marquee);
    }

    // F23, F12, F24, F25: the member screen's activity button opens the activity screen with the mission and its gift; sign-in, and the activity,
    // gifts, guild gold and duty that the server pushes after it, reach the screens; a new mission, its reward, then all rings' reward.
    [Fact]
    public void ActivityScreenSignsInAndTakesTheMissionRewards()
    {
        using GameServerStandIn server = Activity(Rule(GuildEventEnum.GetIsSign, "\"68\":0"),
            Rule(GuildEventEnum.Sign, "\"33\":6", Rule(GuildEventEnum.UpdateActivePoint, "\"32\":5"), Rule(GuildEventEnum.SendGuildInfoMessage, "\"63\":{\"byte\":1},\"64\":50"),
                Rule(GuildEventEnum.SendGuildInfoMessage, "\"63\":{\"byte\":2},\"64\":20"), Rule(GuildEventEnum.SendGuildInfoMessage, "\"63\":{\"byte\":3},\"64\":5"),
                Rule(GuildEventEnum.UpdateGuildGold, "\"58\":1234"), Rule(GuildEventEnum.UpdateDuty, "\"47\":1")),
            Rule(GuildEventEnum.UpMissionReward, "\"37\":6,\"39\":2",
                Rule(GuildEventEnum.UpdateMissionState, "\"41\":1,\"37\":6,\"40\":4,\"39\":2,\"38\":9,\"46\":0,\"56\":{\"byte\":1}")),
            Rule(GuildEventEnum.UpdateMissionState, "\"41\":2,\"40\":10,\"46\":1,\"56\":{\"byte\":0}"), Rule(GuildEventEnum.GetMissionFinalReward, "\"46\":0"));
        GuildMemberListFrame members = World.Frame<GuildMemberListFrame>(ID_FRAME.ID_GUILD_MEMBER_LIST_FRAME);
        GuildActivityInfo info = GuildActivityMamage.Instance.m_GuildActivityInfo;
        // The activity values come from the mission info that OwnGuild's rule supplies.
        Assert.Equal(new[] { 1001, 2, 1, 3 }, new[] { info.m_MissionID, info.m_TargetState, info.m_RewardLevel, info.m_MissionStep });
        GuildActivityFrame act = World.Frame<GuildActivityFrame>(ID_FRAME.ID_GUILD_ACTIVITY_REAME);
        Assert.True(act.bActive);
        Assert.Equal("3/10", act.lab_MissionStep.text);
        Assert.Equal(new[] { "icon1001", Loc("ItemDesc1001") }, new[] { act.sp_MissionGift.spriteName, act.lab_MissionGift.text });
        // The reward button is hidden for this mission state.
        Assert.False(act.btn_GetReward.gameObject.activeSelf);

        // The sign tab is tab 1; GetIsSign's "68" of 0 leaves IsSign at 0.
        Press("GuildActivityFrame/btn_SignTab");
        Assert.True(act.tabs[1].activeSelf);
        Assert.Equal(0, GM.IsSign);
        // The Sign reply ("33": 6) pushes the active point 5, three info messages, guild gold 1234
        // and duty 1, all handled before the assertions below.
        Press("GuildActivityFrame/btn_Sign");
        Sent(server, GuildEventEnum.Sign);
        Assert.Equal(1, GM.IsSign);
        Assert.Equal(new[] { "6", "5", "1234" }, new[] { act.lab_SignCount.text, act.lab_ActivePoint.text, act.lab_GuildGold.text });
        // 170 is the loaded guild's 150 experience plus the pushed 20.
        Assert.Equal(170, GM.GuildInfo.m_guildExp);
        // The contribution label reads 45, which is the hero's 40 plus the pushed 5.
        Assert.Equal(new[] { "45", "8" }, new[] { members.lab_MyContribution.text, members.lab_MyActive.text });
        Assert.Equal(1, Hero.MyHero.RoleLoginData.guildDuty);
        // The duty push makes the hero a vice chairman, and his row now shows that duty text.
        Assert.StartsWith("Hero Lv.10 " + Loc("GuildDuty1"), members.lab_Members[0].text);
        // Each info message type tips its own text with its amount (gold 50, experience 20,
        // contribution 5), after the sign success tip.
        Assert.Equal(new[] { Loc("GuildSignSucceed"), "Guild gold +50", "Guild experience +20", "Contribution +5" }, World.Tips());

        var badges = new List<bool>();
        // Records every badge refresh; the four values expected at the end come from the new
        // mission and the two reward presses.
        GM.onRefreshGuildBtnSub = b => badges.Add(b);
        // The UpMissionReward reply pushes an UpdateMissionState with mission 6, step 4, reward
        // level 2, target 9, all-reward flag 0 and reward flag 1, which shows the reward button.
        Press("GuildActivityFrame/btn_NewMission");
        Sent(server, GuildEventEnum.UpMissionReward);
        Assert.Equal(new[] { 6, 4, 2, 9, 0, 1 }, new[] { info.m_MissionID, info.m_MissionStep, info.m_RewardLevel, info.m_TargetState, info.m_IsGetAllReward, info.m_MissionWardStatus });
        Assert.Equal("4/10", act.lab_MissionStep.text);
        Assert.True(act.btn_GetReward.gameObject.activeSelf);
        // The first reward press sends UpdateMissionState, whose reply sets mission 0, step 10 and
        // the all-reward flag 1.
        Press("GuildActivityFrame/btn_GetReward");
        Sent(server, GuildEventEnum.UpdateMissionState);
        Assert.Equal(new[] { 0, 10, 1 }, new[] { info.m_MissionID, info.m_MissionStep, info.m_IsGetAllReward });
        // With the all-reward flag set, the same button sends GetMissionFinalReward instead; the
        // reply leaves step 255 and the flag 0, and hides the button.
        Press("GuildActivityFrame/btn_GetReward");
        Sent(server, GuildEventEnum.GetMissionFinalReward);
        Assert.Equal(new[] { 255, 0 }, new[] { info.m_MissionStep, info.m_IsGetAllReward });
        Assert.False(act.btn_GetReward.gameObject.activeSelf);
        Assert.Equal(new[] { false, true, true, false }, badges);
        GM.onRefreshGuildBtnSub = null;
        // An id without a gift row gives an empty icon name.
        Assert.Equal(new[] { "icon1001", "ItemDesc1001", "" }, new[] { GuildActivityMamage.Instance.GetGuildTaskGiftIcon(1001),
            GuildActivityMamage.Instance.GetGuildTaskGiftDesc(1001), GuildActivityMamage.Instance.GetGuildTaskGiftIcon(1) });
    }

    // F25 (GuildActivityMamage.cs:90, 115): a mission state that comes before the activity screen was ever opened is kept and lights the badge.
    [Fact]
    public void MissionStateBeforeTheActivityScreenLightsTheBadge()
    {
        using GameServerStandIn server = OwnGuild();
        // Clears the activity info and the frame instance so the reply arrives as if the activity
        // screen had never opened.
        GuildActivityMamage.Instance.m_GuildActivityInfo = null;
        GuildActivityFrame.Instance = null;
        var badges = new List<bool>();
        GM.onRefreshGuildBtnSub = b => badges.Add(b);
        // A reward flag of byte 1 lights the badge once, and the reply creates the activity info
        // with mission 6.
        Reply(GuildEventEnum.UpdateMissionState, Guild.MISSION_ID, 1, Guild.PRO1_ID, 6, Guild.TOATAL_VALUE, 4, Guild.PRO1_GET, 2, Guild.PRO2_GET, 9,
            Guild.MISSION_FATIGUE, 0, Guild.MISSIONREWARDFLAG, (byte)1);
        GM.onRefreshGuildBtnSub = null;
        Assert.Equal(new[] { true }, badges);
        Assert.Equal(6, GuildActivityMamage.Instance.m_GuildActivityInfo.m_MissionID);
        Assert.Empty(Driver.Exceptions);
    }

    // F4: the member list asked again gives the online members but the hero as friends.
    [Fact]
    public void OnlineMembersBecomeFriends()
    {
        // Offline, with the hero as role 5.
        Setup();
        RelationshipManager rm = RelationshipManager.MyRelationshipManager;
        int refreshed = 0;
        rm.onRefreshGuildMember = () => refreshed++;
        // Of three entries only Ann becomes a friend: the hero (role 5) is left out, and Bob is
        // offline.
        Reply(GuildEventEnum.CopyGetGuildMemberList, Guild.GUILD_MEMBERLIST, World.D(
            0, World.D(Basic.ROLE_ID, 6L, Basic.NAME, "Ann", Role.ROLE_LEVEL, 12, Role.ROLE_TYPE, 2, Basic.SEX, 1, Role.ROLE_ONLINE, true),
            1, World.D(Basic.ROLE_ID, 5L, Basic.NAME, "Hero", Role.ROLE_LEVEL, 10, Role.ROLE_TYPE, 1, Basic.SEX, 0, Role.ROLE_ONLINE, true),
            2, World.D(Basic.ROLE_ID, 7L, Basic.NAME, "Bob", Role.ROLE_LEVEL, 9, Role.ROLE_TYPE, 1, Basic.SEX, 0, Role.ROLE_ONLINE, false)));
        rm.onRefreshGuildMember = null;
        Friend ann = rm.m_GuildOnLineMember.Single();
        Assert.Equal(new object[] { 6L, "Ann", 12, 2 }, new object[] { ann.m_nRoleID, ann.m_Name, ann.m_nLevel, ann.m_nRoleType });
        Assert.Equal(1, refreshed);
        // This reply fills the friends list only; the four guild members stay.
        Assert.Equal(4, GM.dic_GuildMemberList.Count);
    }

    // F1: a failed reply shows the tip of its code; the war-hours code formats the hours it carries.
    [Fact]
    public void FailedRepliesShowTheTipOfTheirCode()
    {
        Setup();
        // Set before the failures so the assertion after them shows that applying has been
        // cleared.
        ArenaManager.MyArenaManager.applying = true;
        Fail(Lite.ErrorCode.GuildPeopleMax);
        // The war-hours code formats its four numbers as two-digit times: 9, 5, 21, 0 become
        // "09:05 to 21:00".
        Fail(Lite.ErrorCode.GuildCombat, GuildCombat.START_HOUR, 9, GuildCombat.START_MIN, 5, GuildCombat.END_HOUR, 21, GuildCombat.END_MIN, 0);
        Fail(Lite.ErrorCode.GuildCombatNoCount);
        Assert.Equal(new[] { "The guild is full.", "Guild war runs from 09:05 to 21:00.", Localization.Localize("guildCombatNoCount") }, World.Tips());
        Assert.False(ArenaManager.MyArenaManager.applying);
    }

    // F36, F35, F11: the member screen's donate button; Donate over the server; the reply adds contribution, guild gold and the count, and the frame shows the next one.
    // The start's click is settled when it returns: the reply and the chat line that the server pushes after it are handled.
    [Fact]
    public void DonatingOverTheServerAddsContributionGoldAndTheCount()
    {
        using GameServerStandIn server = OwnGuild(Rule(GuildEventEnum.Donation, "\"57\":10,\"58\":100", Rule(GuildEventEnum.GuildChat, "\"53\":\"#2<1, >Ann#Thanks\"")));
        // A count of 0 makes the frame show the first donation, priced in gold.
        Hero.MyHero.RoleLoginData.guildDonateTime = 0;
        Press("GuildMemberListFrame/btn_Donate");
        GuildDonateFrame frame = World.Frame<GuildDonateFrame>(ID_FRAME.ID_GUILD_DONATE_FRAME);
        Assert.Equal("Gold", frame.spr_Icon.spriteName);
        // Before donating, the frame shows 10, 100 and 10, and the hero's own 40 at
        // lab_MyContribution.
        Assert.Equal(new[] { "10", "100", "10", "40" }, new[] { frame.lab_GemNum.text, frame.lab_GuildMoney.text, frame.lab_Contribution.text, frame.lab_MyContribution.text });
        Assert.Equal("Donations today: 0/3", frame.lab_TxtNum.text);
        // The click goes to the button's own path and is settled when the command returns,
        // including the chat line pushed after the reply.
        Assert.Equal("ok", GameStart.Command("click " + GameStart.PathOf(frame.btn_Donate.transform)));
        Assert.Equal(1, Hero.MyHero.RoleLoginData.guildDonateTime);
        Assert.Equal("#2<1, >Ann#Thanks", GM.diclist.Last());
        Assert.Equal(0, Sent(server, GuildEventEnum.Donation).Get(Guild.DONATION_TYPE));
        // The reply's 10 contribution and 100 gold give 40 + 10 = 50 and 900 + 100 = 1000.
        Assert.Equal(50, GM.dic_GuildMemberList[1].m_contribution);
        Assert.Equal(1000, GM.GuildInfo.m_guildGold);
        // The second donation is priced in diamonds and shows 22, 110, 11 and 50.
        Assert.Equal("Diamond", frame.spr_Icon.spriteName);
        Assert.Equal(new[] { "22", "110", "11", "50" }, new[] { frame.lab_GemNum.text, frame.lab_GuildMoney.text, frame.lab_Contribution.text, frame.lab_MyContribution.text });
        Assert.Equal(Loc("DonateSucceed"), World.Tips().Last());
    }

    // F35, F36: at the VIP limit the Donate button is dimmed and refuses; Escape closes the frame.
    [Fact]
    public void DonateFrameAtTheLimitDimsAndRefusesAndEscapeCloses()
    {
        Setup();
        // Three donations already made is the limit here.
        Hero.MyHero.RoleLoginData.guildDonateTime = 3;
        GuildDonateFrame frame = World.Open<GuildDonateFrame>(ID_FRAME.ID_GUILD_DONATE_FRAME);
        // The dimmed button's alpha is 38/255, compared to three decimal places.
        Assert.Equal(38f / 255f, frame.spr_btn_BK.color.a, 3);
        Assert.Equal("26", frame.lab_GemNum.text);
        World.Click(frame.btn_Donate);
        Assert.Equal(new[] { "No donations left today." }, World.Tips());
        World.Key(KeyCode.Escape);
        Assert.False(frame.bActive);
    }

    // F17, F20, F18: the activity screen's war button: ranks and scores on the war tab, its history and day gift asked for; the members'
    // war ranking opens ID_GUILD_MEMBER_FRAME, one row per member in the reply's order.
    [Fact]
    public void WarButtonShowsTheWarTabHistoryAndTheMembersRanking()
    {
        // One fight record: Lions' Hero against Wolves' Rex.
        string fight = "{\"dict\":[[20,\"Lions\"],[12,\"Hero\"],[84,\"Wolves\"],[85,\"Rex\"],[86,1],[18,30],[88,1]]}";
        using GameServerStandIn server = Activity(Rule(GuildEventEnum.GetGuildCombatOpenUI, "\"72\":3,\"18\":120,\"73\":9,\"74\":40,\"75\":2"),
            Rule(GuildEventEnum.GetGuildCombatHistoryList, "\"89\":" + Dict(fight)), Rule(GuildEventEnum.GetGuildCombatDayGift, "\"90\":true,\"91\":7"),
            Rule(GuildEventEnum.GetGuildCombatMemberList, "\"45\":" + Dict("{\"dict\":[[2,{\"long\":900}],[12,\"Rex\"],[15,true],[74,60]]}",
                "{\"dict\":[[2,{\"long\":" + HeroId + "}],[12,\"Hero\"],[15,false],[74,40]]}")));
        GuildActivityFrame act = World.Frame<GuildActivityFrame>(ID_FRAME.ID_GUILD_ACTIVITY_REAME);
        // The war button sends three requests: the open info, the history and the day gift.
        Press("GuildActivityFrame/btn_War");
        Sent(server, GuildEventEnum.GetGuildCombatOpenUI);
        Sent(server, GuildEventEnum.GetGuildCombatHistoryList);
        Sent(server, GuildEventEnum.GetGuildCombatDayGift);
        // The open reply's 3, 120, 9, 40 and 2 fill the ranks, scores and combat time, and the day
        // gift's 7 fills the gift id.
        Assert.Equal(new[] { 3, 120, 9, 40, 2, 7 }, new[] { GM.m_nGuildPKRank, GM.m_nGuildPKScore, GM.m_nMyPKRank, GM.m_nMyPKScore, GM.m_GuildCombatTime, GM.m_GuildPKDayGiftID });
        Assert.True(GM.m_IsGetGuildPKDayReward);
        // The war tab is tab 3, and tab 0 is hidden.
        Assert.True(act.tabs[3].activeSelf);
        Assert.False(act.tabs[0].activeSelf);
        Assert.Equal(new[] { "3", "120", "9", "40" }, new[] { act.lab_GuildRank.text, act.lab_GuildScore.text, act.lab_MyRank.text, act.lab_MyScore.text });
        Assert.Contains("Wolves", act.lab_History[0].text);
        Assert.False(act.lab_History[1].gameObject.activeSelf);
        Press("GuildActivityFrame/btn_WarMembers");
        // Ranks follow the reply's order, so the hero, second in the reply, has rank 2 with score
        // 40.
        Assert.Equal(new object[] { "Hero", 2, 40 }, new object[] { GM.m_GuildPKMemberInfo[1].m_RoleName, GM.m_GuildPKMemberInfo[1].m_RoleRank, GM.m_GuildPKMemberInfo[1].m_RoleScore });
        GuildMemberFrame ranking = World.Frame<GuildMemberFrame>(ID_FRAME.ID_GUILD_MEMBER_FRAME);
        // Only the members' ranking frame counts as shown, and closing it leaves the activity
        // screen active.
        Assert.Equal(new[] { ID_FRAME.ID_GUILD_MEMBER_FRAME }, World.Shown());
        Assert.Equal(new[] { "1. Rex 60 online", "2. Hero 40 offline" }, ranking.lab_Members.Take(2).Select(l => l.text));
        Assert.False(ranking.lab_Members[2].gameObject.activeSelf);
        Press("GuildMemberFrame/btn_Close");
        Assert.True(act.bActive);
    }

    // F20: a new fight record keeps the last 20; the season gift reply opens its frame with the ranks.
    [Fact]
    public void FightRecordKeepsTheLastTwentyAndSeasonGiftOpensItsFrame()
    {
        Setup();
        GM.m_GuildPKList.Clear();
        // Twenty records r0 to r19 fill the list before the new one comes in.
        for (int i = 0; i < 20; i++)
        {
            GM.m_GuildPKList.Add(Fight("Lions", "r" + i, "Wolves", "Rex", 0));
        }
        Reply(GuildEventEnum.SetGuildCombatHistory, Basic.GUILD_NAME, "Lions", Role.ROLE_NAME, "Hero", Guild.HitGuildName, "Wolves",
            Guild.HitRoleName, "Rex", Guild.HitIsWin, 1, ImpactProperty.Score, 30, Guild.IsCombat, 1);
        // The new record drops the oldest (r0), so the count stays 20, r1 moves to the front, and
        // the new record with score 30 is last.
        Assert.Equal(20, GM.m_GuildPKList.Count);
        Assert.Equal("r1", GM.m_GuildPKList[0].m_RoleName);
        Assert.Equal(30, GM.m_GuildPKList[19].m_GuildScore);
        // The season gift reply opens its frame with the guild rank 2, the personal rank 5 and the
        // taken state.
        Reply(GuildEventEnum.GetGuildCombatSeasonGift, Guild.GET_WARGIFT, true, Guild.Guild_Reward_ID, 2, Guild.PERSONAL_REWARD_ID, 5);
        GuildPKSeasonAwardsFrame season = World.Frame<GuildPKSeasonAwardsFrame>(ID_FRAME.ID_GUILDPK_SEASON_AWARD_FRAME);
        Assert.True(season.bActive);
        Assert.Equal(new[] { "2", "5", Loc("SeasonGiftTaken") }, new[] { season.lab_GuildRank.text, season.lab_MemberRank.text, season.lab_State.text });
    }

    // F18, G1, G2, F19: the activity screen's combat button opens the duel frame with the combat list; its Refresh, Clear, Fight (the
    // guild fight's opponents asked for) and close work.
    [Fact]
    public void CombatButtonOpensTheDuelFrameAndItsButtonsWork()
    {
        string rex = Opponent(12, "Wolves", 900, "Rex");
        using GameServerStandIn server = Activity(Rule(GuildEventEnum.GetGuildCombatList, "\"76\":{\"dict\":[[0," + rex + "]]},\"77\":4,\"78\":1,\"79\":2"),
            Rule(GuildEventEnum.RefreshGetGuildCombatList, "\"76\":{\"dict\":[[0," + rex + "],[1," + Opponent(13, "Bears", 901, "Max") + "]]},\"77\":3,\"78\":1,\"79\":2"),
            Rule(GuildEventEnum.ClearLostCombatCount, "\"77\":0"), Rule(GuildEventEnum.GuildCombatStart, "\"2\":{\"long\":900}"));
        // Cleared so the later Fight press can be seen setting applying.
        ArenaManager.MyArenaManager.applying = false;
        GM.m_GuildCombatTime = 1;
        GM.m_GuildPKList.Clear();
        // Two records, which the rows show in the reverse of this order: Bears first, then Wolves.
        GM.m_GuildPKList.Add(Fight("Lions", "Hero", "Wolves", "Rex", 1));
        GM.m_GuildPKList.Add(Fight("Lions", "Hero", "Bears", "Max", 0));
        Press("GuildActivityFrame/btn_Combat");
        Sent(server, GuildEventEnum.GetGuildCombatList);
        GuildCombatFrame f = World.Frame<GuildCombatFrame>(ID_FRAME.ID_GUILD_COMBAT_FRAME);
        Assert.True(f.bActive);
        // The list reply's values show 4 at the wins and 4 at the combat times, with a 50% reward
        // text, and the clear button is shown.
        Assert.Equal(new[] { "4", "4", string.Format(Loc("WinsAward"), "50%") }, new[] { f.lb_Wins.text, f.lb_CombatTimes.text, f.lb_Reward.text });
        Assert.True(f.btn_Clear.gameObject.activeSelf);
        Assert.Equal("Rex", f.Slot[0].lb_RoleName.text);
        Assert.False(f.Slot[1].gameObject.activeSelf);
        // Only the rows bound to these two records are kept, so other combat rows in the frame do
        // not count.
        UIGuildCombatInfo[] rows = f.GetComponentsInChildren<UIGuildCombatInfo>(true).Where(r => GM.m_GuildPKList.Contains(r.info)).ToArray();
        Assert.Equal(new[] { "Lions Hero", "Lions Hero" }, rows.Select(r => r.lb_Attacker.text));
        Assert.Equal(new[] { "Bears Max", "Wolves Rex" }, rows.Select(r => r.lb_Defender.text));

        // The refresh reply lists Max as well, and Until waits for the second slot to appear.
        World.Click(f.btn_Refresh);
        Sent(server, GuildEventEnum.RefreshGetGuildCombatList);
        World.Until(() => f.Slot[1].gameObject.activeSelf);
        Assert.Equal("Max", f.Slot[1].lb_RoleName.text);

        // The clear confirmation carries "50" as its first replace text.
        World.Click(f.btn_Clear);
        Assert.Equal("ClearCombatLostRecord", World.Box().localize.Key);
        Assert.Equal("50", World.Box().localize.RepacleText[0]);
        World.Click(World.Box().btn_ok);
        Sent(server, GuildEventEnum.ClearLostCombatCount);
        // The clear reply ("77": 0) zeroes bIsVictoryBreak; one more tick lets the labels redraw
        // to 0 wins and 5 combat times and hide the clear button.
        World.Until(() => GM.bIsVictoryBreak == 0);
        World.Tick();
        Assert.Equal(new[] { "0", "5" }, new[] { f.lb_Wins.text, f.lb_CombatTimes.text });
        Assert.False(f.btn_Clear.gameObject.activeSelf);

        // Fighting slot 0 sends Rex's role id 900, sets applying and the target guild 12 "Wolves",
        // and then starts a guild PK against 900.
        World.Click(f.Slot[0].btn_Fight);
        Assert.Equal(900L, Sent(server, GuildEventEnum.GuildCombatStart).Get(Basic.ROLE_ID));
        Assert.True(ArenaManager.MyArenaManager.applying);
        Assert.Equal(12, GM.ToGuildID);
        Assert.Equal("Wolves", GM.ToGuildName);
        World.Until(() => ArenaManager.MyArenaManager.m_PkType == PKType.PK_Guild);
        Assert.Equal(new[] { 900L }, ArenaManager.MyArenaManager.m_OppoIDs);
        World.Click(f.btn_close);
        Assert.Empty(World.Shown());
        // Reset so no later test inherits the applying flag.
        ArenaManager.MyArenaManager.applying = false;
    }

    // F19: a fight settlement adds the score and the recover mark and reports a win or a loss.
    [Fact]
    public void FightSettlementAddsTheScoreAndReportsTheResult()
    {
        Setup();
        // Starting values for the two settlements below.
        GM.m_nMyPKScore = 40;
        GM.m_GuildCombatTime = 2;
        var results = new List<PkResult>();
        ArenaManager.MyArenaManager.onEndBattle = r => results.Add(r);
        // The first settlement adds 30 score and 5 recover mark, so 40 + 30 + 5 = 75; the second
        // adds nothing and reports a loss.
        Reply(GuildEventEnum.GuildCombatSettlement, ImpactProperty.Score, 30, Guild.BattleResult, 1, Guild.RecoverMark, 5);
        Reply(GuildEventEnum.GuildCombatSettlement, ImpactProperty.Score, 0, Guild.BattleResult, 0, Guild.RecoverMark, 0);
        ArenaManager.MyArenaManager.onEndBattle = null;
        Assert.Equal(new[] { PkResult.Result_Win, PkResult.Result_Lost }, results);
        Assert.Equal(75, GM.m_nMyPKScore);
        // The combat time goes from 2 to 4 over the two settlements.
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
        // The next type given here becomes the list type once a guild ranking reply arrives.
        lm.m_ListNextType = ListType.List_Challenge0;
        int updates = 0;
        // Guild updates add 1 and member updates add 10, so the total of 11 shows exactly one of
        // each.
        lm.onUpdateGuild = () => updates++;
        lm.onUpdateGuildMember = () => updates += 10;
        // The COMPARE_ID of 2 becomes the list page.
        Reply(GuildEventEnum.GetGuildRanking, Guild.COMPARE_ID, 2, Guild.GUILD_INFORDICTIONARY, World.D(0, Listed(9, "Wolves", 50)));
        Assert.Equal("Wolves", lm.m_GuildInfo.Single().m_guildName);
        Assert.Equal(2, lm.m_ListPage);
        Assert.Equal(ListType.List_Challenge0, lm.m_ListType);
        lm.m_ListNextType = ListType.List_Challenge2;
        // An empty role ranking only tips NoListPlayer: the type stays Challenge0 and no member
        // update fires.
        Reply(GuildEventEnum.GetRoleCombatRankList, Guild.ROLE_COMBAT_RANK, World.D(), Guild.COMPARE_ID, 0);
        Assert.Equal(new[] { Loc("NoListPlayer") }, World.Tips());
        Assert.Equal(ListType.List_Challenge0, lm.m_ListType);
        // A non-empty ranking sets page 1, switches to the pending Challenge2 and fires the member
        // update.
        Reply(GuildEventEnum.GetRoleCombatRankList, Guild.COMPARE_ID, 1,
            Guild.ROLE_COMBAT_RANK, World.D(0, World.D(Basic.GUILD_NAME, "Lions", ImpactProperty.RoleRank, 1, Basic.NAME, "Hero", ImpactProperty.Score, 75)));
        Assert.Equal("Hero", lm.m_RoleRankInfo.Single().roleName);
        Assert.Equal(1, lm.m_ListPage);
        Assert.Equal(ListType.List_Challenge2, lm.m_ListType);
        Assert.Equal(11, updates);
        lm.onUpdateGuild = null;
        lm.onUpdateGuildMember = null;
        // Restored so later ranking checks start from List_None.
        lm.m_ListNextType = lm.m_ListType = ListType.List_None;
    }

    static string Castle(int id, int guild, string name)
    {
        // Castle id at byte key 0, owning guild at 1 and guild name at 2.
        return "{\"hashtable\":[[{\"byte\":0}," + id + "],[{\"byte\":1}," + guild + "],[{\"byte\":2},\"" + name + "\"]]}";
    }

    static string Defender(long id, string name, int power)
    {
        // Defender role id at byte key 0, name at 2 and power at 6; the other values are fixed.
        return "{\"hashtable\":[[{\"byte\":0},{\"long\":" + id + "}],[{\"byte\":1},1],[{\"byte\":2},\"" + name + "\"],[{\"byte\":3},30],[{\"byte\":4},1],[{\"byte\":5},0],[{\"byte\":6}," + power + "]]}";
    }

    // F22, G3: the activity screen's castles button: the castle list and the war state pushed after it fill the castle rows (owner or
    // none); a castle picked asks for its defenders, shown strongest first; then the defender, opponent and castle gift replies.
    [Fact]
    public void CastlesButtonShowsTheCastlesAndAPickedCastlesDefenders()
    {
        using GameServerStandIn server = Activity(Rule(GuildEventEnum.GetGuildCastleList, "\"106\":{\"byte\":1},\"107\":true,\"45\":{\"hashtable\":[[{\"int\":0},"
                + Castle(2, -1, "") + "],[{\"int\":1}," + Castle(1, 12, "Wolves") + "]]}", Rule(GuildEventEnum.IsOpenGuildCastle, "\"107\":true,\"56\":2")),
            Rule(GuildEventEnum.GetGuildCombatDayGift, "\"90\":false,\"91\":7"),
            Rule(GuildEventEnum.GetFangshouRoleList, "\"45\":{\"hashtable\":[[{\"int\":0}," + Defender(31, "Ann", 900) + "],[{\"int\":1}," + Defender(32, "Bob", 1200) + "]]},\"107\":false"));
        GuildPKManager pk = GuildPKManager.MyManager;
        // No castle is picked before the test.
        pk.CastleID = -1;
        GuildActivityFrame act = World.Frame<GuildActivityFrame>(ID_FRAME.ID_GUILD_ACTIVITY_REAME);
        // The castle list reply pushes an IsOpenGuildCastle reply, whose "56" of 2 sets
        // CastleStatus.
        Press("GuildActivityFrame/btn_Castles");
        Sent(server, GuildEventEnum.GetGuildCastleList);
        // The reply lists castle 2 (no owner, guild -1) before castle 1 (Wolves), but the keys
        // read 1, 2, and the rows follow that order.
        Assert.Equal(new[] { 1, 2 }, pk.m_Castles.Keys);
        Assert.Equal((byte)1, pk.giftstatus);
        Assert.True(act.tabs[3].activeSelf);
        Assert.Equal(2, pk.CastleStatus);
        Assert.Equal(new[] { "Wolves", Loc("NoOwnerCastle") }, new[] { act.castleItems[0].lb_guildname.text, act.castleItems[1].lb_guildname.text });
        // Only two castles came, so the third row is hidden.
        Assert.False(act.castleItems[2].gameObject.activeSelf);
        // Picking the first row, castle 1, asks for its defenders with GUILD_MINEID 1.
        Press("GuildActivityFrame/castleItems0/btn");
        Assert.Equal(1, pk.CastleID);
        Assert.Equal(1, Sent(server, GuildEventEnum.GetFangshouRoleList).Get(Basic.GUILD_MINEID));
        // The reply has Ann (900) before Bob (1200); the list and the label put the stronger
        // first.
        Assert.Equal(new[] { "Bob", "Ann" }, pk.m_GuardianInfo.Select(p => p.m_PlayerName));
        Assert.Equal("Bob 1200\nAnn 900", act.lab_Defenders.text);
        // The defenders reply's "107" of false leaves ReachWarTime false.
        Assert.False(pk.ReachWarTime);
        int defenders = 0, opponents = 0;
        pk.DefenderStateChangedHandler = () => defenders++;
        pk.OnFightOpponentHandler = () => opponents++;
        // Each reply fires its own handler once: the defender state, then the capture.
        Reply(GuildEventEnum.SetFangshouRole, Guild.GUILD_SIGN_STATE, true);
        // The capture reply also shows the war gift, which the castle gift reply then hides.
        Reply(GuildEventEnum.IsOpenGuildCastle, GuildCastle.Castel_Caopture, true, Guild.MISSIONREWARDFLAG, 3);
        Assert.Equal(new[] { 1, 1 }, new[] { defenders, opponents });
        Assert.True(act.go_WarGift.activeSelf);
        Reply(GuildEventEnum.GetGuildCastleGift, Guild.GUILD_SIGN_STATE, true);
        Assert.False(act.go_WarGift.activeSelf);
        pk.DefenderStateChangedHandler = null;
        pk.OnFightOpponentHandler = null;
    }

    /// <summary>A boss loot reply: gift 201 (best roll 88 by Ann) with the player's roll, gift 202 unrolled, and the player's roll state.</summary>
    static string Loot(int myRoll, int self)
    {
        // Loot(0, -1) is the opening state, with no roll of the player's; Loot(57, 0) is the
        // roll's reply with the player's 57.
        return "\"70\":" + Dict("{\"dict\":[[71,201],[99," + myRoll + "],[112,88],[12,\"Ann\"]]}", "{\"dict\":[[71,202],[99,0],[112,0],[12,\"\"]]}") + ",\"113\":" + self;
    }

    // G4, F16: the activity screen's boss button opens the boss's loot rows with the best rolls; a row rolls once, and the roll's reply
    // redraws the rows; a row's icon shows its loot once the boss is beaten, else a tip.
    [Fact]
    public void BossLootRowsRollOnceAndShowTheirLoot()
    {
        using GameServerStandIn server = Activity(Rule(GuildEventEnum.GuildBossOpenUI, Loot(0, -1)), Rule(GuildEventEnum.GuildBossRandGet, Loot(57, 0)));
        Press("GuildActivityFrame/btn_Boss");
        Sent(server, GuildEventEnum.GuildBossOpenUI);
        GuildBossFrame f = World.Frame<GuildBossFrame>(ID_FRAME.ID_GUILD_BOSS_FRAME);
        Assert.True(f.bActive);
        GuildBossItem[] rows = f.items;
        // Gift 202 has a best roll of 0, which shows as "--".
        Assert.Equal(new[] { "Ann", string.Format(Loc("HighestScore"), "88"), string.Format(Loc("HighestScore"), "--") },
            new[] { rows[0].lb_playerName.text, rows[0].lb_Socre.text, rows[1].lb_Socre.text });
        Assert.True(rows[0].btn_Lottery.gameObject.activeSelf);
        // Only two gifts came, so the third row is hidden.
        Assert.False(rows[2].gameObject.activeSelf);
        // With the opening state (-1), the icon only tips that the boss is not beaten.
        Press("GuildBossFrame/items0/Icon");
        Assert.Equal(Loc("NotKillGuildBoss"), World.Tips().Last());
        Press("GuildBossFrame/items0/btn_Lottery");
        // The roll sends the row's index as a byte; the reply's state 0 hides the roll button and
        // shows the player's 57.
        Assert.Equal((byte)0, Sent(server, GuildEventEnum.GuildBossRandGet).Get(Guild.ROLL_INDEX));
        Assert.Equal(0, GM.m_Self_CallRoll);
        Assert.False(rows[0].btn_Lottery.gameObject.activeSelf);
        Assert.Equal(string.Format(Loc("MyScore"), "57"), rows[0].lb_MySocre.text);
        // After the roll reply the icon opens the bag with the gift's items 1001 and 1002.
        Press("GuildBossFrame/items0/Icon");
        BagContentFrame bag = World.Frame<BagContentFrame>(ID_FRAME.ID_BAG_CONTENT_FRAME);
        Assert.True(bag.bActive);
        Assert.Equal(new[] { 1001, 1002 }, bag.slots.Take(2).Select(s => s.contentItem.baseItem.uid));
    }

    // G5: the activity screen's hunting button: the damage ranking, five rows a page; Previous/Next; the clicked row alone is
    // highlighted (mended fault); Escape closes.
    [Fact]
    public void HuntingRankingPagesHighlightsTheClickedRowAndCloses()
    {
        // Seven hunters m0 to m6 with damage 0 to 600 in steps of 100, in rank order.
        string[] hunters = Enumerable.Range(0, 7).Select(i => "{\"dict\":[[2,{\"long\":" + i + "}],[12,\"m" + i + "\"],[114,{\"long\":" + (100 * i) + "}]]}").ToArray();
        using GameServerStandIn server = Activity(Rule(GuildEventEnum.GetGuildHuntingRank, "\"45\":" + Dict(hunters)));
        Press("GuildActivityFrame/btn_HuntingRank");
        GuildMonsterRankFrame f = World.Frame<GuildMonsterRankFrame>(ID_FRAME.ID_GUILD_MONSTER_RANK_FRAME);
        Assert.True(f.bActive);
        // Ranks count from 1, so the seventh hunter has rank 7.
        Assert.Equal(7, GM.m_GuildMonsterMemberInfo[6].m_RoleRank);
        // Five rows a page gives two pages for seven hunters.
        Assert.Equal("1/2", f.lb_PageNum.text);
        Assert.Equal("m4", f.m_UIGuildMonsterInfoItem[4].lb_RoleName.text);
        // Previous on the first page tips IsFirstPage; Next then shows m5 and m6 (damage 600 at
        // row 1) and hides the rows after them.
        World.Click(f.btn_Previous);
        World.Click(f.btn_Next);
        Assert.Equal("2/2", f.lb_PageNum.text);
        Assert.Equal(new[] { "m5", "600" }, new[] { f.m_UIGuildMonsterInfoItem[0].lb_RoleName.text, f.m_UIGuildMonsterInfoItem[1].lb_Damage.text });
        Assert.False(f.m_UIGuildMonsterInfoItem[2].gameObject.activeSelf);
        // Next on the last page tips IsLasePage.
        World.Click(f.btn_Next);
        Assert.Equal(new[] { Loc("IsFirstPage"), Loc("IsLasePage") }, World.Tips());
        // Only the clicked row's background shows.
        World.Click(f.m_UIGuildMonsterInfoItem[1]);
        Assert.Equal(new[] { false, true }, f.m_UIGuildMonsterInfoItem.Take(2).Select(r => r.spr_Bk.gameObject.activeSelf));
        World.Key(KeyCode.Escape);
        Assert.False(f.bActive);
    }

    /// <summary>A page of the guilds to challenge: Lions (77), Wolves (12); three pages.</summary>
    static string ChallengePage(int page)
    {
        // Two guilds a page: Lions (77) with rank 1 and score 500, Wolves (12) with rank 2 and
        // score 300; the page number goes at "44" and 3 at "98".
        return "\"43\":" + Dict("{\"dict\":[[6,77],[7,\"Lions\"],[72,1],[18,500]]}", "{\"dict\":[[6,12],[7,\"Wolves\"],[72,2],[18,300]]}") + ",\"44\":" + page + ",\"98\":3";
    }

    // G6, G7: the activity screen's guilds button: a page of the guilds to challenge; the own guild is refused, another challenged (here
    // refused for the day: the applying flag clears); paging asks for its page (mended fault).
    [Fact]
    public void GuildsToChallengeRefuseTheOwnChallengeAnotherAndAskForPages()
    {
        using GameServerStandIn server = Activity(Match(44, "0", GuildEventEnum.GetGuildCombatList, ChallengePage(0)),
            Match(44, "1", GuildEventEnum.GetGuildCombatList, ChallengePage(1)),
            "{\"op\":30,\"match\":{\"key\":1,\"value\":{\"byte\":49}},\"params\":{\"0\":{\"byte\":" + Lite.ErrorCode.GuildCombatNoCount + "}}}");
        // Cleared so the refusal below can be seen clearing it again after the challenge sets it.
        ArenaManager.MyArenaManager.applying = false;
        Press("GuildActivityFrame/btn_OtherGuilds");
        // The first request asks for page 0, shown as "1/3".
        Assert.Equal(0, Sent(server, GuildEventEnum.GetGuildCombatList).Get(Guild.COMPARE_ID));
        OtherGuildListFrame f = World.Frame<OtherGuildListFrame>(ID_FRAME.ID_OTHER_GUILD_LIST_FRAME);
        Assert.True(f.bActive);
        Assert.Equal("1/3", f.lb_PageNum.text);
        UIGuildInfoItem[] rows = f.m_UIGuildInfoItem;
        Assert.Equal(new[] { "Wolves", "2", "300" }, new[] { rows[1].lb_GuildName.text, rows[1].lb_Rank.text, rows[1].lb_Score.text });
        Assert.False(rows[2].gameObject.activeSelf);
        // Row 0 is the hero's own guild, which is refused with a tip and sends nothing.
        World.Click(rows[0]);
        Assert.Equal(Loc("NotCombatMyGuild"), World.Tips().Last());
        // Challenging Wolves highlights row 1, sets the target guild 12 and sends 12 at ROLE_ID.
        Press("OtherGuildListFrame/m_UIGuildInfoItem1");
        Assert.Equal(new[] { false, true }, rows.Take(2).Select(r => r.spr_Bk.gameObject.activeSelf));
        Assert.Equal(12, GM.ToGuildID);
        Assert.Equal(12L, Sent(server, GuildEventEnum.GuildCombatStart).Get(Basic.ROLE_ID));
        // The raw rule answers with the no-count code, which tips and clears applying.
        Assert.Equal(Loc("guildCombatNoCount"), World.Tips().Last());
        Assert.False(ArenaManager.MyArenaManager.applying);
        World.Click(f.btn_Previous);
        Assert.Equal(Loc("IsFirstPage"), World.Tips().Last());
        // Next sends COMPARE_ID 1, which the second Match rule answers, and the label reads 2/3.
        Press("OtherGuildListFrame/btn_Next");
        Assert.Equal(1, Sent(server, GuildEventEnum.GetGuildCombatList).Get(Guild.COMPARE_ID));
        Assert.Equal("2/3", f.lb_PageNum.text);
        World.Key(KeyCode.Escape);
        Assert.False(f.bActive);
    }

    // G8, F39: the war help closes by Escape (by its button in CoreTests); closing the blessing rules goes back to the blessing frame.
    [Fact]
    public void WarHelpAndBlessingRulesCloseByEscape()
    {
        Setup();
        // Escape closes the war help.
        GuildwarHlelpFrame help = World.Open<GuildwarHlelpFrame>(ID_FRAME.ID_GUILDWAR_HELP_FRAME);
        World.Key(KeyCode.Escape);
        Assert.False(help.bActive);
        GuildBlessingRuleFrame rules = World.Open<GuildBlessingRuleFrame>(ID_FRAME.ID_GUILD_BLESSING_RULE_FRAME);
        World.Key(KeyCode.Escape);
        Assert.False(rules.bActive);
        // Closing the blessing rules leaves the blessing frame open.
        Assert.True(World.Frame<GetGuildBlessingFrame>(ID_FRAME.ID_GET_GUILD_BLESSING_FRAME).bActive);
    }

    // F27, F30, F34, F29: the member screen's store button opens the store with level, balances, page dots, six slots and bought marks;
    // a slot's Buy goes through the buy screen, which asks the guild's store (BuyShop), and the reply marks the item bought; the countdown
    // runs and asks again at 0.
    [Fact]
    public void StoreButtonOpensTheStoreWhoseBuyScreenBuysFromTheGuildAndItsCountdownAsksAgain()
    {
        using GameServerStandIn server = OwnGuild(Rule(GuildEventEnum.GetGuildShopItem,
            "\"65\":{\"intdict\":[[1006,0],[1001,1],[1002,0],[1003,0],[1004,0],[1005,0],[1007,0]]},\"66\":3725,\"67\":3"), Rule(GuildEventEnum.BuyShop, "\"57\":300,\"69\":1006"));
        // A gem count large enough to show the label's thousands form: 12345678 shows as "12345K".
        Hero.MyHero.Gem = 12345678;
        Hero.MyHero.Gold = 500;
        Press("GuildMemberListFrame/btn_Store");
        // The item reply lists seven items in this order with 1001 bought; 3725 seconds is
        // 1:02:05, so the countdown starts "01:02:0".
        Sent(server, GuildEventEnum.GetGuildShopItem);
        GuildStoreFrame f = World.Frame<GuildStoreFrame>(ID_FRAME.ID_GUILD_STORE_FRAME);
        Assert.True(f.bActive);
        Assert.Equal(new[] { "1", "12345K", "500", "40" }, new[] { f.lab_GuildStoreLevel.text, f.lab_Gem.text, f.lab_Gold.text, f.lab_Cont.text });
        Transform dots = f.pointTemplate.transform.parent;
        // A dot named "1" exists and none named "2", matching two pages for seven items.
        Assert.NotNull(dots.Find("1"));
        Assert.Null(dots.Find("2"));
        // Six slots a page: slot 5 is filled and slot 6 is hidden; the next page holds only 1007.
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

        // The contribution is raised to 500 before buying.
        GM.dic_GuildMemberList[1].m_contribution = 500;
        Press("GuildStoreFrame/slots0/btn_Buy");
        Assert.Equal(1006, GuildStoreManage.Instance.BuyGuildStoreItemID);
        // The buy screen sends the item id 1006; the reply's 300 leaves the label at 200, marks
        // 1006 bought and resets the pending id to -1.
        Press("BuyItemFrame/btn_buy");
        Assert.Equal(1006, Sent(server, GuildEventEnum.BuyShop).Get(Guild.BUYITEM_COUNT));
        Assert.True(f.bActive);
        Assert.Equal(1, GuildStoreManage.Instance.itemisbuy[1006]);
        Assert.Equal(new[] { "200", "12345K" }, new[] { f.lab_Cont.text, f.lab_Gem.text });
        Assert.True(f.slots[0].go_Bought.activeSelf);
        Assert.Equal(-1, GuildStoreManage.Instance.BuyGuildStoreItemID);
        // A refresh hour of 0 makes the countdown run out, and within 110 ticks a second item
        // request goes out.
        GuildStoreManage.Instance.RefrehsHour = 0;
        World.Tick(110);
        Assert.Equal(2, Count(server, GuildEventEnum.GetGuildShopItem));
    }

    // F33, F32, F28: Upgrade needs an officer and a guild above the store, then confirms; Refresh confirms its cost or offers gems; the replies redraw the store.
    [Fact]
    public void StoreUpgradeAndRefreshConfirmSendAndRedrawTheStore()
    {
        using GameServerStandIn server = OwnGuild(Rule(GuildEventEnum.GetGuildShopItem, "\"65\":{\"intdict\":[[1006,0],[1001,0]]},\"66\":3725,\"67\":3"),
            Rule(GuildEventEnum.UpLevelGuildShop, "\"31\":2,\"58\":500"), Rule(GuildEventEnum.GetGuildShopRefresh, "\"65\":{\"intdict\":[[1007,0]]},\"67\":4,\"58\":450"));
        Press("GuildMemberListFrame/btn_Store");
        GuildStoreFrame f = World.Frame<GuildStoreFrame>(ID_FRAME.ID_GUILD_STORE_FRAME);
        // Duty 0 fails the officer check; with duty 2 but the store at level 2, the guild level
        // check fails.
        GM.dic_GuildMemberList[1].m_duty = 0;
        World.Click(f.btn_StoreUpgrade);
        GM.dic_GuildMemberList[1].m_duty = 2;
        GM.GuildInfo.m_shopLevel = 2;
        World.Click(f.btn_StoreUpgrade);
        Assert.Equal(new[] { Loc("NotEnoughAuthority"), Loc("NotEnoughGuildLevel") }, World.Tips());
        GM.GuildInfo.m_shopLevel = 1;
        // At store level 1 the upgrade asks for confirmation with five replace texts.
        World.Click(f.btn_StoreUpgrade);
        Assert.Equal("ShopUpgradeTip", World.Box().localize.Key);
        Assert.Equal(new[] { "2000", "1", "6", "2", "8" }, World.Box().localize.RepacleText);
        // The upgrade reply sets the store level to 2 and the guild gold to 500.
        World.Click(World.Box().btn_ok);
        Sent(server, GuildEventEnum.UpLevelGuildShop);
        World.Until(() => f.lab_GuildStoreLevel.text == "2");
        Assert.Equal(500, GM.GuildInfo.m_guildGold);

        // With 16 gems, the refresh confirmation shows 16; confirming opens the GemLack box
        // instead of sending.
        Hero.MyHero.Gem = 16;
        World.Click(f.btn_RefreshGuildStore);
        Assert.Equal(new[] { "RefreshGuildStoreItemTip", "16" }, new[] { World.Box().localize.Key, World.Box().localize.RepacleText[0] });
        World.Click(World.Box().btn_ok);
        Assert.Equal("GemLack", World.Box().localize.Key);
        World.Click(World.Box().btn_cancel);
        // With 100 gems the refresh is sent, and the reply leaves count 4, gold 450 and only item
        // 1007.
        Hero.MyHero.Gem = 100;
        World.Click(f.btn_RefreshGuildStore);
        World.Click(World.Box().btn_ok);
        Sent(server, GuildEventEnum.GetGuildShopRefresh);
        World.Until(() => GuildStoreManage.Instance.RefreshCount == 4);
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
        // Two rows for the same item 1008 with store type 9, costing 100 and 900.
        NpcStore.dic[90] = new NpcStore { id = 90, ItemId = 1008, CostType = 1, CostNum = new[] { 100 }, StoreType = 9 };
        NpcStore.dic[91] = new NpcStore { id = 91, ItemId = 1008, CostType = 1, CostNum = new[] { 900 }, StoreType = 9 };
        GuildStoreManage store = GuildStoreManage.Instance;
        store.Init();
        // Init keeps only store type 9 rows, and the guild's own rows include key 6.
        Assert.All(store.m_AllItems.Values, r => Assert.Equal(9, r.StoreType));
        Assert.Contains(6, store.m_AllItems.Keys);
        GuildStoreFrame f = StoreFrame();
        var items = new Dictionary<int, int> { { 1006, 0 }, { 1001, 0 }, { 1002, 0 }, { 1003, 0 }, { 1004, 0 }, { 1005, 0 }, { 1008, 0 } };
        // Seven items at six a page give two pages.
        Reply(GuildEventEnum.GetGuildShopItem, Guild.GUILD_SHOP_DIC, items, Guild.GUILD_SHOP_REFRESH, 60, Guild.ITEM_COUNT, 0);
        Assert.Equal(2, store.m_nPageNum);
        // Two Next calls stop at the last page, index 1, which holds only 1008.
        store.NextPage();
        store.NextPage();
        Assert.Equal(1, store.nItemPage);
        Assert.Equal(1008, store.m_CurrentPageItems.Single().baseItem.uid);

        Hero.MyHero.Gold = 500;
        // With 500 gold, buying 1008 picks row 90 (cost 100), which the gold covers, and opens the
        // buy screen.
        store.BuyItem(1008);
        Assert.Equal(90, BuyItemFrame.BuyItemID);
        Assert.Equal(1008, store.BuyGuildStoreItemID);
        Assert.True(World.Frame<BuyItemFrame>(ID_FRAME.ID_BUY_ITEM_FRAME).bActive);
        // At 50 gold the same purchase opens the GoldLack box.
        Hero.MyHero.Gold = 50;
        store.BuyItem(1008);
        Assert.Equal("GoldLack", World.Box().localize.Key);
        World.Click(World.Box().btn_cancel);
        // 1006 is refused on contribution (Setup's 40), and the box's single button opens the
        // donate frame.
        store.BuyItem(1006);
        Assert.Equal("ContributionLackTip", World.Box().localize.Key);
        World.Click(World.Box().btn_SingleOk);
        Assert.True(World.Frame<GuildDonateFrame>(ID_FRAME.ID_GUILD_DONATE_FRAME).bActive);
    }

    // F31: a slot click shows the item's tooltip; Preview dresses the dummy with a piece, a whole set or a wing (mended faults).
    [Fact]
    public void StoreSlotShowsItsTooltipAndPreviewDressesTheDummy()
    {
        Setup();
        GuildStoreFrame f = StoreFrame();
        // Four items in order: 1003, 1002, set item 9101 and wing 370100.
        var items = new Dictionary<int, int> { { 1003, 0 }, { 1002, 0 }, { 9101, 0 }, { 370100, 0 } };
        Reply(GuildEventEnum.GetGuildShopItem, Guild.GUILD_SHOP_DIC, items, Guild.GUILD_SHOP_REFRESH, 60, Guild.ITEM_COUNT, 0);
        World.Click(f.slots[0]);
        Assert.True(f.tooltip.gameObject.activeSelf);
        Assert.Same(f.slots[0].m_GuildShowItem, f.tooltip.item);
        // Slot 0's item has no preview, so the Preview button stays hidden.
        Assert.False(f.btn_Preview.gameObject.activeSelf);
        World.Click(f.slots[1]);
        Assert.True(f.btn_Preview.gameObject.activeSelf);
        // Preview of 1002 dresses the head with model 201.
        World.Click(f.btn_Preview);
        Assert.True(f.dumyPreview.gameObject.activeSelf);
        Assert.Equal(201, f.dumyPreview.DressingModels[(int)EquipPart.Head]);
        // The set dresses head 901 and body 902 and scales the dummy to 1.3.
        World.Click(f.slots[2]);
        Assert.Equal(new[] { 901, 902 }, new[] { f.dumyPreview.DressingModels[(int)EquipPart.Head], f.dumyPreview.DressingModels[(int)EquipPart.Body] });
        Assert.Equal(1.3f, f.dumyPreview.mDummyPosition.transform.localScale.x, 3);
        World.Click(f.slots[3]);
        Assert.Equal(3701, f.dumyPreview.WingID);
        // After the wing preview, pieces and sets put the hero's own wing 3801 back.
        Hero.MyHero.EquipWingModelID = 3801;
        World.Click(f.slots[1]);
        Assert.Equal(new[] { 201, 3801 }, new[] { f.dumyPreview.DressingModels[(int)EquipPart.Head], f.dumyPreview.WingID });
        World.Click(f.slots[2]);
        Assert.Equal(new[] { 901, 3801 }, new[] { f.dumyPreview.DressingModels[(int)EquipPart.Head], f.dumyPreview.WingID });
        Assert.Empty(Driver.Exceptions);
    }

    // F37, F38: the member screen's guild skill button shows the guild's skills, one of which the chairman opens; its skill button the
    // personal ones.
    [Fact]
    public void ChairmanOpensAGuildSkillFromTheMemberScreen()
    {
        using GameServerStandIn server = OwnGuild(Rule(GuildEventEnum.OpenSkill, "\"100\":3,\"101\":{\"byte\":1}"));
        RoleDataRaw role = Hero.MyHero.myRoleData;
        // Only skill 3 is in the open skills; gold 1000 is set before opening the skill frame.
        role.m_GuildOpenSkill.Clear();
        role.m_GuildOpenSkill[3] = GuildPersonalSkill.dic[3].Copy();
        GM.GuildInfo.m_guildGold = 1000;
        Press("GuildMemberListFrame/btn_GuildSkill");
        GuildSkillFrame f = World.Frame<GuildSkillFrame>(ID_FRAME.ID_GUILD_SKILL_FRAME);
        Assert.Equal(new[] { "guildGroupskill", Loc("GuildSkillName3") }, new[] { f.lb_skilldes.Key, f.lb_title.text });
        // Confirming sends OpenSkill with type byte 2, and the reply opens skill 3.
        World.Click(f.btn_studyorlearn);
        World.Click(World.Box().btn_ok);
        ReceivedRequest open = Sent(server, GuildEventEnum.OpenSkill);
        Assert.Equal(new object[] { 3, (byte)2 }, new[] { open.Get(GuildSkill.GUILD_SKILL_ID), open.Get(GuildSkill.GUILD_SKILL_TYPE) });
        World.Until(() => role.m_GuildOpenSkill[3].m_bOpened);
        Press("GuildSkillFrame/btn_Close");
        // The member screen's skill button shows the same frame with the personal skills key.
        Press("GuildMemberListFrame/btn_Skill");
        Assert.Equal("guildPersonalskill", f.lb_skilldes.Key);
    }

    // F37, F38: the skill frame shows a skill's costs; Study and Learn confirm and check the balance (the last level costs too: mended fault), then send; the reply raises the level.
    [Fact]
    public void SkillFrameChecksTheBalanceSendsAndTheReplyRaisesTheLevel()
    {
        using GameServerStandIn server = World.Online(Rule(GuildEventEnum.UpLevelSkill, "\"100\":1,\"101\":{\"byte\":1},\"102\":5"));
        // The offline guild data is laid over the online session, so the hero has contribution 40.
        FillGuild();
        GuildSkillManager skills = GuildSkillManager.MyGuildSkillManager;
        RoleDataRaw role = Hero.MyHero.myRoleData;
        role.m_GuildTrainning.Clear();
        role.m_GuildTrainning[1] = GuildPersonalSkill.dic[1].Copy();
        role.m_GuildTrainning[2] = GuildPersonalSkill.dic[2].Copy();
        role.m_GuildOpenSkill.Clear();
        role.m_GuildOpenSkill[3] = GuildPersonalSkill.dic[3].Copy();
        // oneSkill lists the two training skills; skill 1 is not opened, so it reads Study at cost
        // 100.
        skills.SkillType = GuildSkillType.oneSkill;
        GuildSkillFrame f = World.Frame<GuildSkillFrame>(ID_FRAME.ID_GUILD_SKILL_FRAME);
        World.Open<GuildSkillFrame>(ID_FRAME.ID_GUILD_SKILL_FRAME);
        Assert.Equal(2, f.contentpanel.Childs.Count(c => c.activeSelf));
        Assert.Equal(new[] { Loc("GuildSkillOpenTip"), Loc("Study"), "100" }, new[] { f.lb_currentskill.text, f.lb_studyorlearn.text, f.lb_currentcost.text });
        World.Click(f.btn_studyorlearn);
        Assert.Equal("IsOpenGuildSkill", World.Box().localize.Key);
        // Confirming with 40 contribution against the cost of 100 gives a tip and sends nothing.
        World.Click(World.Box().btn_ok);
        GuildPersonalSkill first = role.m_GuildTrainning[1];
        // Opened at level 4, it reads Learning at cost 350, and the same tip follows.
        first.m_bOpened = true;
        first.Level = 4;
        f.Initialize();
        Assert.Equal(new[] { Loc("Learning"), "350" }, new[] { f.lb_studyorlearn.text, f.lb_currentcost.text });
        World.Click(f.btn_studyorlearn);
        Assert.Equal("IsLearnGuildSkill", World.Box().localize.Key);
        World.Click(World.Box().btn_ok);
        Assert.Equal(new[] { Loc("NotEnoughGuildContribution"), Loc("NotEnoughGuildContribution") }, World.Tips());
        // Neither refusal sent an upgrade or open request.
        Assert.Equal(0, Count(server, GuildEventEnum.UpLevelSkill) + Count(server, GuildEventEnum.OpenSkill));

        // With 400 contribution the learn is sent; the reply's level 5 is the last, so the button
        // hides.
        GM.dic_GuildMemberList[1].m_contribution = 400;
        World.Click(f.btn_studyorlearn);
        World.Click(World.Box().btn_ok);
        ReceivedRequest up = Sent(server, GuildEventEnum.UpLevelSkill);
        Assert.Equal(new object[] { 1, (byte)1 }, new[] { up.Get(GuildSkill.GUILD_SKILL_ID), up.Get(GuildSkill.GUILD_SKILL_TYPE) });
        World.Until(() => first.Level == 5);
        World.Tick();
        Assert.False(f.btn_studyorlearn.gameObject.activeSelf);

        // For allSkill, a hero who is no longer chairman gets the NoOperateRight tip.
        skills.SkillType = GuildSkillType.allSkill;
        GM.GuildInfo.m_guildChairman = "Ann";
        f.Initialize();
        World.Click(f.btn_studyorlearn);
        Assert.Equal(Loc("NoOperateRight"), World.Tips().Last());
        // Restored for the skill frame's later users.
        skills.SkillType = GuildSkillType.oneSkill;
    }
}
