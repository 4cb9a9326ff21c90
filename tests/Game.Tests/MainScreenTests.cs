// Area E: the main screen (MainFrame), the mail box and the small head-up widgets.
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts and ends with Fresh, because the managers it touches are singletons that
/// outlive a test instance. xUnit builds a new instance of the class for every test and disposes it
/// afterwards.
/// </summary>
public class MainScreenTests : IDisposable
{
    /// <summary>
    /// Runs before every test, so each one starts with the manager fields back at their new-game
    /// values.
    /// </summary>
    public MainScreenTests()
    {
        Fresh();
    }

    /// <summary>
    /// Runs after every test, so nothing it changed stays in the singletons for whatever runs next.
    /// </summary>
    public void Dispose()
    {
        Fresh();
    }

    /// <summary>The manager states these tests change, as a new game has them.</summary>
    static void Fresh()
    {
        // Gift and pay-gift states go back to Gift_None or false, the values that the tests'
        // pushed GIFT_STATE and PAY_GIFT_STATE events then change.
        GiftManager.MyGiftManager.IsCanGetGP = false;
        GiftManager.MyGiftManager.nGemGiftGet = GiftStatus.Gift_None;
        PayGiftManager pay = PayGiftManager.MyPayGiftManager;
        pay.m_FirstPayState = GiftStatus.Gift_None;
        // The chained assignment clears both flags at once.
        pay.m_bShine = pay.m_bshow = false;
        // An empty list rather than null, so the mail tests start with an empty box and a zero
        // badge.
        MailBoxManager.MyMailBoxManager.SetMails(new List<SingleMail>());
        MailBoxManager.MyMailBoxManager.NewMail = 0;
        // Zeroes the done and in-progress counts together, which the branch mission marker test
        // then sets by event.
        BranchMissionManager.MyManager.m_nCompletedMission = BranchMissionManager.MyManager.m_nDoingMission = 0;
        // An empty array leaves the VIP badge nothing to count until VIP_GIFT_STATE arrives.
        VIPManager.MyVIPManager.m_VipGift = new GiftStatus[0];
        // The name plate and party-member tests add players to this shared list.
        MultiplayManager.Instance.MembersInRoom.Clear();
        ActivityManager.MyActivityManager.m_Activities.Clear();
        // E4 sets both apply flags to switch the team-copy button's text key, so both are cleared
        // here.
        CopyManager.MyCopyManager.m_bIsApplying = CopyManager.MyCopyManager.m_bIsApplyingDemonSquare = false;
        GambleManager.MyGambleManager.m_bOpen = false;
        ExchangeManager.MyExchangeManager.m_bShowPraiseUI = false;
        Game.Instance.bIsChallenge = false;
        // Drops the delegate that E24 points at its own list, so later tests do not keep appending
        // to it.
        GlobalTools.Instance.onShaLou = null;
        World.FreshPeer();
    }

    // E1
    [Fact]
    public void EnteringTheCityTellsTheMapAndShowsServerTimeForSixSeconds()
    {
        using GameServerStandIn server = World.Online();
        // The CHANGE_MAP_OK request sent on entering the city carries the current copy ID as its
        // first parameter.
        Assert.Equal(CopyManager.MyCopyManager.m_nCurrentCopyID, World.Request(server, NetOpCode.CHANGE_MAP_OK).Get(0));
        MainFrame main = World.Main;
        World.Until(() => main.mShowTime.text.Length > 0, "no server time shown");
        // The shown text is the server time 1700000000 in Unix seconds, turned to local time as
        // HH:mm:ss. It therefore passes in any time zone.
        Assert.Equal(DateTimeOffset.FromUnixTimeSeconds(1700000000).LocalDateTime.ToString("HH:mm:ss"), main.mShowTime.text);
        // While the time is shown, the panel sits slid in at x 88. At the end it has moved back
        // out to -110.
        Assert.Equal(88f, main.Go_Time.transform.localPosition.x);
        // The condition never holds, so this runs the full tick budget before the polls are
        // counted.
        Driver.TickUntil(() => false, 400, 2);
        int polls = server.Requests.Count(r => r.Code == NetOpCode.GET_SERVER_TIME);
        Driver.TickUntil(() => false, 100, 2);
        // At least six GET_SERVER_TIME polls were sent during the first stretch. The equality
        // after the second stretch shows the polling stopped instead of going on.
        Assert.True(polls >= 6, "polled " + polls);
        Assert.Equal(polls, server.Requests.Count(r => r.Code == NetOpCode.GET_SERVER_TIME));
        Assert.Equal(-110f, main.Go_Time.transform.localPosition.x);
    }

