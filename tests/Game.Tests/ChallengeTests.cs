// Area I: challenge modes, arena, mines, world boss and the multiplayer ready check.
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using LocalTimeAdjustment;
using UnityEngine;
using Xunit;

public class ChallengeTests
{
    const string Info = """{ "op": 80, "params": { "0": 4, "1": 7, "2": {"int[]":[-1,3,0]}, "3": {"int[]":[12,20,0]}, "4": {"int[]":[5,-1,-1]}, "5": {"int[]":[40,0,0]}, "6": true } }""";

    static int Count(GameServerStandIn s, byte op)
    {
        return s.Requests.Count(r => r.Kind == RequestKind.Operation && r.Code == op);
    }

    static void Until(Func<bool> done)
    {
        Assert.True(Driver.TickUntil(done, 500, 5));
    }

    static MessageBox Box()
    {
        return UnityEngine.Object.FindObjectOfType<MessageBox>();
    }

    static bool Shown(ID_FRAME id)
    {
        return CommonUIManager.Instance.ShownFrames.Contains(id);
    }

    static void HasTip(string key)
    {
        World.Tick(2);
        Assert.Contains(Localization.Localize(key), World.Tips());
    }

    static ChallengeFrame OpenChallenge(GameServerStandIn server)
    {
        CommonUIManager.Instance.ShowUI(ID_FRAME.ID_CHALLENGE_FRAME);
        var f = World.Frame<ChallengeFrame>(ID_FRAME.ID_CHALLENGE_FRAME);
        Assert.False(f.gameObject.activeSelf);
        World.Request(server, 80);
        Until(() => f.gameObject.activeSelf);
        return f;
    }

    // I1: open -> info request, hidden until the reply; tabs by level; a tab shows its mode
    [Fact]
    public void ChallengeScreenShowsTheModesTheReplyGives()
    {
        var server = World.Online(Info);
        Hero.MyHero.Level = 30;
        var f = OpenChallenge(server);
        Assert.True(f.btn_Menus[1].gameObject.activeSelf);
        Assert.False(f.btn_Menus[2].gameObject.activeSelf);
        Assert.Equal("Challenge_Trial", f.loc_CurTitle.Key);
        Assert.Equal(">1000", f.lb_MyRank.text);
        Assert.Equal(new[] { "4" }, f.toNum.RepacleText);
        Assert.Equal(new[] { "7" }, f.loc_TodayRecord.RepacleText);
        Assert.Equal(new[] { "12" }, f.loc_HistoryRecord.RepacleText);
        Assert.Equal(new[] { "5" }, f.loc_Jump.RepacleText);
        World.Click(f.btn_Menus[1]);
        Assert.Equal("Challenge_Tower", f.loc_CurTitle.Key);
        Assert.Equal(new[] { "30" }, f.loc_CurLV.RepacleText);
        Assert.Equal("3", f.lb_MyRank.text);
        Assert.Equal(new[] { "20" }, f.loc_HistoryRecord.RepacleText);
        Assert.True(f.sp_RedSprites[1].enabled && !f.sp_RedSprites[0].enabled);
        server.Stop();
    }

    // I1: a mode in progress keeps only its own tab
    [Fact]
    public void ChallengeInProgressShowsOnlyItsTab()
    {
        var server = World.Online(Info.Replace("\"6\": true", "\"6\": true, \"8\": 2"));
        var f = OpenChallenge(server);
        Assert.True(f.btn_Menus[2].gameObject.activeSelf);
        Assert.False(f.btn_Menus[0].gameObject.activeSelf);
        Assert.Equal("Challenge_Abyss", f.loc_CurTitle.Key);
        server.Stop();
    }

    // I2: Skip -> tip, dialog, jump request; skip target reached -> tip; Double once; Start -> all closed
    [Fact]
    public void ChallengeSkipDoubleAndStart()
    {
        var server = World.Online(Info + """,{ "op": 82, "params": { "0": 5 } }, { "op": 83 }, { "op": 81, "params": { "0": 1 } }""");
        var f = OpenChallenge(server);
        World.Click(f.btn_Skip);
        Assert.True(f.go_SkipTip.activeSelf);
        Assert.Equal(new[] { "5" }, f.loc_SkipNum.RepacleText);
        Assert.Equal(new[] { "+40" }, f.loc_Reward.RepacleText);
        World.Key(KeyCode.Escape);
        Assert.False(f.go_SkipTip.activeSelf);
        Assert.True(f.gameObject.activeSelf);
        World.Click(f.btn_Skip);
        World.Click(f.btn_OK);
        Assert.False(f.go_SkipTip.activeSelf);
        Assert.Equal("SkipTip", Box().localize.Key);
        World.Click(Box().btn_ok);
        Assert.Equal((byte)0, World.Request(server, 82).Get(0));
        Until(() => CopyManager.MyCopyManager.m_nCurrentTurn == 5);
        World.Click(f.btn_Skip);
        Assert.False(f.go_SkipTip.activeSelf);
        HasTip("ChallengeJumpNoNeed");

        World.Click(f.btn_DoubleAward);
        World.Request(server, 83);
        Until(() => CopyManager.MyCopyManager.IsOpenMultiRward);
        World.Click(f.btn_SkipDouble);
        World.Tick(20);
        Assert.Equal(1, Count(server, 83));

        World.Click(f.btn_Start);
        var start = World.Request(server, 81);
        Assert.Equal((byte)0, start.Get(0));
        Assert.Equal(false, start.Get(1));
        Assert.Equal(5001, start.Get(2));
        Until(() => !f.gameObject.activeSelf);
        Assert.True(CopyManager.MyCopyManager.m_bIsInChallenge);
        Assert.Empty(CommonUIManager.Instance.ShownFrames);
        server.Stop();
    }

