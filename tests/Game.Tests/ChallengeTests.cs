// Area I: challenge modes, arena, mines, world boss and the multiplayer ready check.
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using LocalTimeAdjustment;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests here share singleton managers (CopyManager, ArenaManager, MineManager, WorldBossManager,
/// Hero.MyHero), so a test that sets a flag on one of them either sets every value it relies on
/// first or puts the flag back before returning.
/// </summary>
public class ChallengeTests
{
    /// <summary>
    /// Scripted reply to op 80. Each array holds one value per tab, and the asserts bind them: "2"
    /// is the rank (-1 shows as "&gt;1000", 3 on the tower tab), "3" the history record (12, then
    /// 20), "4" the skip target (5) and "5" the skip reward (shown as "+40"). Tests extend this
    /// text by concatenation, and ChallengeInProgressShowsOnlyItsTab replaces the literal "\"6\":
    /// true", so that ending must stay as written.
    /// </summary>
    const string Info = """{ "op": 80, "params": { "0": 4, "1": 7, "2": {"int[]":[-1,3,0]}, "3": {"int[]":[12,20,0]}, "4": {"int[]":[5,-1,-1]}, "5": {"int[]":[40,0,0]}, "6": true } }""";

    /// <summary>
    /// Ticks two frames before looking, so a tip raised by the preceding click has time to show. It
    /// compares the localized text, because the tip list holds display strings, not keys.
    /// </summary>
    static void HasTip(string key)
    {
        World.Tick(2);
        Assert.Contains(Localization.Localize(key), World.Tips());
    }

    /// <summary>Opens the challenge screen as the player does: the calendar's second page, its Challenge event, Join.</summary>
    static ChallengeFrame OpenChallenge(GameServerStandIn server)
    {
        // The calendar is opened and clicked through by its buttons, so the route the player takes
        // is what gets exercised.
        var calendar = World.Open<TortchHotchFrame>(ID_FRAME.ID_TORTCHHOTCH_FRAME);
        World.Click(calendar.btn_Pages[1]);
        World.Click(calendar.GetComponentsInChildren<UINewTortchHotchElement>().Single(t => t.Index == 1));
        World.Click(calendar.bottomDetail.btn_Parti);
        // Puts the calendar's current page back to 0 after the clicks, so each call of this helper
        // starts from the same state. ChallengeExchangeMedalsAndClose calls it three times.
        HotchpotchManager.MyHotchpotchManager.m_nCurPage = 0;
        var f = World.Frame<ChallengeFrame>(ID_FRAME.ID_CHALLENGE_FRAME);
        // The frame exists but must stay hidden until the info reply arrives, which shows that the
        // screen waits on op 80.
        Assert.False(f.gameObject.activeSelf);
        // The test expects an op 80 request. The scripted Info reply then makes the frame active.
        World.Request(server, 80);
        World.Until(() => f.gameObject.activeSelf);
        return f;
    }

    // I1: open -> info request, hidden until the reply; tabs by level; a tab shows its mode
    [Fact]
    public void ChallengeScreenShowsTheModesTheReplyGives()
    {
        // The server answers op 80 with Info only, so the values asserted below all trace back to
        // that string.
        using var server = World.Online(Info);
        // At level 30, tab 1 shows and tab 2 stays hidden. The same level reappears as the tower's
        // current-level text.
        Hero.MyHero.Level = 30;
        var f = OpenChallenge(server);
        Assert.True(f.btn_Menus[1].gameObject.activeSelf);
        Assert.False(f.btn_Menus[2].gameObject.activeSelf);
        // The first tab is the trial, and its labels read index 0 of each array: rank -1 gives
        // ">1000", "0" gives 4, "1" gives 7, history gives 12 and jump gives 5.
        Assert.Equal("Challenge_Trial", f.loc_CurTitle.Key);
        Assert.Equal(">1000", f.lb_MyRank.text);
        Assert.Equal(new[] { "4" }, f.toNum.RepacleText);
        Assert.Equal(new[] { "7" }, f.loc_TodayRecord.RepacleText);
        Assert.Equal(new[] { "12" }, f.loc_HistoryRecord.RepacleText);
        Assert.Equal(new[] { "5" }, f.loc_Jump.RepacleText);
        // Switching to the tower tab rereads index 1 of the same arrays: rank 3 and history 20.
        World.Click(f.btn_Menus[1]);
        Assert.Equal("Challenge_Tower", f.loc_CurTitle.Key);
        Assert.Equal(new[] { "30" }, f.loc_CurLV.RepacleText);
        Assert.Equal("3", f.lb_MyRank.text);
        Assert.Equal(new[] { "20" }, f.loc_HistoryRecord.RepacleText);
        // After the switch only tab 1's red marker is enabled, not tab 0's.
        Assert.True(f.sp_RedSprites[1].enabled && !f.sp_RedSprites[0].enabled);
    }

    // I1: a mode in progress keeps only its own tab
    [Fact]
    public void ChallengeInProgressShowsOnlyItsTab()
    {
        // Adds param "8" = 2 to the reply. The screen then keeps only tab 2 (the abyss) and hides
        // tab 0.
        using var server = World.Online(Info.Replace("\"6\": true", "\"6\": true, \"8\": 2"));
        var f = OpenChallenge(server);
        Assert.True(f.btn_Menus[2].gameObject.activeSelf);
        Assert.False(f.btn_Menus[0].gameObject.activeSelf);
        Assert.Equal("Challenge_Abyss", f.loc_CurTitle.Key);
    }

    // I2: Skip -> tip, dialog, jump request; skip target reached -> tip; Double once; Start -> all closed
    [Fact]
    public void ChallengeSkipDoubleAndStart()
    {
        // Three extra scripted replies: op 82 (the jump, whose "0" moves the current turn to 5),
        // op 83 (double reward) and op 81 (start).
        using var server = World.Online(Info + """,{ "op": 82, "params": { "0": 5 } }, { "op": 83 }, { "op": 81, "params": { "0": 1 } }""");
        var f = OpenChallenge(server);
        // The skip tip shows target 5 and reward +40, taken from index 0 of Info's "4" and "5".
        World.Click(f.btn_Skip);
        Assert.True(f.go_SkipTip.activeSelf);
        Assert.Equal(new[] { "5" }, f.loc_SkipNum.RepacleText);
        Assert.Equal(new[] { "+40" }, f.loc_Reward.RepacleText);
        // Escape closes only the tip. The challenge frame itself stays open.
        World.Key(KeyCode.Escape);
        Assert.False(f.go_SkipTip.activeSelf);
        Assert.True(f.gameObject.activeSelf);
        World.Click(f.btn_Skip);
        // OK in the tip leads to a confirmation box keyed SkipTip. Only that box's OK sends op 82,
        // with byte 0 for the first tab.
        World.Click(f.btn_OK);
        Assert.False(f.go_SkipTip.activeSelf);
        Assert.Equal("SkipTip", World.Box().localize.Key);
        World.Click(World.Box().btn_ok);
        Assert.Equal((byte)0, World.Request(server, 82).Get(0));
        // The op 82 reply sets the current turn to 5, which equals the skip target. The next Skip
        // therefore opens no tip and gives ChallengeJumpNoNeed instead.
        World.Until(() => CopyManager.MyCopyManager.m_nCurrentTurn == 5);
        World.Click(f.btn_Skip);
        Assert.False(f.go_SkipTip.activeSelf);
        HasTip("ChallengeJumpNoNeed");

        // Double sends op 83 once. Once IsOpenMultiRward is set, btn_SkipDouble and 20 more ticks
        // must not send op 83 again, which is why the count is checked as 1.
        World.Click(f.btn_DoubleAward);
        World.Request(server, 83);
        World.Until(() => CopyManager.MyCopyManager.IsOpenMultiRward);
        World.Click(f.btn_SkipDouble);
        World.Tick(20);
        Assert.Equal(1, World.Count(server, 83));

        // The start request carries tab 0, false and 5001 as its first three values.
        World.Click(f.btn_Start);
        var start = World.Request(server, 81);
        Assert.Equal((byte)0, start.Get(0));
        Assert.Equal(false, start.Get(1));
        Assert.Equal(5001, start.Get(2));
        // After starting, the frame closes, the manager records that a challenge is running and no
        // frame is left shown.
        World.Until(() => !f.gameObject.activeSelf);
        Assert.True(CopyManager.MyCopyManager.m_bIsInChallenge);
        Assert.Empty(World.Shown());
    }

    // I3, I6: List -> ranking request; reply -> list screen with a row per player; Rules -> rules screen; close
    [Fact]
    public void ChallengeListAndRules()
    {
        // The op 89 reply gives two players as parallel arrays: ids in "2", names in "3", levels
        // in "4" and records in "6".
        using var server = World.Online(Info + """,{ "op": 89, "params": { "2": {"long[]":[7,8]}, "3": {"string[]":["Ann","Bob"]}, "4": {"int[]":[30,25]}, "6": {"int[]":[40,33]} } }""");
        var f = OpenChallenge(server);
        var list = World.Frame<ChallengeListFrame>(ID_FRAME.ID_CHALLENG_LIST_FRAME);
        World.Click(f.btn_List);
        var req = World.Request(server, 89);
        // From the trial tab, List sends list type 3.
        Assert.Equal((byte)3, req.Get(0));
        World.Until(() => World.Shown(ID_FRAME.ID_CHALLENG_LIST_FRAME));
        Assert.Equal("Challenge_Trial", list.loc_Title.Key);
        Assert.Equal(2, list.dyPannel.Childs.Count);
        var row = list.dyPannel.Childs[1].GetComponent<UIChalengeListSlot>();
        // Row 1's index text is its position plus one ("2"). It then shows Bob with level 25 from
        // "4" and record 33 from "6".
        Assert.Equal(new[] { "2", "Bob", "25", "33" }, new[] { row.lb_Index.text, row.lb_Name.text, row.lb_Level.text, row.lb_Record.text });
        World.Tick();
        World.Click(list.btn_Close);
        // Closing the list returns to the challenge screen, which asks op 80 again and stays
        // inactive until that reply.
        Assert.False(list.gameObject.activeSelf);
        Assert.True(World.Shown(ID_FRAME.ID_CHALLENGE_FRAME));
        World.Request(server, 80);
        World.Until(() => f.gameObject.activeSelf);
        World.Click(f.btn_Ruler);
        // Rules leaves the description screen as the only frame shown, so the challenge screen is
        // hidden behind it.
        Assert.Equal(new[] { ID_FRAME.ID_CHALLENGE_DES_FRAME }, World.Shown());
    }

    // I5, I6: the rules screen closes by its button (by the back key in CoreTests), the list by the back key
    [Fact]
    public void RulesAndListScreensCloseByButtonAndBackKey()
    {
        // Boot runs without any server replies; neither screen needs a request to open.
        World.Boot();
        var des = World.Open<ChallengeDesFrame>(ID_FRAME.ID_CHALLENGE_DES_FRAME);
        World.Click(des.btn_Close);
        Assert.False(des.gameObject.activeSelf);
        // An empty player list gives a list with no rows. Escape then closes it and leaves nothing
        // shown.
        CopyManager.MyCopyManager.SetChallengePlayerList(new List<ChallengePlayerInfo>());
        var list = World.Open<ChallengeListFrame>(ID_FRAME.ID_CHALLENG_LIST_FRAME);
        Assert.Empty(list.dyPannel.Childs);
        World.Key(KeyCode.Escape);
        Assert.Empty(World.Shown());
    }

    // I4: Exchange -> store of NPC 1010's page-0 goods; medal label follows the hero; close and back key close all
    [Fact]
    public void ChallengeExchangeMedalsAndClose()
    {
        using var server = World.Online(Info);
        // The medal count is 0 when the screen opens and 66 afterwards. The label must follow the
        // hero's value while the screen is open, not keep the value it had at opening.
        Hero.MyHero.CourageMedal = 0;
        var f = OpenChallenge(server);
        Hero.MyHero.CourageMedal = 66;
        Assert.Equal("66", f.lb_Courange.text);
        World.Click(f.btn_Exchange);
        var store = World.Frame<StoreFrame>(ID_FRAME.ID_STORE_FRAME);
        Assert.True(World.Shown(ID_FRAME.ID_STORE_FRAME));
        // The exchange store is expected to belong to NPC 1010, with items 1004 and 1005 costing
        // 200 and 500.
        Assert.Equal(1010, store.m_NpcId);
        Assert.Equal(new[] { 1004, 1005 }, store.m_Items.Select(i => i.ItemID));
        Assert.Equal(new[] { 200, 500 }, store.m_Items.Select(i => i.ItemCost));
        // Exchange hides the challenge screen, so it is reopened through the helper before Close
        // and Escape are each checked.
        OpenChallenge(server);
        World.Click(f.btn_Close);
        Assert.Empty(World.Shown());
        OpenChallenge(server);
        World.Key(KeyCode.Escape);
        Assert.Empty(World.Shown());
    }

    // I7: a won round -> sound and rewards; auto mode closes after 15 s and asks the next round
    [Fact]
    public void RoundWonShowsRewardsAndAutoModeGoesOn()
    {
        // The op 84 reply is followed by event 80, whose "0", "1" and "2" feed the win screen's
        // exp, courage and value labels (120, 15, 30).
        using var server = World.Online("""{ "op": 84, "params": { "0": 3 }, "events": [{ "code": 80, "params": { "0": 120, "1": 15, "2": 30, "4": 3 } }] }""");
        var win = World.Frame<ChallengeWinFrame>(ID_FRAME.ID_CHALLENGE_WIN_FRAME);
        // The gem label's parent row is captured so the test can check that the whole row hides;
        // the event carries no gem value.
        var row = win.lb_GemNum.transform.parent.gameObject;
        var cm = CopyManager.MyCopyManager;
        // Auto mode on, double reward open, challenge 0, turn 2. ApplyStartRound then asks for
        // turn 3 in param 1, one more than the current turn.
        cm.m_bAutoChallenge = true;
        cm.IsOpenMultiRward = true;
        cm.m_nCurrentChallenge = 0;
        cm.m_nCurrentTurn = 2;
        cm.ApplyStartRound();
        Assert.Equal(3, World.Request(server, 84).Get(1));
        World.Until(() => World.Shown(ID_FRAME.ID_CHALLENGE_WIN_FRAME));
        Assert.Equal(new[] { "120", "15", "30" }, new[] { win.lb_Exp.text, win.lb_Courage.text, win.lb_PoValue.text });
        Assert.False(row.activeSelf);
        // The double-reward label shows because IsOpenMultiRward was set above.
        Assert.True(win.lb_MultiReward.gameObject.activeSelf);
        // After 700 ticks no second round has been asked yet. The Until then waits for the
        // automatic one, which asks for turn 4 once the reply has moved the turn to 3.
        World.Tick(700);
        Assert.Equal(1, World.Count(server, 84));
        World.Until(() => World.Count(server, 84) == 2);
        Assert.Equal(4, World.Request(server, 84).Get(1));
        // These flags live on the shared manager. Leaving them on would put later tests into auto
        // mode.
        cm.m_bAutoChallenge = false;
        cm.IsOpenMultiRward = false;
    }

    static PlayerController HeroController()
    {
        // A bare controller is created and made the hero's, so the test can read m_PKBegin
        // directly.
        var c = new GameObject("hero").AddComponent<PlayerController>();
        Hero.MyHero.m_Controller = c;
        return c;
    }

    // I8, I9: rank PK -> buff panel; Reset -> new roll and its cost; Start -> countdown, fight after 3 s; End -> leave
    [Fact]
    public void RankFightPanelResetStartAndEnd()
    {
        // Op 91 answers a reset with cost 20; op 92 answers leaving.
        using var server = World.Online("""{ "op": 91, "params": { "0": 20 } }, { "op": 92 }""");
        var hero = HeroController();
        var am = ArenaManager.MyArenaManager;
        am.m_PkType = PKType.PK_Rank;
        // With a slot cost of 0, the cost label shows the localized "Not" instead of a number.
        am.AddSlotCost = 0;
        var f = World.Open<FightAttrAddFrame>(ID_FRAME.ID_FIGHT_ATTR_ADD_FRAME);
        // In rank mode, opening the panel shows the buffs and the HP recovery and sets bcantmove.
        Assert.True(f.go_trr.activeSelf && f.go_HPRecover.activeSelf && am.bcantmove);
        Assert.Equal(Localization.Localize("Not"), f.lb_cost.text);
        World.Click(f.btn_Reset);
        World.Request(server, 91);
        World.Until(() => f.lb_cost.text == "20");
        // The countdown screen must not exist before Start.
        Assert.False(World.Shown(ID_FRAME.ID_TOURNAMENT_STATUS));
        World.Click(f.btn_start);
        Assert.False(f.go_trr.activeSelf);
        var status = World.Frame<TournamentStatusFrame>(ID_FRAME.ID_TOURNAMENT_STATUS);
        Assert.True(World.Shown(ID_FRAME.ID_TOURNAMENT_STATUS) && World.Shown(ID_FRAME.ID_FIGHT_ATTR_ADD_FRAME));
        // The countdown starts at 3. After 60 ticks it reads 2 and the fight has not begun; after
        // 100 more ticks m_PKBegin is set.
        Assert.Equal("3", status.lb_Count.text);
        World.Tick(60);
        Assert.Equal("2", status.lb_Count.text);
        Assert.False(hero.m_PKBegin);
        World.Tick(100);
        Assert.True(hero.m_PKBegin);
        World.Click(f.btn_end);
        // End sends op 92 with the PK type as a byte. The panel closes and the type is reset to
        // PK_None.
        Assert.Equal((byte)PKType.PK_Rank, World.Request(server, 92).Get(0));
        World.Until(() => !f.gameObject.activeSelf);
        Assert.Equal(PKType.PK_None, am.m_PkType);
    }

    // I8, I16: the opponents' reply opens the fight's scene with the opponent placed; a guild fight skips the buffs and starts after the countdown
    [Fact]
    public void GuildFightPlacesTheOpponentAndStartsAfterTheCountdown()
    {
        // The guild event's number is spliced in as text, because the op 30 script both matches on
        // it (param 1) and echoes it back.
        string g = ((int)Lite.Guild.GuildEventEnum.GuildCombatStart).ToString();
        // The op 30 reply gives opponent id 77. The op 90 reply gives that opponent the name Foe
        // and 300 health in "6".
        using var server = World.Online("{ \"op\": 30, \"match\": {\"key\":1,\"value\":{\"byte\":" + g + "}}, \"params\": { \"0\": {\"byte\":0}, \"1\": {\"byte\":" + g + "}, \"2\": {\"long\":77} } },"
            + """{ "op": 90, "params": { "0": {"long[]":[77]}, "1": {"string[]":["Foe"]}, "5": 100, "6": {"int[]":[300]} } }, { "op": 92 }""");
        var am = ArenaManager.MyArenaManager;
        // applying is a shared flag; it is reset before the apply starts.
        am.applying = false;
        // Applying against 77 is expected to send op 90 with PK_Guild and that id as a one-element
        // long array.
        GuildManager.Instance.ApplySatrtGuildPK(77);
        var req = World.Request(server, 90);
        Assert.Equal((byte)PKType.PK_Guild, req.Get(0));
        Assert.Equal(new long[] { 77 }, req.Get(1));
        World.Until(() => World.Shown(ID_FRAME.ID_FIGHT_ATTR_ADD_FRAME));
        Assert.Equal("GuildWar", Application.loadedLevelName);
        Health foe = am.RankOpponents.Single().GetComponent<Health>();
        // Both current and maximum health come from the single "6" value, 300.
        Assert.Equal(new[] { 300, 300 }, new[] { foe.health, foe.maxHealth });
        Assert.Equal("Foe", foe.name);
        // A guild fight skips the buff panel (go_trr stays hidden) and goes straight to the
        // countdown, with the opponent inactive until the fight begins.
        Assert.False(World.Frame<FightAttrAddFrame>(ID_FRAME.ID_FIGHT_ATTR_ADD_FRAME).go_trr.activeSelf);
        Assert.True(World.Shown(ID_FRAME.ID_TOURNAMENT_STATUS));
        Assert.False(foe.gameObject.activeSelf);
        World.Tick(160);
        PlayerController hero = Hero.MyHero.m_Controller;
        Assert.True(hero.m_PKBegin);
        Assert.True(foe.gameObject.activeSelf);
        // The hero's health is captured first, so the Until can tell that the now active opponent
        // has attacked.
        int hp = hero.m_MainHealth.health;
        World.Until(() => hero.m_MainHealth.health < hp);
        // The attacker is set to the hero, and 300 damage equals the opponent's full health. This
        // kill is what sends op 92 for the guild fight and returns the hero to the city scene.
        foe.m_Attacker = hero.gameObject;
        foe.OnDamage(300, Vector3.forward, 0, 2, 0, 0, 0);
        Assert.Equal((byte)PKType.PK_Guild, World.Request(server, 92).Get(0));
        World.Until(() => Application.loadedLevelName == CopyManager.CityScene);
        Assert.True(Hero.MyHero.InCity);
    }

    // I10: fight time left
    [Fact]
    public void FightPanelShowsTheFightTimeLeft()
    {
        World.Boot();
        var am = ArenaManager.MyArenaManager;
        am.m_PkType = PKType.PK_Rank;
        // With no end time set, the label shows "01:40", the full length.
        am.m_PKEndTime = null;
        var f = World.Open<FightAttrAddFrame>(ID_FRAME.ID_FIGHT_ATTR_ADD_FRAME);
        Assert.Equal("01:40", f.lb_Time.text);
        // 75.9 seconds ahead reads "01:15": the fractional second is dropped, where rounding would
        // give "01:16". The end time is cleared again at the end because ArenaManager is shared.
        am.m_PKEndTime = Localtimeadjustment.Now.AddSeconds(75.9);
        World.Tick();
        Assert.Equal("01:15", f.lb_Time.text);
        am.m_PKEndTime = null;
    }

    // I11: opening the buff list scrolls it back to its top
    [Fact]
    public void BuffListOpensAtItsTop()
    {
        World.Boot();
        var p = World.Frame<FightAttrBuffFrame>(ID_FRAME.ID_FIGHT_ATTR_BUFF_FRAME).curDragPannel;
        // Moves the panel 70 units from its rest position. Opening the frame must bring its local
        // y back to -100, checked to three decimal places.
        p.MoveRelative(new Vector3(0, 70, 0));
        World.Open<FightAttrBuffFrame>(ID_FRAME.ID_FIGHT_ATTR_BUFF_FRAME);
        Assert.Equal(-100f, p.transform.localPosition.y, 3);
    }

    // I12, I14: the assistant's way in asks for the first page -> rows, rank, score, gift state; drag up or down -> next or previous page
    [Fact]
    public void HeroRankingShowsItsFirstPageAndPagesOnDrag()
    {
        // Two scripted op 94 replies. The one that matches param 0 = 1 answers requests for page 1
        // with one row (Cid). The other answers page 0 with two rows, rank 5, score 1200 and gift
        // state 1.
        using var server = World.Online("""
            { "op": 94, "match": { "key": 0, "value": 1 }, "params": { "0": 1, "1": {"int[]":[21]}, "2": {"string[]":["Cid"]}, "3": {"int[]":[700]} } }
            , { "op": 94, "params": { "0": 0, "1": {"int[]":[11,12]}, "2": {"string[]":["Ann","Bob"]}, "3": {"int[]":[900,850]}, "4": 5, "5": 1200, "6": 1 } }
            """);
        var am = ArenaManager.MyArenaManager;
        // The shared ranking state is cleared, so every row, rank and gift value asserted below
        // comes from these replies.
        am.m_RankChallengePlayer.Clear();
        am.m_nRankPage = am.m_nMyRank = am.m_nRankScore = 0;
        am.m_RankGift = GiftStatus.Gift_None;
        AssistantManager.MyAssistantManager.AssistGoTo(AssistUIType.AssistUI_Arena, ID_FRAME.ID_HELP_FRAME);
        var f = World.Frame<HeroListFrame>(ID_FRAME.ID_HERO_LIST_FRAME);
        Assert.True(f.bActive);
        Assert.Equal(0, World.Request(server, 94).Get(0));
        World.Until(() => f.slots[1].gameObject.activeSelf);
        // Slot 1 shows id 12, name Bob and 850 from the second entry of "1", "2" and "3".
        Assert.Equal(new[] { "12", "Bob", "850" }, f.slots[1].lb_cols.Take(3).Select(l => l.text));
        Assert.False(f.slots[2].gameObject.activeSelf);
        Assert.Equal("5", f.lb_CurRank.text);
        Assert.Equal("1200", f.lb_FightScore.text);
        // Gift state 1 leaves the Obtain button ungrayed, with the key Obtain.
        Assert.False(f.ws_Obtain.Gray);
        Assert.Equal("Obtain", f.loc_Obtain.Key);
        // Dragging up by 10 asks for page 1. Its single-row reply replaces the list, so slot 1
        // hides.
        Driver.Drag(f.rankPannel.gameObject, new Vector2(0, 10));
        World.Until(() => f.slots[0].lb_cols[1].text == "Cid");
        Assert.Equal(1, server.Requests.Last(r => r.Code == 94).Get(0));
        Assert.False(f.slots[1].gameObject.activeSelf);
        // Dragging down asks for page 0 again, which makes the third op 94 request.
        Driver.Drag(f.rankPannel.gameObject, new Vector2(0, -10));
        World.Until(() => World.Count(server, 94) == 3);
        Assert.Equal(0, server.Requests.Last(r => r.Code == 94).Get(0));
    }

    // I13, I15: Obtain -> gift claim, shown claimed; award list of ArenaWard rows; close and back keys
    [Fact]
    public void HeroRankingGiftAwardListAndClose()
    {
        using var server = World.Online("""{ "op": 93, "params": { "1": 2 } }""");
        var am = ArenaManager.MyArenaManager;
        am.m_RankChallengePlayer.Clear();
        // The gift starts claimable, so Obtain sends op 93 with byte 2 and 0.
        am.m_RankGift = GiftStatus.Gift_CanGet;
        var f = World.Open<HeroListFrame>(ID_FRAME.ID_HERO_LIST_FRAME);
        World.Click(f.btn_Obtain);
        var req = World.Request(server, 93);
        Assert.Equal((byte)2, req.Get(0));
        Assert.Equal(0, req.Get(1));
        // The reply turns the button's key to Obtained and grays it.
        World.Until(() => f.loc_Obtain.Key == "Obtained");
        Assert.True(f.ws_Obtain.Gray);
        var award = World.Frame<SimpleRankFrame>(ID_FRAME.ID_BRAVEMAN_RANK_AWARD_FRAME);
        World.Click(f.btn_CheckAward);
        // The award list is expected to build four rows. Row 1 reads rank "2-3", medal 300 and gem
        // 50.
        Assert.Equal(4, award.dyContentPanel.Childs.Count);
        var row = award.dyContentPanel.Childs[1].GetComponent<UISimpleRankElement>();
        Assert.Equal(new[] { "2-3", "300", "50" }, new[] { row.lb_Rank.text, row.lb_Medal.text, row.lb_Gem.text });
        World.Tick();
        World.Click(award.btn_CloseWindow);
        // Closing the award window empties its dynamic panel and leaves the ranking screen as the
        // only one shown.
        Assert.Empty(award.dyContentPanel.Childs);
        Assert.Equal(new[] { ID_FRAME.ID_HERO_LIST_FRAME }, World.Shown());
        World.Click(f.btn_close);
        Assert.Empty(World.Shown());
        World.Open<SimpleRankFrame>(ID_FRAME.ID_BRAVEMAN_RANK_AWARD_FRAME);
        World.Key(KeyCode.Escape);
        Assert.Empty(World.Shown());
        World.Open<HeroListFrame>(ID_FRAME.ID_HERO_LIST_FRAME);
        World.Key(KeyCode.Escape);
        Assert.Empty(World.Shown());
    }

    // I16, I17: the fight bars follow the opponent's and the hero's state
    [Fact]
    public void FightBarsFollowOpponentAndHero()
    {
        World.Boot();
        var am = ArenaManager.MyArenaManager;
        // A bare Health at 30 of 120 becomes the only opponent, giving a bar scale of 30/120 =
        // 0.25.
        var foe = new GameObject("foe").AddComponent<Health>();
        foe.health = 30;
        foe.maxHealth = 120;
        am.RankOpponents.Clear();
        am.RankOpponents.Add(foe.gameObject);
        am.m_MultiOpponents.Clear();
        am.m_MultiOpponents.Add(new RoleDataRaw { RoleName = "Foe", IconName = "icon_foe" });
        Hero.MyHero.Name = "Me";
        Hero.MyHero.IconName = "icon_me";
        // HP 50 of 200 gives 0.25 and MP 30 of 40 gives 0.75. These are the scales asserted after
        // the next tick.
        Hero.MyHero.MaxHP = 200;
        Hero.MyHero.HP = 50;
        Hero.MyHero.MaxMP = 40;
        Hero.MyHero.MP = 30;
        Hero.MyHero.Level = 12;
        var bar = World.Placed<UIPKEnermy>();
        var me = World.Placed<UIPKHero>();
        World.Tick();
        Assert.Equal("Foe", bar.lb_Name.text);
        Assert.Equal("icon_foe", bar.sp_Enermy.spriteName);
        Assert.Equal(0.25f, bar.sd_Blood.sp.transform.localScale.x);
        Assert.Equal(new[] { "Me", "icon_me", "12" }, new[] { me.lb_Name.text, me.sp_Hero.spriteName, me.lb_LV.text });
        Assert.Equal(0.25f, me.sd_Blood.sp.transform.localScale.x);
        Assert.Equal(0.75f, me.sd_MP.sp.transform.localScale.x);
        // Raising the values to 60/120 and 100/200 must move both bars to 0.5 on the next tick.
        foe.health = 60;
        Hero.MyHero.HP = 100;
        World.Tick();
        Assert.Equal(0.5f, bar.sd_Blood.sp.transform.localScale.x);
        Assert.Equal(0.5f, me.sd_Blood.sp.transform.localScale.x);
        // With no opponent left, the enemy bar's root hides.
        am.RankOpponents.Clear();
        World.Tick();
        Assert.False(bar.go_Root.activeSelf);
    }

    static string T(double minutes)
    {
        // Formats a time relative to the adjustable clock in the text form the mine reply uses.
        // Negative minutes give past times, so countdowns stay stable whenever the test runs.
        return Localtimeadjustment.Now.AddMinutes(minutes).ToString("yyyy-MM-dd HH:mm:ss");
    }

    // Mine page 3: an empty gem mine, a medium gold mine (the hero's, dug 100 min ago, or Cid's), another's high spirit
    // mine (protected 1 h, with a sidekick, of guild 9). The mine screen opens as the assistant's Go does.
    static MineFrame MineScreen(GameServerStandIn server, bool held, string more = "")
    {
        World.PastTheTimeRequests();
        Hero.MyHero.myRoleData.mVIPLevel = 0;
        // Each array in the op 95 reply has one value per slot. held switches slot 1's holder id
        // and name between the hero's id and Cid's 79, and `more` appends the caller's extra
        // scripted replies.
        server.SetReplies(World.LoginReplies($$"""
            { "op": 95, "params": { "0": 3, "1": {"int[]":[2563,2563,2563]}, "2": {"long[]":[-1,{{(held ? 4294967297 : 79)}},77]},
              "3": {"string[]":["","{{(held ? "Hero" : "Cid")}}","Other"]}, "4": {"int[]":[0,1,2]}, "5": {"int[]":[2,1,3]},
              "7": {"string[]":["","{{T(-120)}}","{{T(-60)}}"]}, "8": {"string[]":["","","{{T(60)}}"]}, "11": {"int[]":[5,6,7]},
              "9": {"long[]":[-1,-1,501]}, "10": {"int[]":[-1,-1,9]},
              "12": {"string[]":["","{{T(-180)}}",""]}, "13": {"string[]":["","{{T(-100)}}",""]}, "14": 1, "15": 0 } }
            """ + more));
        // Clean empties m_MineArea. The Until below relies on that to tell when the op 95 reply
        // has arrived.
        MineManager.MyMineManager.Clean();
        AssistantManager.MyAssistantManager.AssistGoTo(AssistUIType.AssistUI_Mine, ID_FRAME.ID_NONE);
        World.Request(server, 95);
        World.Until(() => MineManager.MyMineManager.m_MineArea[0] != null);
        World.Tick();
        return World.Frame<MineFrame>(ID_FRAME.ID_MINE_FRAME);
    }

    // I18, I21, I24: mine screen -> page request, a slot per mine by state, counters, yield, protection countdown;
    // another slot while holding one -> tip; buy a rob, another page, observe, the left yield
    [Fact]
    public void MineScreenShowsThePageAndItsButtonsAsk()
    {
        using var server = World.Online();
        var f = MineScreen(server, true, """
            ,{ "op": 96, "params": { "16": 40 } }, { "op": 97 }, { "op": 208 },
            { "event": 138, "match": { "key": 2, "value": {"byte":25} }, "events": [{ "code": 82, "params": { "15": 1 } }] }
            """);
        var mm = MineManager.MyMineManager;
        var m = mm.m_MineArea;
        // Slot states follow the holders: empty, dug by the hero, and held by another player.
        Assert.Equal(new[] { MineState.Mine_None, MineState.Mine_Mine_Digging, MineState.Mine_Other }, m.Take(3).Select(x => x.m_State));
        // The hero's slot is also what MyMine returns.
        Assert.Same(m[1], mm.MyMine);
        // The page has three mines, so the fourth slot stays hidden.
        Assert.Equal(new[] { true, true, true, false }, f.slots.Take(4).Select(s => s.gameObject.activeSelf));
        Assert.Equal(new[] { "CaptureIng", "Digging", "RobOtherMine" }, f.slots.Take(3).Select(s => s.loc_btn.Key));
        // While the hero holds a mine, only that mine's slot keeps its button.
        Assert.Equal(new[] { false, true, false }, f.slots.Take(3).Select(s => s.btn.gameObject.activeSelf));
        Assert.Equal(new[] { "2/3", "1", "1-20", "0" }, new[] { f.lb_RobTime.text, f.lb_BuyTime.text, f.lb_Level.text, f.lb_LeftGold.text });
        Assert.True(f.btn_Collect.gameObject.activeSelf && !f.btn_LeftAward.gameObject.activeSelf);
        // Remaining time is checked as a range, since real seconds can pass between building the
        // reply and this check.
        Assert.InRange(m[1].LeftTime().TotalMinutes, 359, 360);
        Assert.Equal(500, m[1].GetAward());
        // The result award for the hero's name is half of the mine's award: 250 of 500.
        Assert.Equal(250, mm.GetResultAward("Hero"));
        Assert.Equal(480, m[2].GetAwardEachHour());
        Assert.Equal(0, m[2].GetAward());
        var other = f.slots[2];
        Assert.Equal(new[] { "Other", "7", "mine_01", "lingqizhi" }, new[] { other.lb_Name.text, other.lb_Obtain.text, other.sp_Mine.spriteName, other.sp_MoneyType.spriteName });
        Assert.True(other.go_Sidekick.activeSelf && other.go_Gold.activeSelf && !f.slots[0].go_Name.activeSelf);
        // The protection countdown starts at one hour. Slower runs may already show 00:59 and some
        // seconds, which the pattern accepts.
        Assert.Matches(@"^(01:00:00|00:59:\d\d)$", other.lb_Fp.text);
        // Clicking another slot while holding one gives MineHavedTip and opens no detail screen.
        World.Click(other);
        HasTip("MineHavedTip");
        Assert.False(World.Shown(ID_FRAME.ID_MINE_DES_FRAME));

        Hero.MyHero.Gem = 60;
        World.Click(f.btn_Buy);
        // With 60 gems, Buy raises event 138 with byte 25. The scripted answering event drops the
        // buy label to 0, after which a second Buy gives NotEnoughBuyRobTime.
        Assert.Equal((byte)25, World.Raised(server, 138).Get(2));
        World.Until(() => f.lb_BuyTime.text == "0");
        World.Click(f.btn_Buy);
        HasTip("NotEnoughBuyRobTime");
        // The hero's guild is set to 9, the same as slot 2's guild in the reply. After Refresh
        // that holder's name shows green.
        Hero.MyHero.RoleLoginData.guildID = 9;
        World.Click(f.btn_Refresh);
        World.Request(server, 96);
        // The refresh reply's "16" = 40 shows as the left gold and brings up the left-award
        // button.
        World.Until(() => f.btn_LeftAward.gameObject.activeSelf);
        Assert.Equal("40", f.lb_LeftGold.text);
        Assert.Equal(Color.green, other.lb_Name.color);
        World.Click(f.btn_Observe);
        var observe = World.Request(server, 97);
        // Observe sends 2563 from the reply's "1" array and page 3.
        Assert.Equal(new object[] { 2563, 3 }, new[] { observe.Get(0), observe.Get(1) });
        World.Click(f.btn_LeftAward);
        // The left award sends op 208 with byte 1; plain Collect uses byte 0. The reply hides the
        // button and resets the gold to 0.
        Assert.Equal((byte)1, World.Request(server, 208).Get(0));
        World.Until(() => !f.btn_LeftAward.gameObject.activeSelf && f.lb_LeftGold.text == "0");
        // Moving the clock 3601 seconds, just past the hour of protection, hides the other mine's
        // protection mark.
        Localtimeadjustment.AddSeconds(3601);
        World.Tick();
        Assert.False(other.go_FP.activeSelf);
    }

    // I19, I22, I23, I25: a slot's button -> rob-count, gem and protection checks, then the sidekick picker; a row and
    // Enter -> take request with it; a free mine's detail, back key; another's mine -> its detail, Rob -> picker, Enter ->
    // take; a holder to beat -> fight
    [Fact]
    public void OccupyAndRobThroughTheSidekickPicker()
    {
        using var server = World.Online();
        // Op 212 lists two sidekicks. The op 98 script that matches param 1 = 1 names holder 79 in
        // "18", and the plain op 98 answers every other take.
        var f = MineScreen(server, false, """
            ,{ "op": 212, "params": { "0": {"long[]":[501,502]}, "1": {"string[]":["Pet","Ally"]}, "2": {"int[]":[9,12]} } },
            { "op": 98, "match": { "key": 1, "value": 1 }, "params": { "18": {"long":79} } }, { "op": 98 }
            """);
        var mm = MineManager.MyMineManager;
        // The checks run in order. With 0 gems the first failure is NotEnoughGem, even though
        // RobTime 3 would also refuse; with gems, RobTime 3 gives NotEnoughRobTime. RobTime 1 gets
        // past this check.
        mm.RobTime = 3;
        Hero.MyHero.Gem = 0;
        World.Click(f.slots[0].btn);
        HasTip("NotEnoughGem");
        Hero.MyHero.Gem = 60;
        World.Click(f.slots[0].btn);
        HasTip("NotEnoughRobTime");
        mm.RobTime = 1;
        // The protected mine is refused before any sidekick request, which is why op 212 has not
        // been sent yet.
        World.Click(f.slots[2].btn);
        HasTip("StillInProtectedTime");
        Assert.Equal(0, World.Count(server, 212));
        World.Click(f.slots[0].btn);
        World.Request(server, 212);
        World.Until(() => World.Shown(ID_FRAME.ID_SIDEKICK_FRAME));
        var picker = World.Frame<SidekickFrame>(ID_FRAME.ID_SIDEKICK_FRAME);
        // Row 1 shows Ally with level 12. Only two sidekicks came back, so slot 2 stays hidden.
        Assert.Equal(new[] { "Ally", "12" }, picker.slots[1].lb_cols.Take(2).Select(l => l.text));
        Assert.False(picker.slots[2].gameObject.activeSelf);
        World.Click(picker.slots[1]);
        Assert.Equal("Ally", picker.lb_Choosed.text);
        World.Click(picker.btn_Enter);
        var take = World.Request(server, 98);
        // The take request carries page 3, slot 0 and the chosen sidekick's id 502. The picker
        // closes while the mine screen stays.
        Assert.Equal(new object[] { 3, 0, 502L }, new[] { take.Get(0), take.Get(1), take.Get(2) });
        Assert.True(World.Shown(ID_FRAME.ID_MINE_FRAME) && !World.Shown(ID_FRAME.ID_SIDEKICK_FRAME));

        // Clicking the slot itself, not its button, opens the detail screen. For an empty mine it
        // shows the localized NoHave as the holder.
        World.Click(f.slots[0]);
        var des = World.Frame<MineDesFrame>(ID_FRAME.ID_MINE_DES_FRAME);
        Assert.Equal(new[] { Localization.Localize("NoHave"), "SmallMine", "CaptureIng" }, new[] { des.lb_PlayerName.text, des.loc_Title.Key, des.loc_OneBtn.Key });
        World.Key(KeyCode.Escape);
        Assert.Equal(new[] { ID_FRAME.ID_MINE_FRAME }, World.Shown());
        World.Click(f.slots[1]);
        Assert.Equal(new[] { ID_FRAME.ID_MINE_DES_FRAME }, World.Shown());
        // The detail screen for Cid's mine shows a speed of 300 and offers only Rob.
        Assert.Equal(new[] { "300" }, des.loc_Speed.RepacleText);
        Assert.Equal(new[] { "Cid", "NormalMine", "robMine" }, new[] { des.lb_PlayerName.text, des.loc_Title.Key, des.loc_OneBtn.Key });
        Assert.True(des.btn_Rob.gameObject.activeSelf && !des.btn_Dig.gameObject.activeSelf && !des.btn_GiveUp.gameObject.activeSelf);
        World.Tick();
        // Six hours of time are expected, with the same allowance for elapsed seconds as the
        // protection countdown.
        Assert.Matches(@"^(06:00:00|05:59:\d\d)$", des.lb_time.text);
        World.Click(des.btn_Rob);
        World.Until(() => World.Shown(ID_FRAME.ID_SIDEKICK_FRAME));
        // Rob fetches the sidekick list again (the second op 212), and the picker's choice starts
        // empty.
        Assert.Equal(2, World.Count(server, 212));
        Assert.Equal(string.Empty, picker.lb_Choosed.text);
        World.Click(picker.btn_Enter);
        World.Until(() => World.Count(server, 98) == 2);
        take = World.Request(server, 98);
        // Entering with no choice sends -1 as the sidekick id, this time for slot 1.
        Assert.Equal(new object[] { 3, 1, -1L }, new[] { take.Get(0), take.Get(1), take.Get(2) });
        // The matched op 98 reply names holder 79, so a mine fight is requested against that id.
        var fight = World.Request(server, 90);
        Assert.Equal((byte)PKType.PK_Mine, fight.Get(0));
        Assert.Equal(new long[] { 79 }, fight.Get(1));
    }

    // I20, I22, I23: Collect -> yield collected, refused again within 120 min; the hero's mine's detail -> yield, Dig and
    // Give up; Give up -> request, the mine is free again; back key closes
    [Fact]
    public void CollectThenGiveUpTheHerosMine()
    {
        using var server = World.Online();
        var f = MineScreen(server, true, """,{ "op": 208 }, { "op": 99 }""");
        var mine = MineManager.MyMineManager.MyMine;
        World.Click(f.btn_Collect);
        // Collect sends op 208 with byte 0 and brings the mine's award to 0.
        Assert.Equal((byte)0, World.Request(server, 208).Get(0));
        Assert.Equal(0, mine.GetAward());
        // A second Collect inside the waiting time only gives a tip; no second op 208 is sent.
        World.Click(f.btn_Collect);
        HasTip("NotEnoughOccupyTime");
        Assert.Equal(1, World.Count(server, 208));
        World.Click(f.slots[1]);
        var des = World.Frame<MineDesFrame>(ID_FRAME.ID_MINE_DES_FRAME);
        Assert.Equal(new[] { "Hero", "NormalMine" }, new[] { des.lb_PlayerName.text, des.loc_Title.Key });
        // The detail screen for the hero's own mine offers Dig and Give up but not Rob.
        Assert.True(!des.btn_Rob.gameObject.activeSelf && des.btn_Dig.gameObject.activeSelf && des.btn_GiveUp.gameObject.activeSelf);
        World.Tick();
        // With the yield just collected, the amount shows the localized NoHave.
        Assert.Equal(Localization.Localize("NoHave"), des.lb_Amout.text);
        World.Click(des.btn_GiveUp);
        World.Request(server, 99);
        // After op 99 the mine is free again, and the detail screen closes back to the mine
        // screen.
        Assert.Equal(MineState.Mine_None, mine.m_State);
        Assert.Equal(new[] { ID_FRAME.ID_MINE_FRAME }, World.Shown());
        World.Key(KeyCode.Escape);
        Assert.Empty(World.Shown());
    }

    // I26, I27: reward only when claimable; buff by spirit short, buffs maxed; guard room; a lower damage tier (the room's
    // screen shows the others)
    [Fact]
    public void WorldBossRulesAndDerivedValues()
    {
        using var server = World.Online("""{ "op": 107 }""");
        var wb = WorldBossManager.MyWorldBossManager;
        // While the reward is not claimable, the apply must send nothing; the final check that no
        // op 210 was sent covers this.
        wb.m_bIsCanGetReward = false;
        wb.ApplyGetMyWorldBossAward();
        wb.m_nMyDamage = 6000;
        wb.m_nMyBuff = 1;
        // At buff level 1 a buff costs 200 spirit (the room test's cost label), so 199 is one
        // short and gives NotEnoughEnergy.
        Hero.MyHero.Spirit = 199;
        wb.ApplyGetBuff(false);
        HasTip("NotEnoughEnergy");
        // At buff level 3 the next percent and both costs all read -1, and asking again, even by
        // gem, gives AddBuffMax.
        wb.m_nMyBuff = 3;
        Assert.Equal(new[] { -1, -1, -1 }, new[] { wb.m_NextUpPercent, wb.m_BuffCostNormal, wb.m_BuffCostGem });
        wb.ApplyGetBuff(true);
        HasTip("AddBuffMax");
        // 5000 damage gives an award of 10. The room test, at 6000 damage, shows 30.
        wb.m_nMyDamage = 5000;
        Assert.Equal(10, wb.m_nMyAward);
        // Entering the guard room sends op 107.
        wb.ApplyEnterGuildGuardRoom();
        World.Request(server, 107);
        Assert.Equal(0, World.Count(server, 210));
        // The buff level is shared and reset for later tests.
        wb.m_nMyBuff = 0;
    }

    // I26, I28: the assistant's Go -> the entry screen, which asks for the last rank and reward state; Rank -> its rows;
    // Obtain -> claimed; Challenge -> the boss's room: the copy, the room screen with the hero's info and buffs; a buff
    // bought by spirit; the room's ranking; leaving -> city. Network box; close and back key close all.
    [Fact]
    public void WorldBossEntryAndRoom()
    {
        // Scripted replies: op 209 (last rank -1, reward claimable), op 210 (claim), op 106
        // (challenge), a two-row op 89 ranking, op 211 (room info), and event 138 with byte 30
        // answered by event 83 raising the buff level to 2.
        using var server = World.Online("""
            { "op": 209, "params": { "0": -1, "1": true } }, { "op": 210 }, { "op": 106, "params": { "0": 4001 } },
            { "op": 89, "params": { "0": {"byte":6}, "3": {"string[]":["Ann","Hero"]}, "5": {"int[]":[1,1]}, "6": {"int[]":[9000,6000]} } },
            { "op": 211, "params": { "0": 2, "1": 6000, "2": 1, "3": "Killer" } },
            { "event": 138, "match": { "key": 2, "value": {"byte":30} }, "events": [{ "code": 83, "params": { "0": 2 } }] }
            """);
        var wb = WorldBossManager.MyWorldBossManager;
        Game.Instance.bIsChallenge = false;
        wb.m_PlayerInfo.Clear();
        wb.m_nMyBuff = 0;
        var f = World.Frame<WorldBossDescFrame>(ID_FRAME.ID_WORLD_BOSS_DESC_FRAME);
        var mark = f.obtainGiftObj.GetComponent<UISprite>();
        // Before the reply, the entry screen shows the manager's last rank 7 and a non-white gift
        // mark, since the reward is not yet claimable.
        wb.m_nMyLastRank = 7;
        wb.m_bIsCanGetReward = false;
        AssistantManager.MyAssistantManager.AssistGoTo(AssistUIType.AssistUI_WorldBoss, ID_FRAME.ID_HELP_FRAME);
        Assert.True(World.Shown(ID_FRAME.ID_WORLD_BOSS_DESC_FRAME));
        Assert.Equal(new[] { "7" }, f.loc_LastRank.RepacleText);
        Assert.NotEqual(Color.white, mark.color);
        World.Request(server, 209);
        World.Until(() => wb.m_bIsCanGetReward);
        // A last rank of -1 shows as the localized "none", and a claimable reward turns the mark
        // white.
        Assert.Equal(new[] { Localization.Localize("none") }, f.loc_LastRank.RepacleText);
        Assert.Equal("LastRank", f.loc_LastRank.Key);
        Assert.Equal(Color.white, mark.color);
        var rows = f.GetComponentInChildren<UIWorldBossRank>().slots;
        // The rank rows stay hidden until Rank is clicked.
        Assert.False(rows[0].gameObject.activeSelf);
        World.Click(f.btn_Rank);
        Assert.Equal((byte)ListType.List_WorldBoss, World.Request(server, 89).Get(0));
        World.Until(() => rows[1].gameObject.activeSelf);
        // Row 1 shows position 2, Hero and 6000 damage from the reply's arrays.
        Assert.Equal(new[] { "2", "Hero", "6000" }, rows[1].lb_cols.Select(l => l.text));
        World.Click(f.btn_ObtainGift);
        World.Request(server, 210);
        // The claim reply turns the mark away from white again.
        World.Until(() => mark.color != Color.white);
        // The first click turns showing other players off; the second turns it back on before the
        // challenge.
        World.Click(f.cb_NetOptimize);
        Assert.False(wb.m_bShowOtherPlayer);
        World.Click(f.cb_NetOptimize);
        World.Click(f.btn_Challenge);
        // Challenge sends op 106 with true. The boss scene loads with only the room frame shown.
        Assert.Equal(true, World.Request(server, 106).Get(0));
        World.Until(() => World.Shown(ID_FRAME.ID_WORLD_BOSS_FRAME));
        Assert.Equal("Boss01", Application.loadedLevelName);
        Assert.Equal(new[] { ID_FRAME.ID_WORLD_BOSS_FRAME }, World.Shown());
        var room = World.Frame<WorldBossFrame>(ID_FRAME.ID_WORLD_BOSS_FRAME);
        World.Request(server, 211);
        World.Until(() => room.lb_Damage.text == "6000");
        // Room info: rank 2, award 30 and killer from the reply. Buff level 1 shows 10% with 20%
        // next, costing 200 spirit or 20 gems.
        Assert.Equal(new[] { "2", "30", "Killer", "10%", "20%", "200", "20" },
            new[] { room.lb_MyRank.text, room.lb_Award.text, room.lb_Killer.text, room.lb_Buff.text, room.lb_NextBuff.text, room.lb_Cost.text, room.lb_CostGem.text });
        // Spirit exactly equals the 200 cost, so the buy goes through as event 138 with byte 30
        // and 0.
        Hero.MyHero.Spirit = 200;
        World.Click(room.btn_Buff);
        var raised = World.Raised(server, 138);
        Assert.Equal(new object[] { (byte)30, 0 }, new[] { raised.Get(2), raised.Get(4) });
        // The answering event raises the level to 2 (20%). The next step then reads 30% and costs
        // 300.
        World.Until(() => room.lb_Buff.text == "20%");
        Assert.Equal(new[] { "30%", "300" }, new[] { room.lb_NextBuff.text, room.lb_Cost.text });
        World.Click(room.btn_Rank);
        World.Until(() => World.Count(server, 89) == 2);
        Assert.Equal("Ann", room.rank.slots[0].lb_cols[1].text);
        // Leaving returns to the city scene with no frame shown.
        World.Click(room.btn_Leave);
        World.Until(() => Application.loadedLevelName == CopyManager.CityScene);
        Assert.Empty(World.Shown());
        World.Open<WorldBossDescFrame>(ID_FRAME.ID_WORLD_BOSS_DESC_FRAME);
        World.Click(f.btn_Close);
        Assert.Empty(World.Shown());
        World.Open<WorldBossDescFrame>(ID_FRAME.ID_WORLD_BOSS_DESC_FRAME);
        World.Key(KeyCode.Escape);
        Assert.Empty(World.Shown());
        wb.m_nMyBuff = 0;
    }

    /// <summary>
    /// Builds the ready-check parameters. The hero's id comes first, so heroState sets the hero's
    /// ready state while Mate's is always 1.
    /// </summary>
    static Dictionary<byte, object> Team(int copy, int heroState)
    {
        return World.D(0, copy, 2, new long[] { 4294967297, 8 }, 3, new[] { "Hero", "Mate" }, 4, new[] { "warrior", "mage" }, 5, new[] { 10, 12 },
            6, new[] { heroState, 1 });
    }

    static MutiPlayerFubenTipFrame ReadyCheck(GameServerStandIn server, int copy)
    {
        // Pushes event 81 with the hero not ready, then waits for the ready-check frame.
        server.PushEvent(81, Team(copy, 0));
        World.Until(() => World.Shown(ID_FRAME.ID_MUTI_PLAYER_FUBEN_TIP_FRAME));
        return World.Frame<MutiPlayerFubenTipFrame>(ID_FRAME.ID_MUTI_PLAYER_FUBEN_TIP_FRAME);
    }

    // I29: ready check -> dungeon, countdown, members; leaving the sign-up; Prepare -> ready sent, countdown stopped
    [Fact]
    public void ReadyCheckShowsTheTeamAndPrepares()
    {
        using var server = World.Online("""{ "op": 86, "params": { "2": {"long[]":[4294967297,8]}, "3": {"string[]":["Hero","Mate"]}, "6": {"int[]":[1,1]} } }""");
        var f = ReadyCheck(server, 2001);
        // Copy 2001 shows the localized Copy_TeamCave, with 10 as the second value.
        Assert.Equal(new[] { Localization.Localize("Copy_TeamCave"), "10" }, f.loc_des.RepacleText);
        Assert.Equal("MutiPlaerStartTip", f.loc_des.Key);
        Assert.Equal(new[] { "Mate", "12", "mage" }, new[] { f.members[1].lb_Name.text, f.members[1].lb_Level.text, f.members[1].sp_RoleType.spriteName });
        // Only the member with state 1 (Mate) shows ready. Only two members came, so the third row
        // hides.
        Assert.True(f.members[1].go_Ready.activeSelf && !f.members[0].go_Ready.activeSelf);
        Assert.False(f.members[2].gameObject.activeSelf);
        Assert.True(f.btn_Prepare.gameObject.activeSelf && f.btn_exit[0].gameObject.activeSelf && !f.btn_exit[1].gameObject.activeSelf);
        World.Tick();
        // The countdown starts at 15 seconds, and 00:14 is accepted because a second may pass.
        Assert.Matches("^00:1[45]$", f.loc_Time.text);
        // Leaving the sign-up sends MULTI_COPY_STOP_APPLY with the copy id, but the frame stays,
        // so Prepare can still be clicked.
        World.Click("MutiPlayerFubenTipFrame/btn_ExitRegistration");
        Assert.Equal(2001, World.Request(server, NetOpCode.MULTI_COPY_STOP_APPLY).Get(0));
        World.Click(f.btn_Prepare);
        var ready = World.Request(server, 86);
        // Prepare sends the copy id and true. The reply swaps Prepare and the first exit button
        // for the second exit button.
        Assert.Equal(new object[] { 2001, true }, new[] { ready.Get(0), ready.Get(1) });
        World.Until(() => f.btn_exit[1].gameObject.activeSelf);
        Assert.False(f.btn_Prepare.gameObject.activeSelf || f.btn_exit[0].gameObject.activeSelf);
        // After moving the clock past the 15 seconds, a prepared hero keeps the frame and sends no
        // second op 86.
        Localtimeadjustment.AddSeconds(20);
        World.Tick(5);
        Assert.True(World.Shown(ID_FRAME.ID_MUTI_PLAYER_FUBEN_TIP_FRAME));
        Assert.Equal(1, World.Count(server, 86));
    }

    // I29 on: the ready team's copy is a room shared with the team: its leader is master and his monsters raise
    // their sync events with his number as their target, the other member's row shows; leaving the copy leaves the room
    [Fact]
    public void TheTeamsCopyIsItsRoomWhoseLeaderRaisesTheMonsterEventsAndShowsTheOtherMember()
    {
        // The op 86 reply is followed by event 84: copy 1001 led by the hero's id, with health
        // 850/1000 for the hero and 300/500 for Mate.
        using var server = World.Online("""
            { "op": 86, "events": [{ "code": 84, "params": { "0": 1001, "1": {"long": 4294967297},
              "2": {"long[]":[4294967297,8]}, "3": {"string[]":["Hero","Mate"]}, "4": {"string[]":["warrior","mage"]},
              "5": {"int[]":[10,12]}, "9": {"int[]":[850,300]}, "10": {"int[]":[1000,500]} } }] }
            """);
        // The test starts outside a challenge; ChallengeSkipDoubleAndStart sets this flag on the
        // shared manager.
        CopyManager.MyCopyManager.m_bIsInChallenge = false;
        try
        {
            World.Click(ReadyCheck(server, 1001).btn_Prepare);
            World.Until(() => Game.Instance.IsMultiCopy(), "the copy's room was not set");
            // The leader id in event 84 is the hero's own, so the hero is master.
            Assert.True(MultiplayManager.Instance.IsMaster);
            World.Received(server, r => r.Kind == RequestKind.Event && r.Code >= NetEventType.LOGIC_MONSTER_ANI_ACT_CHANGE && r.Code <= NetEventType.LOGIC_MONSTER_SKILL,
                "a monster sync event");
            // The hero's number in the room is expected to be 0, sent as a short under playerId.
            World.Received(server, r => r.Kind == RequestKind.Event && r.Code == NetEventType.LOGIC_SERVER_CHANGE_TARGET
                && Equals(r.Get((byte)ParameterCode.playerId), (short)0), "a target event with the hero's number");
            MemberInforScripte row = World.Main.GetComponentsInChildren<MemberInforScripte>()[0];
            // The member row shows Mate's second entries: level 12 as "Lv.12" and health 300 of
            // 500.
            Assert.Equal(new[] { "Mate", "Lv.12", "300/500", "mage" }, new[] { row.nameLabel.text, row.levelLabel.text, row.hpSlider.lb.text, row.icon.spriteName });
        }
        finally
        {
            // Leaving in finally keeps the room from staying set for later tests, even when an
            // assertion fails. The checks after it confirm that the room and its members are
            // cleared.
            CopyManager.MyCopyManager.BackToCity();
        }
        Assert.False(Game.Instance.IsMultiCopy());
        Assert.Empty(MultiplayManager.Instance.MembersInRoom);
    }

    // I30: exit -> not ready (level group); back key -> dismiss (temple); timeout -> not ready; each closes all
    [Fact]
    public void ReadyCheckDeclinesOnExitBackKeyOrTimeout()
    {
        using var server = World.Online("""{ "op": 86 }, { "op": 87 }""");
        var f = ReadyCheck(server, 2001);
        // Exit sends op 86 with false and closes everything.
        World.Click(f.btn_exit[0]);
        Assert.Equal(false, World.Request(server, 86).Get(1));
        Assert.Empty(World.Shown());
        ReadyCheck(server, 3001);
        World.Tick();
        // For copy 3001, Escape dismisses with op 87 carrying that copy id, instead of an op 86
        // refusal.
        World.Key(KeyCode.Escape);
        Assert.Equal(3001, World.Request(server, 87).Get(0));
        Assert.Empty(World.Shown());
        ReadyCheck(server, 2001);
        // Letting the 15 seconds run out closes the frame and sends a second op 86 as a refusal.
        Localtimeadjustment.AddSeconds(15);
        World.Tick();
        Assert.Empty(World.Shown());
        World.Until(() => World.Count(server, 86) == 2);
    }
}