    // E2
    [Fact]
    public void HeroValuesFillTheHeadUpLabelsAndBars()
    {
        World.Boot();
        MainFrame main = World.Main;
        Hero hero = Hero.MyHero;
        // VIP level 13 is shown as "GM" with its collider on. VIP 4 shows "VIP.4", and VIP 0 shows
        // an empty label with the collider off.
        hero.myRoleData.mVIPLevel = 13;
        hero.mFightPower = 777;
        hero.Gold = 5000;
        hero.MaxHP = 200;
        // HP 50 of MaxHP 200 gives a bar scale of 50 / 200 = 0.25.
        hero.HP = 50;
        hero.Level = 12;
        hero.Name = "Bram";
        // 20000000 gems are shortened to "20000K", while 10000000 later is shown in full. The
        // shortening therefore only starts somewhere above ten million.
        hero.Gem = 20000000;
        Assert.Equal("Bram", main.lb_Name.text);
        Assert.Equal("12", main.lb_lv.text);
        Assert.Equal(0.25f, main.sd2HP.sp.transform.localScale.x);
        Assert.Equal("20000K", main.lb_Dimand.text);
        Assert.Equal("5000", main.lb_God.text);
        Assert.Equal("GM", main.lb_VIP.text);
        Assert.True(main.lb_VIP.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal("777", main.LB_fp.text);

        hero.myRoleData.mVIPLevel = 4;
        hero.mFightPower = 5;
        // Writing the role data's Gem directly triggers no refresh, so the label changes only when
        // the attribute event is raised next.
        hero.myRoleData.Gem = 10000000;
        // A MISSION event refreshes the VIP and gem labels but leaves fight power at "777". Only
        // the POWER event below brings it to "5".
        Hero.RaiseAttrChanged(Hero.E_ATTR_DATA.MISSION);
        Assert.Equal("VIP.4", main.lb_VIP.text);
        Assert.Equal("10000000", main.lb_Dimand.text);
        Assert.Equal("777", main.LB_fp.text);

        hero.myRoleData.mVIPLevel = 0;
        // The POWER event also redraws the VIP label from the level of 0 set just before.
        Hero.RaiseAttrChanged(Hero.E_ATTR_DATA.POWER);
        Assert.Equal("", main.lb_VIP.text);
        Assert.False(main.lb_VIP.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal("5", main.LB_fp.text);
        Assert.Empty(Driver.Exceptions);
    }

    // E3 (MainFrame.cs:1178 mended: the activity and peerage refreshes reach the buttons)
    [Fact]
    public void ServerStatePushesShowTheGiftPayAndLevelGatedButtons()
    {
        using GameServerStandIn server = World.Online();
        MainFrame main = World.Main;
        var early = new GameObject("early");
        var late = new GameObject("late");
        // Two level-gated buttons at levels 10 and 11. After the first push only the level-10 one
        // shows, so the hero's level at that point is at least 10 and below 11.
        main.m_OpenBtn = new[] { new OpenBtn { level = 10, btn = early }, new OpenBtn { level = 11, btn = late } };
        // World.D takes parameter keys and values in pairs, here key 0 = true and key 1 =
        // Gift_CanGet.
        server.PushEvent(NetEventCode.GIFT_STATE, World.D(0, true, 1, (int)GiftStatus.Gift_CanGet));
        World.Until(() => main.btn_ObtainPhyisc.gameObject.activeSelf, "stamina button not shown");
        Assert.True(main.btn_GetGem.gameObject.activeSelf);
        Assert.True(early.activeSelf);
        Assert.False(late.activeSelf);

        // A first-pay state of Gift_Got hides the first-pay button, and the same push shows the
        // HaoLi button.
        server.PushEvent(NetEventCode.PAY_GIFT_STATE, World.D(0, (int)GiftStatus.Gift_Got, 1, false, 2, true));
        World.Until(() => !main.btn_RechargeGift.activeSelf, "first-pay button still shown");
        Assert.True(main.btn_HaoLi.gameObject.activeSelf);

        SingleActivity act = ActivityManager.MyActivityManager.m_ActivitiesAll[102];
        ActivityManager.MyActivityManager.m_Activities.Add(act);
        // The activity is put in the active list first, so its state push counts. Two of the three
        // state bytes are 1 and the badge reads "2".
        server.PushEvent(NetEventCode.ACTIVITY_STATE, World.D(0, 102, 1, new byte[] { 1, 1, 0 }));
        World.Until(() => main.lb_ServiceActionNum.enabled, "activity badge not shown");
        Assert.Equal("2", main.lb_ServiceActionNum.text);

        Hero.MyHero.myRoleData.Level = 11;
        // Raising the level alone changes nothing on screen. The peerage refresh is what re-checks
        // the level gates, and it now shows the level-11 button.
        PeeragesManager.MyPeeragesManager.OnRefresh();
        Assert.True(late.activeSelf);
    }

    // E4
    [Fact]
    public void MailVipAndTeamCopyBadgesFollowTheirManagers()
    {
        using GameServerStandIn server = World.Online();
        MainFrame main = World.Main;
        server.PushEvent(NetEventCode.MAIL_NOTICE, World.D(0, 3));
        World.Until(() => main.lb_MessageNum.text == "3", "mail badge not shown");
        Assert.True(main.sprite_MessageNum.enabled);
        // The VIP gift states {1, 2, 1, 0} hold two entries of 1, and the badge reads "2".
        server.PushEvent(NetEventCode.VIP_GIFT_STATE, World.D(0, new[] { 1, 2, 1, 0 }));
        World.Until(() => main.lb_VipNum.text == "2", "VIP badge not shown");
        Assert.True(main.sprite_VipNum.enabled);
        // A mail count of 0 hides both the number label and its sprite rather than showing "0".
        server.PushEvent(NetEventCode.MAIL_NOTICE, World.D(0, 0));
        World.Until(() => !main.lb_MessageNum.enabled, "mail badge still shown");
        Assert.False(main.sprite_MessageNum.enabled);

        // With only the team copy application pending, the button uses the "Applying" key. Once
        // the demon-square application is also pending it returns to the plain key.
        CopyManager.MyCopyManager.m_bIsApplying = true;
        World.Tick();
        Assert.Equal("btn_MutiPLFubenApplying", main.loc_MutiPlayer.key);
        CopyManager.MyCopyManager.m_bIsApplyingDemonSquare = true;
        World.Tick();
        Assert.Equal("btn_MutiPlFuben", main.loc_MutiPlayer.key);
    }

    // E5
    [Fact]
    public void EnteringTheCityReplaysThePowerEffectAndOpensTheFlaggedScreensOnce()
    {
        World.Boot();
        MainFrame main = World.Main;
        // A pending DEATH tip reason is cleared by entering the scene. The power effect shows on
        // this first entry, when that reason was pending, and not on the second.
        GameTipManager.instance.AddReson(GameTipManager.TIP_RESON.DEATH);
        Game.Instance.bIsChallenge = true;
        ExchangeManager.MyExchangeManager.m_bShowPraiseUI = true;
        // Both flagged screens open on this entry, and bIsChallenge is reset by it. The second
        // entry therefore opens neither, even though only the praise flag is cleared by hand.
        GameSceneManager.onEnterScene();
        Assert.True(main.go_PowerFulEffect.activeSelf);
        Assert.False(GameTipManager.instance.IsContain(GameTipManager.TIP_RESON.DEATH));
        Assert.True(World.Shown(ID_FRAME.ID_CHALLENGE_FRAME));
        Assert.True(World.Shown(ID_FRAME.ID_COMMENT_FRAME));
        Assert.False(Game.Instance.bIsChallenge);

        ExchangeManager.MyExchangeManager.m_bShowPraiseUI = false;
        // Everything is hidden before the second entry, so the empty Shown list proves this entry
        // opened nothing.
        CommonUIManager.Instance.HideAll();
        GameSceneManager.onEnterScene();
        Assert.False(main.go_PowerFulEffect.activeSelf);
        Assert.Empty(World.Shown());
    }

    // E6
    [Fact]
    public void MenuTaskAndTimeButtonsSlideTheirPanels()
    {
        World.Boot();
        MainFrame main = World.Main;
        // Opening the menu hides the chat at once. After 20 ticks the grid has grown to full scale
        // and the menu button is turned to 90 degrees; the second click reverses both.
        World.Click(main.btn_scailMenu);
        Assert.False(main.chatScript.gameObject.activeSelf);
        World.Tick(20);
        Assert.Equal(Vector3.one, main.gridMenu.transform.localScale);
        Assert.Equal(90f, main.btn_MenuScale.transform.localRotation.eulerAngles.z, 1);
        World.Click(main.btn_scailMenu);
        Assert.True(main.chatScript.gameObject.activeSelf);
        World.Tick(20);
        Assert.Equal(Vector3.zero, main.gridMenu.transform.localScale);

        // While the hero is hanging on, a menu click leaves the chat visible. The flag is cleared
        // straight after, so the task and time checks run normally.
        Hero.MyHero.mHangOn = true;
        World.Click(main.btn_scailMenu);
        Assert.True(main.chatScript.gameObject.activeSelf);
        Hero.MyHero.mHangOn = false;

        World.Click(main.btn_ScailTask);
        World.Tick(30);
        // The task panel slides to x 150 within 30 ticks of its button.
        Assert.Equal(150f, main.Go_Task.transform.localPosition.x);

        // Long after city entry the time panel has slid out to -110. A click brings it to 88, and
        // 150 ticks later it slides out again by itself.
        World.Tick(300);
        Assert.Equal(-110f, main.Go_Time.transform.localPosition.x);
        World.Click(main.btn_ShowTime);
        World.Tick(30);
        Assert.Equal(88f, main.Go_Time.transform.localPosition.x);
        World.Tick(150);
        Assert.Equal(-110f, main.Go_Time.transform.localPosition.x);
    }

    // E7
    [Fact]
    public void ActionStaminaDayMonthCardAndTeamButtonsReachTheServerAndScreens()
    {
        using GameServerStandIn server = World.Online(
            "{\"op\":19,\"params\":{\"0\":0,\"1\":2}},{\"op\":103,\"params\":{\"0\":80}},{\"op\":18,\"params\":{\"0\":60,\"1\":90}},{\"op\":14},{\"op\":60}");
        // The scripted replies handed to World.Online supply the 80 in gamePoint[1] and the 90
        // gems asserted below.
        MainFrame main = World.Main;
        World.Click(main.btn_Action);
        World.Until(() => World.Shown(ID_FRAME.ID_ACTION_FRAME), "branch missions not opened");
        server.PushEvent(NetEventCode.GIFT_STATE, World.D(0, true));
        World.Until(() => main.btn_ObtainPhyisc.gameObject.activeSelf, "stamina button not shown");
        World.Click(main.btn_ObtainPhyisc);
        // Claiming the stamina gift hides its button once the reply lands.
        World.Until(() => !main.btn_ObtainPhyisc.gameObject.activeSelf, "stamina button still shown");
        Assert.Equal(80, Hero.MyHero.AttrData.gamePoint[1]);
        World.Click(main.btn_BuyPhysics);
        World.Until(() => main.lb_Dimand.text == "90", "gems not updated");
        World.Click(main.btn_day12);
        World.Until(() => World.Shown(ID_FRAME.ID_NEW_ACTIVITY_CENTER_FRAME), "reward screen not opened");
        World.Click(main.btn_monthcards);
        Assert.True(World.Shown(ID_FRAME.ID_MONTH_CARD_FRAME));
        World.Click(main.btn_MutiPlayerFuben);
        // The team-copy button opens no screen here; it only sends MULTI_COPY_INFO, which
        // World.Request finds among the server's received requests.
        World.Request(server, NetOpCode.MULTI_COPY_INFO);
        Assert.Empty(Driver.Exceptions);
    }

    // E7 (MainFrame.cs:366 mended: the count of missions in progress is shown)
    [Fact]
    public void BranchMissionMarkerShowsDoneOrInProgress()
    {
        using GameServerStandIn server = World.Online();
        MainFrame main = World.Main;
        // Nothing done and two in progress: the marker is green, shows the count "2" on its
        // background, and has no effect.
        server.PushEvent(NetEventCode.BRANCH_MISSION_STATE, World.D(0, 0, 1, 2));
        World.Until(() => main.lb_ActionDoingNum.gameObject.activeSelf, "count in progress not shown");
        Assert.Equal("2", main.lb_ActionDoingNum.text);
        Assert.True(main.go_ActionDoingBk.activeSelf);
        Assert.True(main.sp_GreenAction.enabled);
        Assert.False(main.go_Fxs[0].activeSelf);
        // With one mission done the effect and red marker show. The in-progress count is hidden
        // even though it is still 2.
        server.PushEvent(NetEventCode.BRANCH_MISSION_STATE, World.D(0, 1, 1, 2));
        World.Until(() => main.go_Fxs[0].activeSelf, "done effect not shown");
        Assert.True(main.sp_RedAction.enabled);
        Assert.False(main.lb_ActionDoingNum.gameObject.activeSelf);
    }

    // E8: the screen's buttons reach their handlers by name: screens, requests, tips, effects
    [Fact]
    public void ButtonsCallTheirHandlersByNameOpeningScreensAndTellingTheServer()
    {
        using GameServerStandIn server = World.Online();
        // Pairs of button-name suffix and the screen that button must open; World.Click finds the
        // button by its path under MainFrame.
        var screens = new[] { ("Role", ID_FRAME.ID_PACKAGE_FRAME), ("Insert", ID_FRAME.ID_INSERT_FRAME), ("Fashion", ID_FRAME.ID_FASHION_ARMOIRE_FRAME),
            ("CatchSoul", ID_FRAME.ID_SOUL_STONE_BAG_FRAME), ("ItemFuwen", ID_FRAME.ID_REFRESH_AVATAR_FRAME), ("Soul", ID_FRAME.ID_STRENGHT_LEVEL_DETIAL_FRAME),
            ("LevelUp", ID_FRAME.ID_STRENGHT_LEVEL_FRAME), ("Exchange", ID_FRAME.ID_EXCHAGE_FRAME), ("DimandStore", ID_FRAME.ID_DIMAND_STORE_FRAME),
            ("DemonSquare", ID_FRAME.ID_FUBEN_FRAME), ("Message", ID_FRAME.ID_MESSAGE_FRAME) };
        foreach (var (button, screen) in screens)
        {
            World.Click("MainFrame/btn_" + button);
            Assert.True(World.Shown(screen), button);
            // Hiding every screen between clicks means each Shown check sees only the screen its
            // own button opened.
            CommonUIManager.Instance.HideAll();
        }
        // Clicks in the loop above also sent these two requests, one of them a guide notice
        // carrying EquipmentStrengthen.
        World.Request(server, NetOpCode.GET_WING_FASHION_INFO);
        Assert.Equal((byte)GamePfls.GuidUIType.EquipmentStrengthen, World.Request(server, NetOpCode.GUID_UI_OPENED).Get(0));
        // These buttons open no screen of their own; their results are the requests, tip, hang-on
        // flag and effect checked after the loop.
        foreach (string button in new[] { "Guild", "Skill", "Pet", "Wing", "Practice", "MessageFx", "Facebook" })
        {
            World.Click("MainFrame/btn_" + button);
        }
        World.Request(server, NetOpCode.GUILD);
        World.Request(server, NetOpCode.SKILL_OPERATE);
        World.Request(server, NetOpCode.OPEN_PET_UI);
        // The wing button, pressed by a hero below the wing level, gives a tip starting "Wings
        // open at level" instead of a screen.
        Assert.Contains(World.Tips(), t => t.StartsWith("Wings open at level"));
        Assert.True(Hero.MyHero.mHangOn && World.Main.go_MessageFx.activeSelf);
        Assert.Empty(Driver.Exceptions);
    }

    // E9
    [Fact]
    public void ActivatingTheScreenRefreshesItsButtonsAndClosesTheAccountConnection()
    {
        World.Boot();
        MainFrame main = World.Main;
        GambleManager.MyGambleManager.m_bOpen = true;
        Hero.MyHero.ExchangeTime = 0;
        // A set timestamp and a live peer, so the check below can see activation clear the
        // timestamp.
        PlatAccountPeer.Instance.dt = DateTime.Now;
        PlatAccountPeer.Instance.peer = new ExitGames.Client.Photon.Lite.LitePeer(PlatAccountPeer.Instance, ExitGames.Client.Photon.ConnectionProtocol.Udp);
        main.SetActive(false);
        // Turning the screen off and on runs its activation path. This shows the award button
        // (gamble open) and the gold text, and clears the account peer's timestamp.
        main.SetActive(true);
        Assert.True(main.btn_Award.gameObject.activeSelf);
        Assert.True(main.tx_Gold.activeSelf);
        Assert.Null(PlatAccountPeer.Instance.dt);
    }

    /// <summary>
    /// Builds one scripted mail-list reply whose keys 0 to 7 hold ids, types, titles, bodies,
    /// wards, gifts, icons and times. Keys 4 and 5 take wards and gifts, the reverse of the
    /// argument order. For three mails the ids are 1, 2, 3, the titles "m1" to "m3", the bodies
    /// "body1" to "body3", the icons "icon1" to "icon3", and every time is 1700000000.
    /// </summary>
    static string MailReply(int[] types, int[] gifts, int[] wards)
    {
        // Ids run from 1 to the number of types; the query is re-run for each Join that uses it.
        var ids = Enumerable.Range(1, types.Length);
        return "{\"op\":10,\"params\":{\"0\":{\"int[]\":[" + string.Join(",", ids) + "]},\"1\":{\"int[]\":[" + string.Join(",", types)
            + "]},\"2\":{\"string[]\":[" + string.Join(",", ids.Select(i => "\"m" + i + "\"")) + "]},\"3\":{\"string[]\":["
            + string.Join(",", ids.Select(i => "\"body" + i + "\"")) + "]},\"4\":{\"int[]\":[" + string.Join(",", wards) + "]},\"5\":{\"int[]\":["
            + string.Join(",", gifts) + "]},\"6\":{\"string[]\":[" + string.Join(",", ids.Select(i => "\"icon" + i + "\"")) + "]},\"7\":{\"long[]\":["
            + string.Join(",", ids.Select(i => 1700000000)) + "]}}}";
    }

    static MessageFrame OpenMail(GameServerStandIn server)
    {
        // The frame is opened first, but it only becomes active after the GET_MESSAGE request has
        // been answered.
        MessageFrame frame = World.Open<MessageFrame>(ID_FRAME.ID_MESSAGE_FRAME);
        World.Request(server, NetOpCode.GET_MESSAGE);
        World.Until(() => frame.gameObject.activeSelf, "mail box not shown");
        return frame;
    }

    // E10, E11
    [Fact]
    public void MailBoxShowsFiveMailsAPageByTabPagesDeletesFightMailAndCloses()
    {
        // Nine mails. The default tab lists the seven of type 1 (ids 1, 2, 4, 5, 7, 8, 9); the
        // gift tab lists type 0 and type 2 (ids 3 and 6).
        int[] types = { 1, 1, 0, 1, 1, 2, 1, 1, 1 };
        using GameServerStandIn server = World.Online(MailReply(types, new int[9], new int[9]) + ",{\"op\":12}");
        server.PushEvent(NetEventCode.MAIL_NOTICE, World.D(0, 4));
        World.Until(() => MailBoxManager.MyMailBoxManager.NewMail == 4, "no new mail");
        MessageFrame frame = OpenMail(server);
        // Opening the box resets the new-mail count of 4 to 0.
        Assert.Equal(0, MailBoxManager.MyMailBoxManager.NewMail);
        // Five rows to a page, so page one shows m1, m2, m4, m5, m7, and the sixth slot is blank;
        // seven mails make two pages.
        Assert.Equal(new[] { "m1", "m2", "m4", "m5", "m7", "" }, frame.ms.Take(6).Select(m => m.lb_Des.text));
        Assert.Equal(new[] { "1", "2" }, frame.loc_PageTip.RepacleText);
        World.Click(frame.btn_Next);
        // A second Next on the last page stays there, showing m8, m9 and a blank row on page "2"
        // of "2".
        World.Click(frame.btn_Next);
        Assert.Equal(new[] { "m8", "m9", "" }, frame.ms.Take(3).Select(m => m.lb_Des.text));
        Assert.Equal(new[] { "2", "2" }, frame.loc_PageTip.RepacleText);
        // btn_Last steps back a page, here to page one starting with m1.
        World.Click(frame.btn_Last);
        Assert.Equal("m1", frame.ms[0].lb_Des.text);

        World.Click(frame.btn_Gift);
        Assert.Equal(new[] { "m3", "m6", "" }, frame.ms.Take(3).Select(m => m.lb_Des.text));
        Assert.Equal(new[] { "1", "1" }, frame.loc_PageTip.RepacleText);
        // The delete-all button is hidden on the gift tab and used on the fight tab below.
        Assert.False(frame.btn_AllRead.gameObject.activeSelf);
        World.Click(frame.btn_Fight);
        World.Click(frame.btn_AllRead);
        World.Request(server, NetOpCode.DELETE_FIGHT_MAIL);
        World.Until(() => frame.ms[0].lb_Des.text == "", "fight mails still shown");
        // Deleting the fight mails leaves only the ids of the two gift-tab mails.
        Assert.Equal(new[] { 3, 6 }, MailBoxManager.MyMailBoxManager.m_mailIdList);

        World.Key(KeyCode.Escape);
        Assert.False(frame.gameObject.activeSelf);
        Assert.Empty(World.Shown());
    }

    // E12, E13: the reward (the README's reply) puts its items into the packs and sets the gold and gems
    [Fact]
    public void MailRowOpensItsDetailAndObtainTakesTheRewardAndSaves()
    {
        using GameServerStandIn server = World.Online(MailReply(new[] { 0, 2, 0 }, new[] { 1, 1, 0 }, new[] { 0, 5, 0 }));
        MessageFrame frame = OpenMail(server);
        World.Click(frame.btn_Gift);
        UIMessageSlot row = frame.ms[0];
        DateTime t = DateTimeOffset.FromUnixTimeSeconds(1700000000).LocalDateTime;
        // The row's time is 1700000000 in local time, filled into MailTime as year, month, day,
        // hour and a two-digit minute.
        Assert.Equal(new[] { t.Year + "", t.Month + "", t.Day + "", t.Hour + "", t.Minute.ToString("D2") }, row.loc_time.RepacleText);
        Assert.Equal("MailTime", row.loc_time.Key);
        Assert.Equal("icon1", row.icon.spriteName);
        Assert.True(row.btn.gameObject.activeSelf);
        Assert.Equal("Open", row.loc_btn_text.Key);
        // The third mail, whose gift entry is 0, has no button.
        Assert.False(frame.ms[2].btn.gameObject.activeSelf);

        World.Click(row.btn);
        Assert.True(row.single_message.activeSelf);
        Assert.False(row.message_list.activeSelf);
        // For this mail the title "m1" is used as the detail's title key and the body as its text.
        Assert.Equal("m1", row.content_tit_text.Key);
        Assert.Equal("body1", row.content_text.text);
        Assert.Equal("Obtain", row.loc_obtain_btn_text.Key);
        World.Click(row.obtain_btn);
        // Obtaining sends GET_MESSAGE_WARD with mail id 1, then a SAVE_ROLE_INFO request.
        Assert.Equal(1, World.Request(server, NetOpCode.GET_MESSAGE_WARD).Get(0));
        World.Request(server, NetOpCode.SAVE_ROLE_INFO);
        World.Until(() => World.Main.lb_God.text == "13500", "the gold was not set");
        // The gold, item counts and gems come from the reward reply.
        Assert.Equal((5, 1, "370"), (Hero.MyHero.HeroBackpack.CountItemNum(1003), Hero.MyHero.HeroBackpack.CountItemNum(1001), World.Main.lb_Dimand.text));
        // The obtained mail is removed, leaving ids 2 and 3.
        Assert.Equal(new[] { 2, 3 }, MailBoxManager.MyMailBoxManager.m_mailIdList);
        Assert.Equal(2, MailBoxManager.MyMailBoxManager.m_MailList.Count);
        Assert.True(row.message_list.activeSelf);

        World.Until(() => frame.ms[0].lb_Des.text == "m2", "mail box not redrawn");
        UIMessageSlot rank = frame.ms[0];
        World.Click(rank.btn);
        // The second mail, of type 2, shows a fixed "SystemMail" title key with its title as the
        // text, and a Delete button instead of Obtain.
        Assert.Equal("SystemMail", rank.content_tit_text.Key);
        Assert.Equal("m2", rank.content_text.text);
        Assert.Equal("Delete", rank.loc_obtain_btn_text.Key);
        World.Click(rank.btn_back);
        Assert.True(rank.message_list.activeSelf);
        Assert.False(rank.single_message.activeSelf);
    }

    /// <summary>
    /// Boots the game and adds the game camera, hero object and effects root that the plates need.
    /// Tests find the plates' labels under the returned root.
    /// </summary>
    static Transform PlateScene()
    {
        World.Boot();
        new GameObject("game camera", typeof(Camera)).AddComponent<CameraController>();
        Hero.MyHero.heroObj = new GameObject("hero");
        return new GameObject("effects").AddComponent<SceneEffectRoot>().transform;
    }

    /// <summary>
    /// A RoleData on its own object, carrying the given id, name, VIP level and peerage level.
    /// </summary>
    static RoleData Role(long id, string name, int vip, int peerage)
    {
        RoleData rd = new GameObject(name).AddComponent<RoleData>();
        rd.DataRaw = new RoleDataRaw { RoleID = id, RoleName = name, mVIPLevel = vip };
        rd.DataRaw.mHeroPeerage.m_nLevel = peerage;
        return rd;
    }

    static string[] Texts(Transform root)
    {
        // The true argument also returns inactive labels, so a hidden or emptied label still keeps
        // its place in the array.
        return root.GetComponentsInChildren<UILabel>(true).Select(l => l.text).ToArray();
    }

    static Vector3 Projected(Vector3 world)
    {
        // Where a plate should sit: the world point is taken to the screen by the game camera,
        // then back to world space by the UI camera found for layer 10.
        return UICamera.FindCameraForLayer(10).camera.ScreenToWorldPoint(CameraController.m_Can.WorldToScreenPoint(world));
    }

    // E14, E15
    [Fact]
    public void NamePlateShowsVipNameGuildAndTitleAndFollowsTheRole()
    {
        Transform root = PlateScene();
        RoleData rd = Role(7, "Bram", 6, 2);
        // The guild name comes from the room member whose PlayerID matches the role id 7.
        MultiplayManager.Instance.MembersInRoom.Add(new Player(1) { PlayerID = 7, guildName = "Owls" });
        rd.gameObject.AddComponent<UIHeaderInfor>().m_roleData = rd;
        World.Tick(2);
        // The members are cleared after the plate has read the guild. The 50 ticks below then
        // redraw it with an empty guild.
        MultiplayManager.Instance.MembersInRoom.Clear();
        // Peerage 2 shows the title "Viscount"; the VIP prefix and name sit in one label with
        // their own colours.
        Assert.Equal(new[] { "[00BFFF]vip.6[-] [ffffff]Bram[-]", "[FFCC33]<Owls>[-]", "[00d2ff]Viscount[-]" }, Texts(root));
        UILabel[] labels = root.GetComponentsInChildren<UILabel>(true);
        Assert.All(labels, l => Assert.True(l.enabled && l.font != null));
        // The title label sits at y 30 while the guild shows and drops to 10 once the guild label
        // is empty.
        Assert.Equal(30f, labels[2].transform.localPosition.y);

        rd.DataRaw.RoleName = "Cora";
        rd.DataRaw.mVIPLevel = 13;
        World.Tick(50);
        // VIP 13 changes the prefix to "GM" in another colour, and the new name is picked up from
        // the raw data.
        Assert.Equal(new[] { "[ffa500]GM[-] [ffffff]Cora[-]", "", "[00d2ff]Viscount[-]" }, Texts(root));
        Assert.Equal(10f, labels[2].transform.localPosition.y);

        rd.transform.position = new Vector3(3, 0, 4);
        World.Tick();
        Vector3 at = Projected(rd.transform.position);
        Assert.NotEqual(0f, at.x);
        Transform plate = labels[0].transform.parent;
        Assert.Equal(at.x, plate.position.x, 3);
        Assert.Equal(at.y, plate.position.y, 3);
        // An invisible role has its plate hidden.
        rd.IsVisible = false;
        World.Tick();
        Assert.False(plate.gameObject.activeSelf);
        Assert.Empty(Driver.Exceptions);
    }

    // E15 from the start: the login loads the city with the hero in it, and his name plate follows him
    [Fact]
    public void LoginLoadsTheCityWithTheHeroWhosePlateFollowsHim()
    {
        using var server = World.Online();
        // Logging in loads the city scene and places the hero at the start point.
        Assert.Equal(CopyManager.CityScene, Application.loadedLevelName);
        GameObject hero = Hero.MyHero.heroObj;
        Assert.True(hero != null && Hero.MyHero.InCity);
        Assert.Equal(GameSceneManager.StartPoint, hero.transform.position);
        World.Tick(50);
        UILabel name = SceneEffectRoot.Instance.GetComponentsInChildren<UILabel>(true)[0];
        // The hero's plate shows VIP 3 with a green prefix, a different colour from the VIP 6
        // plate in E14.
        Assert.Equal("[00ff0c]vip.3[-] [ffffff]Hero[-]", name.text);
        hero.transform.position = new Vector3(3, 0, 4);
        World.Tick(2);
        Vector3 at = Projected(hero.transform.position);
        Assert.Equal(at.x, name.transform.parent.position.x, 3);
        Assert.Equal(at.y, name.transform.parent.position.y, 3);
    }

    // E16
    [Fact]
    public void NameTagOfTheHeroListsTitleGuildAndVipAndFollowsIt()
    {
        Transform root = PlateScene();
        Hero.MyHero.myRoleData.GuildName = "Owls";
        // The role id equals the hero's own, and the guild comes from the hero's role data, not a
        // room member.
        RoleData rd = Role(Hero.MyHero.RoleId, "Hero", 13, 0);
        UINormalHeadInfor tag = rd.gameObject.AddComponent<UINormalHeadInfor>();
        tag.m_roleData = rd;
        tag.m_Offset = new Vector3(0, 2, 0);
        World.Tick(2);
        // Sent by hand because the object has no renderer for Unity to call it on.
        rd.gameObject.SendMessage("OnWillRenderObject");
        // The hero's tag is one label of three lines: title (peerage 0 gives "Baronet"), guild,
        // then the GM prefix and name.
        Assert.Equal(new[] { "[00d2ff]Baronet[-]\n[FFCC33]<Owls>[-]\n[ffa500]GM[-] [ffffff]Hero[-]" }, Texts(root));
        rd.transform.position = new Vector3(-2, 0, 5);
        World.Tick();
        // The tag follows the role plus its offset: (-2, 0, 5) + (0, 2, 0) = (-2, 2, 5).
        Vector3 at = Projected(new Vector3(-2, 2, 5));
        Transform plate = root.GetComponentsInChildren<UILabel>(true)[0].transform.parent;
        Assert.Equal(at.x, plate.position.x, 3);
        Assert.Equal(at.y, plate.position.y, 3);

        RoleData other = Role(99, "Cora", 0, -1);
        // A role's own name colour replaces the white of the hero's name.
        other.DataRaw.RoleNameColor = "ff0000";
        other.gameObject.AddComponent<UINormalHeadInfor>().m_roleData = other;
        World.Tick();
        other.gameObject.SendMessage("OnWillRenderObject");
        Assert.Contains("[ff0000]Cora[-]", Texts(root));
        Assert.Empty(Driver.Exceptions);
    }

    // E17 (MonsterBloodBar.cs:21: a monster announced earlier no longer moves the bar)
    [Fact]
    public void MonsterBarShowsTheAnnouncedMonsterUntilItDiesOrABossBarShows()
    {
        World.Boot();
        MonsterBloodBar bar = World.Placed<MonsterBloodBar>();
        bar.bossBloodBar.SetActive(false);
        World.Tick();
        // With no monster announced the bar stays hidden.
        Assert.False(bar.gameObject.activeSelf);
        Health h = new GameObject("orc").AddComponent<Health>();
        h.maxHealth = h.health = 200;
        GlobalTools.Instance.OnMonsterApear(h, "Orc", 5, 1);
        Assert.True(bar.gameObject.activeSelf);
        // 150 off 200 leaves 50, a bar of 0.25.
        h.OnDamage(150, Vector3.zero, 0, 0, 0f, 0f, 0);
        Assert.Equal(0.25f, bar.slider.sp.transform.localScale.x);
        Health wolf = new GameObject("wolf").AddComponent<Health>();
        wolf.maxHealth = wolf.health = 100;
        GlobalTools.Instance.OnMonsterApear(wolf, "Wolf", 5, 1);
        // After the wolf is announced, hits on the orc no longer move the bar, which shows the
        // unhurt wolf at 1.
        h.OnDamage(10, Vector3.zero, 0, 0, 0f, 0f, 0);
        Assert.Equal(1f, bar.slider.sp.transform.localScale.x);
        GlobalTools.Instance.OnMonsterApear(h, "Orc", 5, 1);
        // Re-announced, the orc had 40 left (200 - 150 - 10), so 80 more takes the bar to 0 and no
        // lower.
        h.OnDamage(80, Vector3.zero, 0, 0, 0f, 0f, 0);
        Assert.Equal(0f, bar.slider.sp.transform.localScale.x);
        h.Revive();
        // After Revive a further hit still leaves the bar at 0.
        h.OnDamage(10, Vector3.zero, 0, 0, 0f, 0f, 0);
        Assert.Equal(0f, bar.slider.sp.transform.localScale.x);
        bar.bossBloodBar.SetActive(true);
        // A shown boss bar hides this bar.
        World.Tick();
        Assert.False(bar.gameObject.activeSelf);
    }

    // E17 in a copy: the monsters that a challenge round places are announced to the bar
    [Fact]
    public void MonsterBarShowsForTheMonstersARoundPlaces()
    {
        using var server = World.Online("""{ "op": 84, "params": { "0": 1 } }""");
        CopyManager cm = CopyManager.MyCopyManager;
        cm.m_bIsInChallenge = true;
        cm.EnterCopy(5001);
        World.Until(() => UnityEngine.Object.FindObjectsOfType<MonsterAI>().Length == 3, "the first round placed no monsters");
        MonsterBloodBar bar = World.Placed<MonsterBloodBar>();
        bar.bossBloodBar.SetActive(false);
        World.Tick();
        Assert.False(bar.gameObject.activeSelf);
        cm.ApplyStartRound();
        World.Until(() => bar.gameObject.activeSelf, "no monster announced");
        foreach (MonsterAI imp in UnityEngine.Object.FindObjectsOfType<MonsterAI>())
        {
            // One point to each placed monster, so whichever one was announced has been hit once.
            imp.GetComponent<Health>().OnDamage(1, Vector3.zero, 0, 0, 0f, 0f, 0);
        }
        Assert.Equal(0.8f, bar.slider.sp.transform.localScale.x, 3);
        // Fresh does not reset the challenge flag, so the test clears it itself.
        cm.m_bIsInChallenge = false;
    }

    // E18
    [Fact]
    public void MonsterMarkersFollowTheirTargetsInTheirColourAndAreReused()
    {
        Transform root = PlateScene();
        MonsterTipSystem tips = new GameObject("tips").AddComponent<MonsterTipSystem>();
        tips.template = new GameObject("marker", typeof(UISprite));
        tips.root = root;
        Transform orc = new GameObject("orc").transform;
        Transform friend = new GameObject("friend").transform;
        MonsterTipSystem.Instance.Add(orc);
        // Adding the same target twice makes one marker, so the orc and friend give two in all.
        MonsterTipSystem.Instance.Add(orc);
        MonsterTipSystem.Instance.Add(friend, MonsterTipType.BOSS);
        UISprite[] markers = root.GetComponentsInChildren<UISprite>(true);
        // The default type is red and BOSS is blue.
        Assert.Equal(new[] { Color.red, Color.blue }, markers.Select(m => m.color));
        orc.position = new Vector3(4, 0, 2);
        World.Tick();
        Vector3 at = Projected(orc.position);
        Assert.Equal(at.x, markers[0].transform.position.x, 3);
        Assert.Equal(at.y, markers[0].transform.position.y, 3);

        MonsterTipSystem.Instance.Remove(orc);
        // Removing a target hides its marker but keeps it.
        Assert.False(markers[0].gameObject.activeSelf);
        MonsterTipSystem.Instance.Add(new GameObject("ally").transform, MonsterTipType.FRIEND);
        // A new FRIEND target reuses the hidden marker, recoloured blue, so the count stays at
        // two.
        Assert.True(markers[0].gameObject.activeSelf);
        Assert.Equal(Color.blue, markers[0].color);
        Assert.Equal(2, root.GetComponentsInChildren<UISprite>(true).Length);
    }

    // E19
    [Fact]
    public void MissionButtonsShowFromTheirMissionOnUntilDestroyed()
    {
        World.Boot();
        UIMissionBtn early = new GameObject("early").AddComponent<UIMissionBtn>();
        early.m_nMission = 2;
        UIMissionBtn late = new GameObject("late").AddComponent<UIMissionBtn>();
        late.m_nMission = 5;
        Hero.MyHero.myRoleData.currMission = 3;
        // A button shows once the current mission reaches its own: 3 >= 2 shows the early one, 3 <
        // 5 hides the late one.
        MissionPlane.Instance.UpdateMisstionBtn();
        Assert.True(early.gameObject.activeSelf);
        Assert.False(late.gameObject.activeSelf);
        // The update after the late button is destroyed must skip it without an exception.
        UnityEngine.Object.DestroyImmediate(late.gameObject);
        Hero.MyHero.myRoleData.currMission = 1;
        MissionPlane.Instance.UpdateMisstionBtn();
        Assert.False(early.gameObject.activeSelf);
        Assert.Empty(Driver.Exceptions);
    }

    // E20: the run to an NPC placed under its id; none placed -> false, nothing moves
    [Fact]
    public void NpcMapEntryShowsTheNpcAndAsksForTheRunToIt()
    {
        World.Boot();
        Hero.MyHero.heroObj = new GameObject("hero", typeof(NavMeshAgent));
        UINPCMapSlot slot = World.Placed<UINPCMapSlot>();
        // Map entry 1 describes NPC 1010, whose name and description keys and icon fill the slot.
        slot.map = NpcMap.dic[1];
        Assert.Equal("NpcName1010", slot.loc_Name.Key);
        Assert.Equal("NpcDesc1010", slot.loc_Des.Key);
        Assert.Equal("npc_smith", slot.icon.spriteName);
        CommonUIManager.Instance.ShowUI(ID_FRAME.ID_MESSAGE_FRAME);
        World.Click(slot);
        // With no object named after the NPC's id, the run request fails: the agent's destination
        // stays at zero and the open screen stays.
        Assert.False(NpcManager.Instance().AutoRunToNpc(1010, true));
        Assert.Equal(Vector3.zero, Hero.MyHero.heroObj.GetComponent<NavMeshAgent>().destination);
        Assert.True(World.Shown(ID_FRAME.ID_MESSAGE_FRAME));
        // The NPC is found by an object named after its id. Clicking again then closes the screen
        // and runs the hero to its position.
        new GameObject("1010").transform.position = new Vector3(3, 0, 4);
        World.Click(slot);
        Assert.False(World.Shown(ID_FRAME.ID_MESSAGE_FRAME));
        World.Tick(100);
        Assert.Equal(new Vector3(3, 0, 4), Hero.MyHero.heroObj.transform.position);
    }

    // E21
    [Fact]
    public void TapMarkerShowsAndPlaysAtThePoint()
    {
        World.Boot();
        MousePointControllerManager marker = World.Placed<MousePointControllerManager>();
        marker.anis.clip = new AnimationClip { name = "tap" };
        World.Tick();
        Assert.False(marker.gameObject.activeSelf);
        MousePointControllerManager.Me.ShowPoint(new Vector3(2, 3, 9));
        Assert.True(marker.gameObject.activeSelf);
        // The marker takes the point's x and y and drops its z: (2, 3, 9) gives (2, 3, 0).
        Assert.Equal(new Vector3(2, 3, 0), marker.transform.localPosition);
        Assert.True(marker.anis["tap"].enabled);
    }

    // E22, J27: the member's profile (the reply's role table) shows on the profile screen, whose close button closes it
    [Fact]
    public void PartyMemberWidgetShowsTheMemberOutsideTheCityAndAsksForTheirInfo()
    {
        using GameServerStandIn server = World.Online("{\"op\":17,\"params\":{\"0\":{\"hashtable\":[[{\"byte\":1},\"Cora\"],[{\"byte\":2},{\"int\":2}],"
            + "[{\"byte\":9},{\"int\":4321}],[{\"byte\":19},{\"int\":931}]]}}}");
        // Index 0 binds the widget to the first member in the room.
        MemberInforScripte widget = World.Placed<MemberInforScripte>();
        widget.index = 0;
        Player p = new Player(2) { PlayerName = "Cora", MaxHP = 400 };
        p.myRoleData.Level = 7;
        p.myRoleData.HP = 100;
        p.myRoleData.IconName = "face2";
        MultiplayManager.Instance.MembersInRoom.Add(p);
        // The widget shows members only outside the city; back in the city its name label is
        // turned off.
        Hero.MyHero.InCity = false;
        World.Tick();
        Assert.Equal("Lv.7", widget.levelLabel.text);
        Assert.Equal("Cora", widget.nameLabel.text);
        // 100 of 400 HP gives 0.25.
        Assert.Equal(0.25f, widget.hpSlider.sp.transform.localScale.x);
        Assert.Equal("face2", widget.icon.spriteName);
        World.Click(widget);
        // A click asks the server for the member's info by name.
        Assert.Equal("Cora", World.Request(server, NetOpCode.ASK_OTHER_PEOPLE_INFO).Get(0));
        HolyGrailFrame profile = World.Frame<HolyGrailFrame>(ID_FRAME.ID_HOLY_GRAIL_FRAME);
        World.Until(() => profile.bActive, "no profile shown");
        // Name, fight power, role type and wing id come from the role table in the scripted reply.
        Assert.Equal(("Cora", "4321", 2, 931), (profile.lb_userName.text, profile.lb_fp.text, profile.dumy.RoleType, profile.dumy.WingID));
        World.Click(profile.btn_close);
        Assert.False(profile.bActive);
        Hero.MyHero.InCity = true;
        World.Tick();
        Assert.False(widget.nameLabel.enabled);
    }

    // E23
    [Fact]
    public void OneKeySellSendsTheTickedQualitiesAndHidesOnCancelOrBackKey()
    {
        using GameServerStandIn server = World.Online();
        UIOneKeySell sell = World.Placed<UIOneKeySell>();
        World.Tick();
        Assert.False(sell.gameObject.activeSelf);
        UIOneKeySell.instance.Show();
        // Showing the panel makes the back key close it; cancelling puts it back to quitting the
        // game.
        Assert.Equal(AndroidBackKeyFlag.CLOSE_UI, CommonUIManager.Instance.UIBackEventFlag);
        sell.eq1.isChecked = true;
        sell.eq3.isChecked = true;
        World.Click(sell.btn_ok);
        // With the first and third boxes ticked, the request carries 5, and the panel hides.
        Assert.Equal(5, World.Request(server, NetOpCode.ONE_KEY_SELL).Get(0));
        Assert.False(sell.gameObject.activeSelf);
        UIOneKeySell.instance.Show();
        World.Click(sell.btn_cancel);
        Assert.False(sell.gameObject.activeSelf);
        Assert.Equal(AndroidBackKeyFlag.QUIT_GAME, CommonUIManager.Instance.UIBackEventFlag);
        UIOneKeySell.instance.Show();
        World.Key(KeyCode.Escape);
        Assert.False(sell.gameObject.activeSelf);
    }

    // E24
    [Fact]
    public void PayButtonGlowsForTheFirstPayGiftAndPayGifts()
    {
        using GameServerStandIn server = World.Online();
        var hourglass = new List<bool>();
        // Every call made to the hourglass delegate is recorded for the final check.
        GlobalTools.Instance.onShaLou = hourglass.Add;
        UIPaymentBtn btn = World.Placed<UIPaymentBtn>();
        World.Tick();
        server.PushEvent(NetEventCode.PAY_GIFT_STATE, World.D(0, (int)GiftStatus.Gift_CanGet, 1, true));
        World.Until(() => btn.go_Fx.activeSelf, "pay glow not shown");
        // A first-pay gift that can be taken shows the first-pay glow with the pay glow.
        Assert.True(btn.go_Fx_first.activeSelf);
        server.PushEvent(NetEventCode.PAY_GIFT_STATE, World.D(0, (int)GiftStatus.Gift_Got, 1, false));
        World.Until(() => !btn.go_Fx.activeSelf, "pay glow still shown");
        Assert.False(btn.go_Fx_first.activeSelf);
        // The delegate was called at least three times during these updates, and only with false.
        Assert.True(hourglass.Count >= 3 && hourglass.All(on => !on));
    }

    // E25
    [Fact]
    public void GemGiftButtonExplainsUntilClaimableThenClaimsIt()
    {
        using GameServerStandIn server = World.Online("{\"op\":61,\"params\":{\"0\":9001,\"1\":0}}");
        UIGemGift gem = World.Main.btn_GetGem.GetComponent<UIGemGift>();
        // With no gem gift ready the button shows no glow, and a click only explains.
        server.PushEvent(NetEventCode.GIFT_STATE, World.D(0, false, 1, (int)GiftStatus.Gift_None));
        World.Until(() => !gem.go_Fx.activeSelf, "glow shown");
        World.Click(gem);
        Assert.Equal("Reach the goal to claim a gem gift here.", ToolTipManager.instance.textLabel.text);
        Assert.True(ToolTipManager.instance.tooltip.activeSelf);
        server.PushEvent(NetEventCode.GIFT_STATE, World.D(0, false, 1, (int)GiftStatus.Gift_CanGet));
        World.Until(() => gem.go_Fx.activeSelf, "glow not shown");
        Assert.True(World.Main.btn_GetGem.gameObject.activeSelf);
        World.Click("MainFrame/btn_GetGem");
        ReceivedRequest claim = World.Request(server, NetOpCode.GET_DYNAMIC_ACTIVE_REWARD);
        // The claim carries 9001 and 0, the same values as the scripted reply.
        Assert.Equal(new object[] { 9001, 0 }, new[] { claim.Get(0), claim.Get(1) });
        World.Until(() => GiftManager.MyGiftManager.nGemGiftGet == GiftStatus.Gift_Got, "gem gift not taken");
        // After the gift is marked taken, one tick hides the button.
        World.Tick();
        Assert.False(World.Main.btn_GetGem.gameObject.activeSelf);
    }
}