    // I3, I6: List -> ranking request; reply -> list screen with a row per player; Rules -> rules screen; close
    [Fact]
    public void ChallengeListAndRules()
    {
        var server = World.Online(Info + """,{ "op": 89, "params": { "2": {"long[]":[7,8]}, "3": {"string[]":["Ann","Bob"]}, "4": {"int[]":[30,25]}, "6": {"int[]":[40,33]} } }""");
        var f = OpenChallenge(server);
        var list = World.Frame<ChallengeListFrame>(ID_FRAME.ID_CHALLENG_LIST_FRAME);
        World.Click(f.btn_List);
        var req = World.Request(server, 89);
        Assert.Equal((byte)3, req.Get(0));
        Until(() => Shown(ID_FRAME.ID_CHALLENG_LIST_FRAME));
        Assert.Equal("Challenge_Trial", list.loc_Title.Key);
        Assert.Equal(2, list.dyPannel.Childs.Count);
        var row = list.dyPannel.Childs[1].GetComponent<UIChalengeListSlot>();
        Assert.Equal(new[] { "2", "Bob", "25", "33" }, new[] { row.lb_Index.text, row.lb_Name.text, row.lb_Level.text, row.lb_Record.text });
        World.Tick();
        World.Click(list.btn_Close);
        Assert.False(list.gameObject.activeSelf);
        Assert.True(Shown(ID_FRAME.ID_CHALLENGE_FRAME));
        World.Request(server, 80);
        Until(() => f.gameObject.activeSelf);
        World.Click(f.btn_Ruler);
        Assert.Equal(new[] { ID_FRAME.ID_CHALLENGE_DES_FRAME }, CommonUIManager.Instance.ShownFrames);
        server.Stop();
    }

    // I5, I6: rules and list screens close by their button and by the back key
    [Fact]
    public void RulesAndListScreensCloseByButtonAndBackKey()
    {
        World.Boot();
        var des = World.Open<ChallengeDesFrame>(ID_FRAME.ID_CHALLENGE_DES_FRAME);
        World.Click(des.btn_Close);
        Assert.False(des.gameObject.activeSelf);
        World.Open<ChallengeDesFrame>(ID_FRAME.ID_CHALLENGE_DES_FRAME);
        World.Key(KeyCode.Escape);
        Assert.False(des.gameObject.activeSelf);
        CopyManager.MyCopyManager.SetChallengePlayerList(new List<ChallengePlayerInfo>());
        var list = World.Open<ChallengeListFrame>(ID_FRAME.ID_CHALLENG_LIST_FRAME);
        Assert.Empty(list.dyPannel.Childs);
        World.Key(KeyCode.Escape);
        Assert.Empty(CommonUIManager.Instance.ShownFrames);
    }

    // I4: Exchange -> store of NPC 1010's page-0 goods; medal label follows the hero; close and back key close all
    [Fact]
    public void ChallengeExchangeMedalsAndClose()
    {
        var server = World.Online(Info);
        Hero.MyHero.CourageMedal = 0;
        var f = OpenChallenge(server);
        Hero.MyHero.CourageMedal = 66;
        Assert.Equal("66", f.lb_Courange.text);
        World.Click(f.btn_Exchange);
        var store = World.Frame<StoreFrame>(ID_FRAME.ID_STORE_FRAME);
        Assert.True(Shown(ID_FRAME.ID_STORE_FRAME));
        Assert.Equal(1010, store.m_NpcId);
        Assert.Equal(new[] { 1004, 1005 }, store.m_Items.Select(i => i.ItemID));
        Assert.Equal(new[] { 200, 500 }, store.m_Items.Select(i => i.ItemCost));
        OpenChallenge(server);
        World.Click(f.btn_Close);
        Assert.Empty(CommonUIManager.Instance.ShownFrames);
        OpenChallenge(server);
        World.Key(KeyCode.Escape);
        Assert.Empty(CommonUIManager.Instance.ShownFrames);
        server.Stop();
    }

    // I7: a won round -> sound and rewards; auto mode closes after 15 s and asks the next round
    [Fact]
    public void RoundWonShowsRewardsAndAutoModeGoesOn()
    {
        var server = World.Online("""{ "op": 84, "params": { "0": 3 }, "events": [{ "code": 80, "params": { "0": 120, "1": 15, "2": 30, "4": 3 } }] }""");
        var win = World.Frame<ChallengeWinFrame>(ID_FRAME.ID_CHALLENGE_WIN_FRAME);
        var row = win.lb_GemNum.transform.parent.gameObject;
        var cm = CopyManager.MyCopyManager;
        cm.m_bAutoChallenge = true;
        cm.IsOpenMultiRward = true;
        cm.m_nCurrentChallenge = 0;
        cm.m_nCurrentTurn = 2;
        Hero.LastSoundID = 0;
        cm.ApplyStartRound();
        Assert.Equal(3, World.Request(server, 84).Get(1));
        Until(() => Shown(ID_FRAME.ID_CHALLENGE_WIN_FRAME));
        Assert.Equal(215, Hero.LastSoundID);
        Assert.Equal(new[] { "120", "15", "30" }, new[] { win.lb_Exp.text, win.lb_Courage.text, win.lb_PoValue.text });
        Assert.False(row.activeSelf);
        Assert.True(win.lb_MultiReward.gameObject.activeSelf);
        World.Tick(700);
        Assert.Equal(1, Count(server, 84));
        Until(() => Count(server, 84) == 2);
        Assert.Equal(4, World.Request(server, 84).Get(1));
        cm.m_bAutoChallenge = false;
        cm.IsOpenMultiRward = false;
        server.Stop();
    }

    static PlayerController HeroController()
    {
        var c = new GameObject("hero").AddComponent<PlayerController>();
        Hero.MyHero.m_Controller = c;
        return c;
    }

    // I8, I9: rank PK -> buff panel; Reset -> new roll and its cost; Start -> countdown, fight after 3 s; End -> leave
    [Fact]
    public void RankFightPanelResetStartAndEnd()
    {
        var server = World.Online("""{ "op": 91, "params": { "0": 20 } }, { "op": 92 }""");
        var hero = HeroController();
        var am = ArenaManager.MyArenaManager;
        am.m_PkType = PKType.PK_Rank;
        am.AddSlotCost = 0;
        var f = World.Open<FightAttrAddFrame>(ID_FRAME.ID_FIGHT_ATTR_ADD_FRAME);
        Assert.True(f.go_trr.activeSelf && f.go_HPRecover.activeSelf && am.bcantmove);
        Assert.Equal(Localization.Localize("Not"), f.lb_cost.text);
        World.Click(f.btn_Reset);
        World.Request(server, 91);
        Until(() => f.lb_cost.text == "20");
        Assert.False(Shown(ID_FRAME.ID_TOURNAMENT_STATUS));
        World.Click(f.btn_start);
        Assert.False(f.go_trr.activeSelf);
        var status = World.Frame<TournamentStatusFrame>(ID_FRAME.ID_TOURNAMENT_STATUS);
        Assert.True(Shown(ID_FRAME.ID_TOURNAMENT_STATUS) && Shown(ID_FRAME.ID_FIGHT_ATTR_ADD_FRAME));
        Assert.Equal("3", status.lb_Count.text);
        World.Tick(60);
        Assert.Equal("2", status.lb_Count.text);
        Assert.False(hero.m_PKBegin);
        World.Tick(100);
        Assert.True(hero.m_PKBegin);
        World.Click(f.btn_end);
        Assert.Equal((byte)PKType.PK_Rank, World.Request(server, 92).Get(0));
        Until(() => !f.gameObject.activeSelf);
        Assert.Equal(PKType.PK_None, am.m_PkType);
        server.Stop();
    }

    // I8, I16: the opponents' reply opens the fight's scene with the opponent placed; a guild fight skips the buffs and starts after the countdown
    [Fact]
    public void GuildFightPlacesTheOpponentAndStartsAfterTheCountdown()
    {
        string g = ((int)Lite.Guild.GuildEventEnum.GuildCombatStart).ToString();
        var server = World.Online("{ \"op\": 30, \"match\": {\"key\":1,\"value\":{\"byte\":" + g + "}}, \"params\": { \"0\": {\"byte\":0}, \"1\": {\"byte\":" + g + "}, \"2\": {\"long\":77} } },"
            + """{ "op": 90, "params": { "0": {"long[]":[77]}, "1": {"string[]":["Foe"]}, "5": 100, "6": {"int[]":[300]} } }, { "op": 92 }""");
        var am = ArenaManager.MyArenaManager;
        am.applying = false;
        GuildManager.Instance.ApplySatrtGuildPK(77);
        var req = World.Request(server, 90);
        Assert.Equal((byte)PKType.PK_Guild, req.Get(0));
        Assert.Equal(new long[] { 77 }, req.Get(1));
        Until(() => Shown(ID_FRAME.ID_FIGHT_ATTR_ADD_FRAME));
        Assert.Equal("GuildWar", Application.loadedLevelName);
        Health foe = am.RankOpponents.Single().GetComponent<Health>();
        Assert.Equal(new[] { 300, 300 }, new[] { foe.health, foe.maxHealth });
        Assert.Equal("Foe", foe.name);
        Assert.False(World.Frame<FightAttrAddFrame>(ID_FRAME.ID_FIGHT_ATTR_ADD_FRAME).go_trr.activeSelf);
        Assert.True(Shown(ID_FRAME.ID_TOURNAMENT_STATUS));
        Assert.False(foe.gameObject.activeSelf);
        World.Tick(160);
        PlayerController hero = Hero.MyHero.m_Controller;
        Assert.True(hero.m_PKBegin);
        Assert.True(foe.gameObject.activeSelf);
        int hp = hero.m_MainHealth.health;
        Until(() => hero.m_MainHealth.health < hp);
        foe.m_Attacker = hero.gameObject;
        foe.OnDamage(300, Vector3.forward, 0, 2, 0, 0, 0);
        Assert.Equal((byte)PKType.PK_Guild, World.Request(server, 92).Get(0));
        Until(() => Application.loadedLevelName == CopyManager.CityScene);
        Assert.True(Hero.MyHero.InCity);
        server.Stop();
    }

    // I10: fight time left; record -> dialog first, then the button toggles
    [Fact]
    public void FightPanelTimeAndRecordButton()
    {
        World.Boot();
        var am = ArenaManager.MyArenaManager;
        am.m_PkType = PKType.PK_Rank;
        am.m_PKEndTime = null;
        var f = World.Open<FightAttrAddFrame>(ID_FRAME.ID_FIGHT_ATTR_ADD_FRAME);
        Assert.Equal("01:40", f.lb_Time.text);
        am.m_PKEndTime = Localtimeadjustment.Now.AddSeconds(75.9);
        World.Tick();
        Assert.Equal("01:15", f.lb_Time.text);
        am.m_PKEndTime = null;
        var sprite = f.btn_StartREC.transform.Find("sprite").GetComponent<UISprite>();
        f.btn_StartREC.gameObject.SetActive(true);
        World.Click(f.btn_StartREC);
        var box = Box();
        Assert.Equal("Do not record more than 3 minute!!!", box.localize.Key);
        World.Click(box.btn_ok);
        Assert.Equal("tingzhi", sprite.spriteName);
        Assert.False(box.gameObject.activeSelf);
        World.Click(f.btn_StartREC);
        Assert.Equal("kaishi", sprite.spriteName);
        Assert.False(box.gameObject.activeSelf);
    }

    // I11: opening the buff list scrolls it back to its top
    [Fact]
    public void BuffListOpensAtItsTop()
    {
        World.Boot();
        var p = World.Frame<FightAttrBuffFrame>(ID_FRAME.ID_FIGHT_ATTR_BUFF_FRAME).curDragPannel;
        p.MoveRelative(new Vector3(0, 70, 0));
        World.Open<FightAttrBuffFrame>(ID_FRAME.ID_FIGHT_ATTR_BUFF_FRAME);
        Assert.Equal(-100f, p.transform.localPosition.y, 3);
    }

    // I12, I14: open -> rows, rank, score, gift state; drag up or down -> next or previous page
    [Fact]
    public void HeroRankingShowsItsPageAndPagesOnDrag()
    {
        var server = World.Online("""{ "op": 94, "params": { "0": 1, "1": {"int[]":[11,12]}, "2": {"string[]":["Ann","Bob"]}, "3": {"int[]":[900,850]}, "4": 5, "5": 1200, "6": 1 } }""");
        var am = ArenaManager.MyArenaManager;
        am.m_RankChallengePlayer.Clear();
        am.m_nRankPage = am.m_nMyRank = am.m_nRankScore = 0;
        am.m_RankGift = GiftStatus.Gift_None;
        var f = World.Open<HeroListFrame>(ID_FRAME.ID_HERO_LIST_FRAME);
        Assert.False(f.slots[0].gameObject.activeSelf);
        Assert.Equal("--", f.lb_CurRank.text);
        Assert.Equal("--", f.lb_FightScore.text);
        Assert.True(f.ws_Obtain.Gray);
        Driver.Drag(f.rankPannel.gameObject, new Vector2(0, 10));
        Assert.Equal(1, World.Request(server, 94).Get(0));
        Until(() => f.slots[1].gameObject.activeSelf);
        Assert.Equal(new[] { "12", "Bob", "850" }, f.slots[1].lb_cols.Take(3).Select(l => l.text));
        Assert.False(f.slots[2].gameObject.activeSelf);
        Assert.Equal("5", f.lb_CurRank.text);
        Assert.Equal("1200", f.lb_FightScore.text);
        Assert.False(f.ws_Obtain.Gray);
        Assert.Equal("Obtain", f.loc_Obtain.Key);
        Driver.Drag(f.rankPannel.gameObject, new Vector2(0, -10));
        Until(() => Count(server, 94) == 2);
        Assert.Equal(0, server.Requests.Last(r => r.Code == 94).Get(0));
        server.Stop();
    }

    // I13, I15: Obtain -> gift claim, shown claimed; award list of ArenaWard rows; close and back keys
    [Fact]
    public void HeroRankingGiftAwardListAndClose()
    {
        var server = World.Online("""{ "op": 93, "params": { "1": 2 } }""");
        var am = ArenaManager.MyArenaManager;
        am.m_RankChallengePlayer.Clear();
        am.m_RankGift = GiftStatus.Gift_CanGet;
        var f = World.Open<HeroListFrame>(ID_FRAME.ID_HERO_LIST_FRAME);
        World.Click(f.btn_Obtain);
        var req = World.Request(server, 93);
        Assert.Equal((byte)2, req.Get(0));
        Assert.Equal(0, req.Get(1));
        Until(() => f.loc_Obtain.Key == "Obtained");
        Assert.True(f.ws_Obtain.Gray);
        var award = World.Frame<SimpleRankFrame>(ID_FRAME.ID_BRAVEMAN_RANK_AWARD_FRAME);
        World.Click(f.btn_CheckAward);
        Assert.Equal(4, award.dyContentPanel.Childs.Count);
        var row = award.dyContentPanel.Childs[1].GetComponent<UISimpleRankElement>();
        Assert.Equal(new[] { "2-3", "300", "50" }, new[] { row.lb_Rank.text, row.lb_Medal.text, row.lb_Gem.text });
        World.Tick();
        World.Click(award.btn_CloseWindow);
        Assert.Empty(award.dyContentPanel.Childs);
        Assert.Equal(new[] { ID_FRAME.ID_HERO_LIST_FRAME }, CommonUIManager.Instance.ShownFrames);
        World.Click(f.btn_close);
        Assert.Empty(CommonUIManager.Instance.ShownFrames);
        World.Open<SimpleRankFrame>(ID_FRAME.ID_BRAVEMAN_RANK_AWARD_FRAME);
        World.Key(KeyCode.Escape);
        Assert.Empty(CommonUIManager.Instance.ShownFrames);
        World.Open<HeroListFrame>(ID_FRAME.ID_HERO_LIST_FRAME);
        World.Key(KeyCode.Escape);
        Assert.Empty(CommonUIManager.Instance.ShownFrames);
        server.Stop();
    }

    // I16, I17: the fight bars follow the opponent's and the hero's state
    [Fact]
    public void FightBarsFollowOpponentAndHero()
    {
        World.Boot();
        var am = ArenaManager.MyArenaManager;
        var foe = new GameObject("foe").AddComponent<Health>();
        foe.health = 30;
        foe.maxHealth = 120;
        am.RankOpponents.Clear();
        am.RankOpponents.Add(foe.gameObject);
        am.m_MultiOpponents.Clear();
        am.m_MultiOpponents.Add(new RoleDataRaw { RoleName = "Foe", IconName = "icon_foe" });
        Hero.MyHero.Name = "Me";
        Hero.MyHero.IconName = "icon_me";
        Hero.MyHero.MaxHP = 200;
        Hero.MyHero.HP = 50;
        Hero.MyHero.MaxMP = 40;
        Hero.MyHero.MP = 30;
        Hero.MyHero.Level = 12;
        var bar = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/UIPKEnermy"))).GetComponent<UIPKEnermy>();
        var me = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/UIPKHero"))).GetComponent<UIPKHero>();
        World.Tick();
        Assert.Equal("Foe", bar.lb_Name.text);
        Assert.Equal("icon_foe", bar.sp_Enermy.spriteName);
        Assert.Equal(0.25f, bar.sd_Blood.value);
        Assert.Equal(new[] { "Me", "icon_me", "12" }, new[] { me.lb_Name.text, me.sp_Hero.spriteName, me.lb_LV.text });
        Assert.Equal(0.25f, me.sd_Blood.value);
        Assert.Equal(0.75f, me.sd_MP.value);
        foe.health = 60;
        Hero.MyHero.HP = 100;
        World.Tick();
        Assert.Equal(0.5f, bar.sd_Blood.value);
        Assert.Equal(0.5f, me.sd_Blood.value);
        am.RankOpponents.Clear();
        World.Tick();
        Assert.False(bar.go_Root.activeSelf);
    }

    static string T(double minutes)
    {
        return Localtimeadjustment.Now.AddMinutes(minutes).ToString("yyyy-MM-dd HH:mm:ss");
    }

    // Mine page 3: an empty gem mine, the hero's medium gold mine (dug 100 min ago), another's high spirit mine (protected 1 h).
    static GameServerStandIn MineServer(string more)
    {
        var server = World.Online();
        Driver.TickUntil(() => false, 350, 1); // the main screen asks the server's time for its first 6 s
        Hero.MyHero.myRoleData.mVIPLevel = 0;
        server.SetReplies(World.LoginReplies($$"""
            { "op": 95, "params": { "0": 3, "1": {"int[]":[2563,2563,2563]}, "2": {"long[]":[-1,4294967297,77]},
              "3": {"string[]":["","Hero","Other"]}, "4": {"int[]":[0,1,2]}, "5": {"int[]":[2,1,3]},
              "7": {"string[]":["","{{T(-120)}}","{{T(-60)}}"]}, "8": {"string[]":["","","{{T(60)}}"]}, "11": {"int[]":[5,6,7]},
              "12": {"string[]":["","{{T(-180)}}",""]}, "13": {"string[]":["","{{T(-100)}}",""]}, "14": 1, "15": 0 } }
            """ + more));
        MineManager.MyMineManager.Clean();
        MineManager.MyMineManager.ApplyAll();
        World.Request(server, 95);
        Until(() => MineManager.MyMineManager.MyMine != null);
        return server;
    }

    // I18, I21: mine page -> states, time left, protection, yield; buy a rob, refresh, observe, left yield; callbacks
    [Fact]
    public void MinePageStatesAndManagerRequests()
    {
        var mm = MineManager.MyMineManager;
        int pages = 0;
        mm.onRefreshPage = () => pages++;
        var server = MineServer("""
            ,{ "op": 96 }, { "op": 97 }, { "op": 208 },
            { "event": 138, "match": { "key": 2, "value": {"byte":25} }, "events": [{ "code": 82, "params": { "15": 1 } }] }
            """);
        Assert.Equal(1, pages);
        var m = mm.m_MineArea;
        Assert.Equal(new[] { MineState.Mine_None, MineState.Mine_Mine_Digging, MineState.Mine_Other }, m.Take(3).Select(x => x.m_State));
        Assert.Same(m[1], mm.MyMine);
        Assert.InRange(m[1].LeftTime().TotalMinutes, 359, 360);
        Assert.InRange(m[2].ProtectdTimeLeft().TotalMinutes, 59, 60);
        Assert.Equal(500, m[1].GetAward());
        Assert.Equal(250, mm.GetResultAward("Hero"));
        Assert.Equal(480, m[2].GetAwardEachHour());
        Assert.Equal(0, m[2].GetAward());
        Assert.Equal(2, mm.GetCanRobTime());
        Hero.MyHero.Gem = 60;
        mm.ApplyBuyRobTime();
        Assert.Equal((byte)25, World.Raised(server, 138).Get(2));
        Until(() => mm.BuyRobTime == 1 && pages == 2);
        mm.ApplyBuyRobTime();
        HasTip("NotEnoughBuyRobTime");
        mm.ApplyRefreshPage();
        World.Request(server, 96);
        mm.ApplyObserv();
        var observe = World.Request(server, 97);
        Assert.Equal(new object[] { 2563, 3 }, new[] { observe.Get(0), observe.Get(1) });
        mm.m_nMyGold = 40;
        mm.ApplyGetLeftAward();
        Assert.Equal((byte)1, World.Request(server, 208).Get(0));
        Assert.Equal(0, mm.m_nMyGold);
        server.Stop();
    }

    // I19: rob or occupy -> rob and gem checks, sidekick picker; enter -> take request; a holder to beat -> fight asked
    [Fact]
    public void RobAMineThroughTheSidekickPicker()
    {
        var server = MineServer("""
            ,{ "op": 212, "params": { "0": {"long[]":[501]}, "1": {"string[]":["Pet"]} } },
            { "op": 98, "params": { "18": {"long":77} } }
            """);
        var mm = MineManager.MyMineManager;
        var other = mm.m_MineArea[2];
        mm.RobTime = 3;
        other.ApplyRob();
        HasTip("NotEnoughRobTime");
        Hero.MyHero.Gem = 0;
        mm.m_MineArea[0].ApplyOccupy();
        HasTip("NotEnoughGem");
        mm.RobTime = 1;
        mm.MyMine.ApplyRob();
        other.ApplyRob();
        World.Request(server, 212);
        Until(() => Shown(ID_FRAME.ID_SIDEKICK_FRAME));
        Assert.Equal(1, Count(server, 212));
        Assert.Equal("Pet", SidekickManager.MyManager.m_Sidekicks[0].RoleName);
        SidekickManager.MyManager.ClickEnter(501);
        var take = World.Request(server, 98);
        Assert.Equal(new object[] { 3, 2, 501L }, new[] { take.Get(0), take.Get(1), take.Get(2) });
        var fight = World.Request(server, 90);
        Assert.Equal((byte)PKType.PK_Mine, fight.Get(0));
        Assert.Equal(new long[] { 77 }, fight.Get(1));
        server.Stop();
    }

    // I20: dig -> yield collected, refused again within 120 min; give up -> request, the mine is free again
    [Fact]
    public void DigThenGiveUpTheHerosMine()
    {
        var server = MineServer(""",{ "op": 208 }, { "op": 99 }""");
        var mm = MineManager.MyMineManager;
        var mine = mm.MyMine;
        mm.ApplyGetMyAward();
        Assert.Equal((byte)0, World.Request(server, 208).Get(0));
        Assert.Equal(0, mine.GetAward());
        mm.ApplyGetMyAward();
        HasTip("NotEnoughOccupyTime");
        Assert.Equal(1, Count(server, 208));
        mine.ApplyRecoverMine();
        World.Request(server, 99);
        Assert.Equal(MineState.Mine_None, mine.m_State);
        server.Stop();
    }

    // I22, I23: mine detail -> speed, holder, title, buttons; yield and time left; Rob / Dig / GiveUp -> request, close
    [Fact]
    public void MineDetailShowsAMineAndActsOnIt()
    {
        var server = MineServer(""",{ "op": 212 }, { "op": 208 }, { "op": 99 }""");
        var m = MineManager.MyMineManager.m_MineArea;
        var f = World.Open<MineDesFrame>(ID_FRAME.ID_MINE_DES_FRAME);
        f.Mine = m[2];
        Assert.Equal(new[] { "480" }, f.loc_Speed.RepacleText);
        Assert.Equal(new[] { "Other", "SuperMine", "robMine" }, new[] { f.lb_PlayerName.text, f.loc_Title.Key, f.loc_OneBtn.Key });
        Assert.True(f.btn_Rob.gameObject.activeSelf && !f.btn_Dig.gameObject.activeSelf && !f.btn_GiveUp.gameObject.activeSelf);
        World.Tick();
        Assert.Equal(Localization.Localize("NoHave"), f.lb_Amout.text);
        Assert.Matches(@"^(07:00:00|06:59:\d\d)$", f.lb_time.text);
        World.Click(f.btn_Rob);
        World.Request(server, 212);
        Assert.False(f.gameObject.activeSelf);
        Until(() => Shown(ID_FRAME.ID_SIDEKICK_FRAME));
        World.Open<MineDesFrame>(ID_FRAME.ID_MINE_DES_FRAME).Mine = m[1];
        Assert.Equal(new[] { "Hero", "NormalMine" }, new[] { f.lb_PlayerName.text, f.loc_Title.Key });
        Assert.True(!f.btn_Rob.gameObject.activeSelf && f.btn_Dig.gameObject.activeSelf && f.btn_GiveUp.gameObject.activeSelf);
        World.Tick();
        Assert.Equal("500", f.lb_Amout.text);
        World.Click(f.btn_Dig);
        World.Request(server, 208);
        Assert.False(f.gameObject.activeSelf);
        World.Open<MineDesFrame>(ID_FRAME.ID_MINE_DES_FRAME).Mine = m[1];
        World.Click(f.btn_GiveUp);
        World.Request(server, 99);
        Assert.False(f.gameObject.activeSelf);
        World.Open<MineDesFrame>(ID_FRAME.ID_MINE_DES_FRAME).Mine = m[0];
        Assert.Equal(new[] { Localization.Localize("NoHave"), "SmallMine", "CaptureIng" }, new[] { f.lb_PlayerName.text, f.loc_Title.Key, f.loc_OneBtn.Key });
        World.Key(KeyCode.Escape);
        Assert.False(f.gameObject.activeSelf);
        server.Stop();
    }

    // I24, I25: mine slot -> marks, holder colour, sprites, button by state; protection countdown; the buttons act
    [Fact]
    public void MineSlotShowsAMineAndItsButtonActs()
    {
        var server = MineServer(""",{ "op": 212 }, { "op": 208 }""");
        var mm = MineManager.MyMineManager;
        var m = mm.m_MineArea;
        var slot = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/UIMineSlot"))).GetComponent<UIMineSlot>();
        World.Tick();
        var hold = mm.MyMine;
        mm.MyMine = null;
        m[2].m_nGuildID = 9;
        m[2].m_SidekickID = 501;
        Hero.MyHero.RoleLoginData.guildID = 9;
        slot.Mine = m[2];
        Assert.True(slot.go_Sidekick.activeSelf && slot.go_Name.activeSelf && slot.go_Gold.activeSelf);
        Assert.Equal(Color.green, slot.lb_Name.color);
        Assert.Equal(new[] { "Other", "7", "RobOtherMine", "mine_01", "lingqizhi" }, new[] { slot.lb_Name.text, slot.lb_Obtain.text, slot.loc_btn.Key, slot.sp_Mine.spriteName, slot.sp_MoneyType.spriteName });
        Assert.True(slot.btn.gameObject.activeSelf);
        Assert.True(slot.go_FP.activeSelf);
        Assert.Matches(@"^(01:00:00|00:59:\d\d)$", slot.lb_Fp.text);
        World.Click(slot.btn);
        HasTip("StillInProtectedTime");
        Localtimeadjustment.AddSeconds(3601);
        World.Tick();
        Assert.False(slot.go_FP.activeSelf);
        Assert.Equal("00:00:00", slot.lb_Fp.text);
        m[2].leftProtectedTimeInSeconds = 0;
        World.Click(slot.btn);
        World.Request(server, 212);
        mm.MyMine = hold;
        slot.Mine = m[0];
        Assert.Equal(new[] { "CaptureIng", "P2boxbutton12", "mine_02", "Diamond" }, new[] { slot.loc_btn.Key, slot.sp_btn.spriteName, slot.sp_Mine.spriteName, slot.sp_MoneyType.spriteName });
        Assert.False(slot.go_Gold.activeSelf || slot.go_Name.activeSelf || slot.go_FP.activeSelf || slot.go_Sidekick.activeSelf);
        Assert.False(slot.btn.gameObject.activeSelf);
        slot.slot = 1;
        slot.Mine = hold;
        Assert.Equal(new[] { "Digging", "button08", "mine_04", "Gold", "6" }, new[] { slot.loc_btn.Key, slot.sp_btn.spriteName, slot.sp_Mine.spriteName, slot.sp_MoneyType.spriteName, slot.lb_Obtain.text });
        Assert.Equal(Color.white, slot.lb_Name.color);
        Assert.True(slot.btn.gameObject.activeSelf);
        World.Click(slot.btn);
        Assert.Equal((byte)0, World.Request(server, 208).Get(0));
        World.Click(slot.transform.Find("btn_Detail").gameObject);
        Assert.Equal("Hero", World.Frame<MineDesFrame>(ID_FRAME.ID_MINE_DES_FRAME).lb_PlayerName.text);
        server.Stop();
    }

    // I26, I27: last rank, fight info, buff by spirit, guard, reward; damage tiers, buff percent and costs, limits
    [Fact]
    public void WorldBossRequestsAndDerivedValues()
    {
        var server = World.Online("""
            { "op": 209, "params": { "0": 4, "1": true } }, { "op": 211, "params": { "0": 2, "1": 6000, "2": 1, "3": "Killer" } },
            { "op": 210 }, { "op": 107 },
            { "event": 138, "match": { "key": 2, "value": {"byte":30} }, "events": [{ "code": 83, "params": { "0": 2 } }] }
            """);
        var wb = WorldBossManager.MyWorldBossManager;
        int opened = 0, info = 0, buff = 0;
        wb.onOpenUI = () => opened++;
        wb.onGetMyInfo = () => info++;
        wb.onGetBuff = () => buff++;
        wb.m_bIsCanGetReward = false;
        wb.ApplyGetMyWorldBossAward();
        wb.ApplyOpenUI();
        World.Request(server, 209);
        Until(() => opened == 1);
        Assert.Equal(4, wb.m_nMyLastRank);
        Assert.True(wb.m_bIsCanGetReward);
        wb.ApplyMyWorldBossInfo();
        World.Request(server, 211);
        Until(() => info == 1);
        Assert.Equal(new object[] { 2, 6000, 1, "Killer" }, new object[] { wb.m_nMyRank, wb.m_nMyDamage, wb.m_nMyBuff, wb.m_KillPlayer });
        Assert.Equal(30, wb.m_nMyAward);
        Assert.Equal(new[] { 10, 20, 200, 20 }, new[] { wb.m_CurrentUpPercent, wb.m_NextUpPercent, wb.m_BuffCostNormal, wb.m_BuffCostGem });
        Hero.MyHero.Spirit = 199;
        wb.ApplyGetBuff(false);
        HasTip("NotEnoughEnergy");
        Hero.MyHero.Spirit = 200;
        wb.ApplyGetBuff(false);
        var raised = World.Raised(server, 138);
        Assert.Equal(new object[] { (byte)30, 0 }, new[] { raised.Get(2), raised.Get(4) });
        Until(() => buff == 1);
        Assert.Equal(2, wb.m_nMyBuff);
        wb.m_nMyBuff = 3;
        Assert.Equal(new[] { -1, -1, -1 }, new[] { wb.m_NextUpPercent, wb.m_BuffCostNormal, wb.m_BuffCostGem });
        wb.ApplyGetBuff(true);
        HasTip("AddBuffMax");
        wb.m_nMyDamage = 5000;
        Assert.Equal(10, wb.m_nMyAward);
        wb.ApplyEnterGuildGuardRoom();
        World.Request(server, 107);
        wb.ApplyGetMyWorldBossAward();
        World.Request(server, 210);
        Until(() => !wb.m_bIsCanGetReward);
        Assert.Equal(1, Count(server, 210));
        server.Stop();
    }

    // I28: entry screen -> last rank, reward state; Rank / Obtain / Challenge -> list, reward, boss room; network box; close -> all closed
    [Fact]
    public void WorldBossEntryScreen()
    {
        var server = World.Online("""{ "op": 209, "params": { "0": -1, "1": true } }, { "op": 210 }, { "op": 106 }""");
        var wb = WorldBossManager.MyWorldBossManager;
        wb.m_nMyLastRank = 7;
        wb.m_bIsCanGetReward = false;
        var f = World.Frame<WorldBossDescFrame>(ID_FRAME.ID_WORLD_BOSS_DESC_FRAME);
        var mark = f.obtainGiftObj.GetComponent<UISprite>();
        World.Open<WorldBossDescFrame>(ID_FRAME.ID_WORLD_BOSS_DESC_FRAME);
        Assert.Equal(new[] { "7" }, f.loc_LastRank.RepacleText);
        Assert.Equal("LastRank", f.loc_LastRank.Key);
        Assert.NotEqual(Color.white, mark.color);
        wb.ApplyOpenUI();
        Until(() => wb.m_bIsCanGetReward);
        Assert.Equal(new[] { Localization.Localize("none") }, f.loc_LastRank.RepacleText);
        Assert.Equal(Color.white, mark.color);
        World.Click(f.btn_Rank);
        Assert.Equal((byte)ListType.List_WorldBoss, World.Request(server, 89).Get(0));
        World.Click(f.btn_ObtainGift);
        World.Request(server, 210);
        World.Click(f.btn_Challenge);
        Assert.Equal(true, World.Request(server, 106).Get(0));
        World.Click(f.cb_NetOptimize);
        Assert.False(wb.m_bShowOtherPlayer);
        World.Click(f.cb_NetOptimize);
        Assert.True(wb.m_bShowOtherPlayer);
        World.Click(f.btn_Close);
        Assert.Empty(CommonUIManager.Instance.ShownFrames);
        World.Open<WorldBossDescFrame>(ID_FRAME.ID_WORLD_BOSS_DESC_FRAME);
        World.Key(KeyCode.Escape);
        Assert.Empty(CommonUIManager.Instance.ShownFrames);
        server.Stop();
    }

    static Dictionary<byte, object> Team(int copy, int heroState)
    {
        return new Dictionary<byte, object> { { 0, copy }, { 2, new long[] { 4294967297, 8 } }, { 3, new[] { "Hero", "Mate" } },
            { 4, new[] { "warrior", "mage" } }, { 5, new[] { 10, 12 } }, { 6, new[] { heroState, 1 } } };
    }

    static MutiPlayerFubenTipFrame ReadyCheck(GameServerStandIn server, int copy)
    {
        server.PushEvent(81, Team(copy, 0));
        Until(() => Shown(ID_FRAME.ID_MUTI_PLAYER_FUBEN_TIP_FRAME));
        return World.Frame<MutiPlayerFubenTipFrame>(ID_FRAME.ID_MUTI_PLAYER_FUBEN_TIP_FRAME);
    }

    // I29: ready check -> dungeon, countdown, members; leaving the sign-up; Prepare -> ready sent, countdown stopped
    [Fact]
    public void ReadyCheckShowsTheTeamAndPrepares()
    {
        var server = World.Online("""{ "op": 86, "params": { "2": {"long[]":[4294967297,8]}, "3": {"string[]":["Hero","Mate"]}, "6": {"int[]":[1,1]} } }""");
        var f = ReadyCheck(server, 2001);
        Assert.Equal(new[] { Localization.Localize("Copy_TeamCave"), "10" }, f.loc_des.RepacleText);
        Assert.Equal("MutiPlaerStartTip", f.loc_des.Key);
        Assert.Equal(new[] { "Mate", "12", "mage" }, new[] { f.members[1].lb_Name.text, f.members[1].lb_Level.text, f.members[1].sp_RoleType.spriteName });
        Assert.True(f.members[1].go_Ready.activeSelf && !f.members[0].go_Ready.activeSelf);
        Assert.False(f.members[2].gameObject.activeSelf);
        Assert.True(f.btn_Prepare.gameObject.activeSelf && f.btn_exit[0].gameObject.activeSelf && !f.btn_exit[1].gameObject.activeSelf);
        World.Tick();
        Assert.Matches("^00:1[45]$", f.loc_Time.text);
        World.Click("MutiPlayerFubenTipFrame/btn_ExitRegistration");
        Assert.Equal(2001, World.Request(server, NetOpCode.MULTI_COPY_STOP_APPLY).Get(0));
        World.Click(f.btn_Prepare);
        var ready = World.Request(server, 86);
        Assert.Equal(new object[] { 2001, true }, new[] { ready.Get(0), ready.Get(1) });
        Until(() => f.btn_exit[1].gameObject.activeSelf);
        Assert.False(f.btn_Prepare.gameObject.activeSelf || f.btn_exit[0].gameObject.activeSelf);
        Localtimeadjustment.AddSeconds(20);
        World.Tick(5);
        Assert.True(Shown(ID_FRAME.ID_MUTI_PLAYER_FUBEN_TIP_FRAME));
        Assert.Equal(1, Count(server, 86));
        server.Stop();
    }

    // I30: exit -> not ready (level group); back key -> dismiss (temple); timeout -> not ready; each closes all
    [Fact]
    public void ReadyCheckDeclinesOnExitBackKeyOrTimeout()
    {
        var server = World.Online("""{ "op": 86 }, { "op": 87 }""");
        var f = ReadyCheck(server, 2001);
        World.Click(f.btn_exit[0]);
        Assert.Equal(false, World.Request(server, 86).Get(1));
        Assert.Empty(CommonUIManager.Instance.ShownFrames);
        ReadyCheck(server, 3001);
        World.Tick();
        World.Key(KeyCode.Escape);
        Assert.Equal(3001, World.Request(server, 87).Get(0));
        Assert.Empty(CommonUIManager.Instance.ShownFrames);
        ReadyCheck(server, 2001);
        Localtimeadjustment.AddSeconds(15);
        World.Tick();
        Assert.Empty(CommonUIManager.Instance.ShownFrames);
        Until(() => Count(server, 86) == 2);
        server.Stop();
    }
}
