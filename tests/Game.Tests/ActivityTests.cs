// Area H: activities and gifts, the daily assistant, the event calendar and the invite screens.
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using LocalTimeAdjustment;
using UnityEngine;
using Xunit;

public class ActivityTests
{
    // The server's activity list: all eleven activities, their gift states, counts and gold draws.
    const string List = """
        { "op": 60, "params": {
          "0": { "int[]": [101, 102, 103, 104, 105, 106, 107, 108, 109, 110, 111] },
          "1": { "object[]": [{ "byte[]": [1] }, { "byte[]": [1, 0, 2] }, { "byte[]": [] }, { "byte[]": [] }, { "byte[]": [] },
            { "byte[]": [] }, { "byte[]": [0] }, { "byte[]": [0, 0] }, { "byte[]": [] }, { "byte[]": [1] }, { "byte[]": [1] }] },
          "2": { "int[]": [1, 5, 20, 0, 0, 0, 0, 0, 0, 0, 2] },
          "3": { "object[]": [{ "int[]": [] }, { "int[]": [] }, { "int[]": [0, 0, 3] }] } } }
        , { "op": 14 }
        """;

    static ActivityManager AM { get { return ActivityManager.MyActivityManager; } }
    static SingleActivity Act(int id) { return AM.m_ActivitiesAll[id]; }
    static List<ID_FRAME> Shown { get { return World.Shown(); } }
    static int Tipped(string key) { return World.Tips().Count(t => t == Localization.Localize(key)); }
    static string Text(string key, params object[] args) { return string.Format(Localization.Localize(key), args); }
    static int[] Uids(IEnumerable<UIBagContentSlot> slots) { return slots.TakeWhile(s => s.contentItem != null).Select(s => s.contentItem.baseItem.uid).ToArray(); }

    /// <summary>A reply's gains (GainKey): one piece of an item, and the hero's gold and gems after it.</summary>
    static string Gains(int item, int gold, int gems)
    {
        return "\"200\": { \"object[]\": [{ \"hashtable\": [[{ \"byte\": 3 }, { \"int\": " + item + " }]] }] }, \"201\": " + gold + ", \"202\": " + gems;
    }

    static bool InBag(int item) { return Hero.MyHero.HeroBackpack.Items.Any(i => i != null && i.baseItem.uid == item); }

    static void Pack(params int[] items)
    {
        List<InvGameItem> slots = Hero.MyHero.HeroBackpack.Items;
        for (int i = 0; i < slots.Count; i++)
        {
            slots[i] = i < items.Length ? InvGameItem.createNewItem(items[i], 1) : null;
        }
    }

    /// <summary>Logs in, presses the main screen's activities button and waits for the centre.</summary>
    static GameServerStandIn Listed(string more = "", Action before = null, string list = List)
    {
        GameServerStandIn server = World.Online(list + more);
        before?.Invoke();
        Centre(server);
        return server;
    }

    static NewActivityCenterFrame Centre(GameServerStandIn server)
    {
        World.Click("MainFrame/btn_day12");
        World.Request(server, NetOpCode.GET_DYNAMIC_ACTIVE_LIST);
        World.Until(() => Shown.Contains(ID_FRAME.ID_NEW_ACTIVITY_CENTER_FRAME), "the centre did not open");
        World.Tick();
        server.ClearRequests();
        return World.Frame<NewActivityCenterFrame>(ID_FRAME.ID_NEW_ACTIVITY_CENTER_FRAME);
    }

    /// <summary>The list of these activities, all without gifts claimable.</summary>
    static string ListOf(params int[] ids)
    {
        return "{ \"op\": 60, \"params\": { \"0\": { \"int[]\": [" + string.Join(",", ids) + "] } } }, { \"op\": 14 }";
    }

    /// <summary>Chooses the activity's row in the centre and presses Enter.</summary>
    static void Enter(int id)
    {
        var centre = World.Frame<NewActivityCenterFrame>(ID_FRAME.ID_NEW_ACTIVITY_CENTER_FRAME);
        World.Click(centre.m_offset.GetComponentsInChildren<UINewActivityCenterElement>().First(r => r.m_SingleActivity == Act(id)));
        World.Click(centre.bottomDetail.btn_Enter);
    }

    // H1 H2 H10 (fault ActivityManager.cs:1087)
    [Fact]
    public void TheListReplyFillsTheActivities()
    {
        using var server = Listed(before: () => Act(101).m_BeginTime = Localtimeadjustment.Now.AddHours(-20));
        Assert.Equal(40, AM.m_ActivitiesAll.Count);
        Assert.Equal(new DateTime(2099, 12, 31, 23, 59, 59), Act(103).m_EndTime);
        Assert.Equal(new[] { 106, 101, 103, 104, 105, 102, 107, 108, 109, 110, 111 }, AM.m_Activities.Select(a => a.m_nID));
        Assert.Equal(3, AM.GiftNum);
        Assert.Equal(new[] { 101, 111 }, AM.m_GiftActivity.Select(a => a.m_nID));
        Assert.Equal(2, AM.VipGiftBuyCount);
        Assert.True(AM.m_bGiftShine);
        Assert.True(AM.m_bShowSplinterActivity && AM.m_bShowNotice);
        Assert.Same(Act(110), AM.Get_ActivityConfig(0));
    }

    // H7: the pack's ranking button opens the activity's ranking, which asks for it and shows a row per player with the reward of its group
    [Fact]
    public void TheRankingOfAnActivityShowsItsPlayersAndTheirRewards()
    {
        using var server = Listed(""", { "op": 62, "params": { "0": { "byte": 1 }, "2": { "string[]": ["Ann", "Bob", "Cid", "Dee"] } } }""");
        Enter(108);
        World.Click("MultiPackFrame/btn_Rank");
        var rank = World.Request(server, NetOpCode.COMMON_GET_UI_INFO);
        Assert.Equal((byte)1, rank.Get(0));
        Assert.Equal(108, rank.Get(1));
        Assert.Equal(new[] { 1, 3, 4, 10 }, AM.RankList);
        var frame = World.Frame<ActivityRankFrame>(ID_FRAME.ID_ACTIVITY_RANK_FRAME);
        Assert.Equal(Localization.Localize("Act108Name"), frame.lb_Name.text);
        string[] rows = null;
        World.Until(() => (rows = frame.GetComponentsInChildren<UILabel>().Skip(1).Select(l => l.text).ToArray()).Length == 4);
        Assert.Equal(new[] { "1 Ann " + Text("Gift202Name"), "4 Dee " + Text("Gift203Name") }, new[] { rows[0], rows[3] });
        World.Click(frame.btn_close);
        Assert.Equal(ID_FRAME.ID_MULTI_PACKS_FRAME, Shown.Last());
    }

    // H11 H12 H13 H14 H15
    [Fact]
    public void TheCentreSortsItsRowsShowsTheChosenOneAndComesBackToIt()
    {
        using var server = Listed();
        var centre = World.Frame<NewActivityCenterFrame>(ID_FRAME.ID_NEW_ACTIVITY_CENTER_FRAME);
        World.Tick();
        var rows = centre.m_offset.GetComponentsInChildren<UINewActivityCenterElement>(true)
            .Where(r => r.m_SingleActivity != null && r.gameObject.activeSelf).OrderByDescending(r => r.transform.localPosition.y).ToList();
        Assert.Equal(new[] { 106, 105, 102, 109, 107, 108, 111, 104, 103, 101 }, rows.Select(r => r.m_SingleActivity.m_nID));
        var detail = centre.bottomDetail;
        Assert.Equal("Act106Name", detail.loc_Name.Key);
        Assert.True(detail.groundActivity.activeSelf);
        Assert.False(detail.btn_Enter.gameObject.activeSelf);
        UINewActivityCenterElement tree = rows[8];
        Assert.Equal("01.01-12.31", tree.lb_time.text);
        Assert.Equal("icon_act103", tree.spr_Icon.spriteName);
        Assert.Equal("Act103Name", tree.lb_ActivityName.Key);
        Assert.False(tree.spr_Sub.gameObject.activeSelf);
        Assert.True(rows[9].spr_Sub.gameObject.activeSelf);

        World.Click(tree);
        Assert.Equal("Act103Name", detail.loc_Name.Key);
        Assert.Equal(Localization.Localize("Act103Desc"), detail.loc_Des.text);
        Assert.Equal("01.01-12.31", detail.activityTime.text);
        Assert.Equal("obtainGift", detail.buttonName.Key);
        Assert.True(tree.sp_SelectedSide.gameObject.activeSelf);
        Assert.False(rows[0].sp_SelectedSide.gameObject.activeSelf);
        World.Click(detail.btn_Help);
        Assert.Equal(Localization.Localize("Act103Desc"), World.Frame<ActivityRuleFrame>(ID_FRAME.ID_ACTIVITY_RULE_FRAME).lb_Rule.text);

        World.Click(rows[1]);
        Assert.Equal("JoinNow", detail.buttonName.Key);
        World.Click(rows[2]);
        World.Click(detail.btn_Enter);
        Assert.Equal(ID_FRAME.ID_MULTI_PACKS_FRAME, Shown.Last());
        World.Click(World.Frame<MultiPackFrame>(ID_FRAME.ID_MULTI_PACKS_FRAME).btn_close);
        World.Request(server, NetOpCode.GET_DYNAMIC_ACTIVE_LIST);
        World.Until(() => centre.bActive);
        Assert.Equal("Act102Name", detail.loc_Name.Key);
        World.Key(KeyCode.Escape);
        Assert.Empty(Shown);
    }

    // H8 H9: a row of each kind enters its screen (ID_NONE: an assist type without a screen; sign-in asks the server)
    [Fact]
    public void EnteringAnActivityOpensTheScreenOfItsKind()
    {
        var cases = new Dictionary<int, ID_FRAME> { { 101, ID_FRAME.ID_SINGLE_PACKS_FRAME }, { 102, ID_FRAME.ID_MULTI_PACKS_FRAME },
            { 103, ID_FRAME.ID_WISHING_TREE_FRAME }, { 104, ID_FRAME.ID_WordEXCHANGE_FRAME }, { 1, ID_FRAME.ID_LOGIN_PET_FRAME },
            { 112, ID_FRAME.ID_MAKE_RICE_DUMPLING_FRAME }, { 113, ID_FRAME.ID_GEM_BAG_FRAME }, { 114, ID_FRAME.ID_NONE },
            { 115, ID_FRAME.ID_EXCHANGE_CODE_FRAME }, { 109, ID_FRAME.ID_TORTCHHOTCH_FRAME }, { 116, ID_FRAME.ID_NONE },
            { 117, ID_FRAME.ID_NONE }, { 118, ID_FRAME.ID_SOUL_STONE_BAG_FRAME }, { 119, ID_FRAME.ID_CATCH_SOUL_FRAME },
            { 120, ID_FRAME.ID_REFRESH_EQ_FRAME }, { 121, ID_FRAME.ID_NONE }, { 122, ID_FRAME.ID_HERO_LIST_FRAME },
            { 123, ID_FRAME.ID_MINE_FRAME }, { 124, ID_FRAME.ID_CHALLENGE_FRAME }, { 125, ID_FRAME.ID_FUBEN_FRAME },
            { 126, ID_FRAME.ID_PAYMENT_FRAME }, { 127, ID_FRAME.ID_MALL_FRAME }, { 128, ID_FRAME.ID_FUBEN_FRAME },
            { 129, ID_FRAME.ID_NONE }, { 130, ID_FRAME.ID_ACTION_FRAME }, { 131, ID_FRAME.ID_HELP_FRAME },
            { 132, ID_FRAME.ID_NEW_FUBEN_FRAME }, { 133, ID_FRAME.ID_WORLD_BOSS_DESC_FRAME }, { 134, ID_FRAME.ID_NONE },
            { 135, ID_FRAME.ID_EXCHAGE_FRAME }, { 136, ID_FRAME.ID_LOTTERY_FRAME }, { 137, ID_FRAME.ID_ROB_TREASURE_BOX_FRAME },
            { 138, ID_FRAME.ID_TOTAL_RANK_FRAME }, { 139, ID_FRAME.ID_WING_STRENGTH_FRAME } };
        using var server = Listed(list: ListOf(cases.Keys.ToArray()));
        foreach (var (id, screen) in cases)
        {
            Enter(id);
            Assert.True(Act(id) == AM.m_SelectAc, "row " + id);
            Assert.Equal(screen == ID_FRAME.ID_NONE ? ID_FRAME.ID_NEW_ACTIVITY_CENTER_FRAME : screen, Shown.Last());
            if (id == 114)
            {
                World.Request(server, NetOpCode.GET_DAILY_REGISTER_INFO);
            }
            CommonUIManager.Instance.HideAll(false);
            Centre(server);
        }
        Assert.Empty(Driver.Exceptions);
    }

    // H4 H5 H21 H22
    [Fact]
    public void TheSinglePackShowsItsGiftClaimsItAndGoesToPayment()
    {
        using var server = Listed(""", { "op": 61, "params": { "0": 101, "1": 0, "3": 2, """ + Gains(1001, 500, 900) + " } }");
        Pack();
        Hero.MyHero.Gem = 1000;
        Enter(101);
        var pack = World.Frame<SinglePackFrame>(ID_FRAME.ID_SINGLE_PACKS_FRAME);
        World.Tick();
        Assert.Equal(Localization.Localize("Gift201Desc"), pack.lb_GiftTitle.text);
        Assert.Equal(Localization.Localize("GoPay"), pack.lb_BtnTitle.text);
        Assert.Equal(Localization.Localize("ActivityStr1") + ":1", pack.lb_change.text);
        Assert.Equal("icon_gift201", pack.sp_icon.spriteName);
        Assert.Equal(new[] { 1001, 1002 }, Uids(pack.slots));
        Assert.Equal("Obtain", pack.loc_btn.Key);

        World.Click(pack.btn_Get);
        var claim = World.Request(server, NetOpCode.GET_DYNAMIC_ACTIVE_REWARD);
        Assert.Equal(101, claim.Get(0));
        Assert.Equal(0, claim.Get(1));
        World.Until(() => pack.loc_btn.Key == "Obtained");
        Assert.Equal(Localization.Localize("ActivityStr1") + ":2", pack.lb_change.text);
        Assert.True(InBag(1001) && Hero.MyHero.Gold == 500 && Hero.MyHero.Gem == 900);
        World.Click(pack.btn_Help);
        Assert.Equal(Localization.Localize("Act101Desc"), World.Frame<ActivityRuleFrame>(ID_FRAME.ID_ACTIVITY_RULE_FRAME).lb_Rule.text);
        Hero.MyHero.Level = 0;
        World.Click(pack.btn_Go);
        Assert.Equal(1, Tipped("LevelLow"));
        Hero.MyHero.Level = 10;
        World.Click(pack.btn_Go);
        Assert.Equal(ID_FRAME.ID_PAYMENT_FRAME, Shown.Last());
        CommonUIManager.Instance.HideTop();
        World.Click(pack.btn_close);
        World.Request(server, NetOpCode.GET_DYNAMIC_ACTIVE_LIST);
        Assert.True(NewActivityCenterFrame.isOpen);
    }

    // H6 H22
    [Fact]
    public void TheMonthCardOfferChecksGemsCountAndGiftThenBuysOnConfirm()
    {
        using var server = Listed();
        Enter(107);
        var pack = World.Frame<SinglePackFrame>(ID_FRAME.ID_SINGLE_PACKS_FRAME);
        World.Tick();
        Hero.MyHero.Gem = 299;
        World.Click(pack.btn_Go);
        Assert.Equal(1, Tipped("NoGem"));
        Hero.MyHero.Gem = 300;
        Act(107).m_TempValue[0] = 1;
        World.Click(pack.btn_Go);
        Assert.Equal(1, Tipped("OnlyZeroCanBuy"));
        Act(107).m_TempValue[0] = 0;
        Act(107).m_GetGift[0] = GiftStatus.Gift_CanGet;
        World.Click(pack.btn_Go);
        Assert.Equal(1, Tipped("FirstGainGift"));
        Act(107).m_GetGift[0] = GiftStatus.Gift_None;
        World.Click(pack.btn_Go);
        Assert.Equal("BuyMonthActivity", World.Box().localize.Key);
        Assert.Equal(new[] { "300" }, World.Box().localize.RepacleText);
        World.Click(World.Box().btn_ok);
        var buy = World.Raised(server, 138);
        Assert.Equal((byte)MobaMessage.MsgID.MONEY2234321, buy.Get(2));
        Assert.Equal(107, buy.Get(4));
    }

    // H5 (faults ActivityManager.cs:585 and :715)
    [Fact]
    public void AClaimStopsAtTheFirstCheckItFails()
    {
        using var server = Listed();
        Hero.MyHero.Gem = 0;
        Pack(Enumerable.Repeat(1006, 28).ToArray());
        Act(101).ApplyGetGift(0);
        Assert.Equal(1, Tipped("NotEnoughEmptySlot"));
        Pack();
        Hero.MyHero.Level = 5;
        Act(111).ApplyGetGift(0);
        Assert.Equal(1, Tipped("LevelLow"));
        Hero.MyHero.Level = 10;
        Act(111).ApplyGetGift(0);
        Assert.Equal(1, Tipped("VipActivityBuyNumZero"));
        Act(101).m_TempValue[0] = 3;
        Act(101).ApplyGetGift(0);
        Assert.Equal(1, Tipped("ActivityBuyNumZero"));
        Act(101).m_TempValue[0] = 0;
        Act(101).ApplyGetGift(0);
        Assert.Equal("GemLack", World.Box().localize.Key);
        World.Tick(5);
        Assert.DoesNotContain(server.Requests, r => r.Code == NetOpCode.GET_DYNAMIC_ACTIVE_REWARD);
    }

    // H20
    [Fact]
    public void ARewardTierShowsItsStateClaimsAndShowsItsContents()
    {
        using var server = Listed();
        Pack();
        var tier = World.Placed<UIServiceActionElement>();
        World.Tick();
        tier.Set(Act(102), 2);
        Assert.Equal("Gift204Desc", tier.loc_des.Key);
        Assert.Equal("Obtained", tier.loc_btn.Key);
        Assert.False(tier.sp_btn.enabled);
        tier.Set(Act(102), 0);
        Assert.Equal("Obtain", tier.loc_btn.Key);
        Assert.Equal("icon_gift202", tier.sp_icon.spriteName);
        Assert.False(tier.lb_Num.gameObject.activeSelf);
        World.Click(tier.btn);
        var claim = World.Request(server, NetOpCode.GET_DYNAMIC_ACTIVE_REWARD);
        Assert.Equal(102, claim.Get(0));
        tier.Set(Act(102), 1);
        World.Click(tier.btn_Gift);
        var bag = World.Frame<BagContentFrame>(ID_FRAME.ID_BAG_CONTENT_FRAME);
        Assert.True(bag.bActive);
        Assert.Equal(Localization.Localize("Gift203Name"), bag.lb_Title.text);
        Assert.Equal(new[] { 1002, 1003 }, Uids(bag.slots));
    }

    // H23 H24; the start's path to the Nth of same-named siblings
    [Fact]
    public void TheMultiPackShowsATilePerGiftAndTheItemsOfTheChosenTile()
    {
        using var server = Listed();
        Enter(102);
        var pack = World.Frame<MultiPackFrame>(ID_FRAME.ID_MULTI_PACKS_FRAME);
        World.Tick();
        var tiles = pack.GetComponentsInChildren<ActivityGiftItem>(true).Where(t => t != pack.m_ActivityGiftItem).ToList();
        Assert.Equal(new[] { "Obtain", "Obtain", "Obtained" }, tiles.Select(t => t.loc_btn.Key));
        Assert.Equal(340f, tiles[2].transform.localPosition.x - pack.m_ActivityGiftItem.transform.localPosition.x);
        Assert.Equal(Localization.Localize("ActivityStr1") + ":5", pack.lb_change.text);
        Assert.Equal(Localization.Localize("GoPay"), pack.lb_BtnGoText.text);
        Assert.False(pack.sp_left.gameObject.activeSelf);
        Assert.Equal(new[] { 1001 }, Uids(pack.m_Slot));
        // The start names the second of the same-named tiles "#2", lists it as a button and clicks it by that path.
        string path = GameStart.PathOf(tiles[1].transform);
        Assert.EndsWith("/m_ActivityGiftItem(Clone)#2", path);
        Assert.Contains(path + ": (button)", GameStart.Command("print").Split('\n'));
        Assert.Equal("ok", GameStart.Command("click " + path));
        Assert.True(tiles[1].sp_selectbk.gameObject.activeSelf);
        Assert.False(tiles[0].sp_selectbk.gameObject.activeSelf);
        Assert.Equal(new[] { 1002, 1003 }, Uids(pack.m_Slot));

        World.Click(pack.btn_Help);
        Assert.Equal(Localization.Localize("Act102Desc"), World.Frame<ActivityRuleFrame>(ID_FRAME.ID_ACTIVITY_RULE_FRAME).lb_Rule.text);
        World.Click(pack.btn_Go);
        Assert.Equal(ID_FRAME.ID_PAYMENT_FRAME, Shown.Last());
        CommonUIManager.Instance.HideTop();
        World.Key(KeyCode.Escape);
        World.Request(server, NetOpCode.GET_DYNAMIC_ACTIVE_LIST);
    }

    // H25 H26 H27 (fault WishingTreeFrame.cs:433)
    [Fact]
    public void TheWishingTreeShowsItsStateDrawsAndShowsTheReplies()
    {
        using var server = Listed("""
            , { "op": 63, "match": { "key": 0, "value": { "byte": 2 } }, "params": { "0": { "byte": 2 }, "1": 45, "2": 4, "201": 0 } }
            , { "op": 63, "params": { "0": { "byte": 1 }, "1": 90, "3": { "int[]": [1, 2, 99] } } }
            """);
        Hero.MyHero.Gold = 999;
        Hero.MyHero.Gem = 449;
        Enter(103);
        var tree = World.Frame<WishingTreeFrame>(ID_FRAME.ID_WISHING_TREE_FRAME);
        World.Tick(2);
        Assert.Equal("EVENT TIME:Jan-1 UNTIL Dec-31", tree.lb_date.text);
        Assert.Equal(Text("WishingScore", 20), tree.lb_score.text);
        Assert.Equal(Text("WishingLotteryTime", 3, 5), tree.lb_count.text);
        Assert.Equal(new[] { 5, 6, 7, 8 }, tree.items.Take(4).Select(i => i.m_LuckTree.id));
        Assert.Matches(@"^\d{2,}:\d\d:\d\d$", tree.lb_time.text);
        World.Click(tree.btn_help);
        Assert.Equal(Localization.Localize("Act103Desc"), World.Frame<ActivityRuleFrame>(ID_FRAME.ID_ACTIVITY_RULE_FRAME).lb_Rule.text);
        CommonUIManager.Instance.HideTop();
        World.Click(tree.btn_Gold);
        World.Click(tree.btn_GemTen);
        Assert.Equal(1, Tipped("NotEnoughMoney"));
        Assert.Equal(1, Tipped("NotEnoughGem"));

        Hero.MyHero.Gold = 1000;
        Hero.MyHero.Gem = 450;
        World.Click(tree.btn_Gold);
        var draw = World.Request(server, NetOpCode.WISHING_TREE_ACTIVE);
        Assert.Equal((byte)2, draw.Get(0));
        Assert.Equal(103, draw.Get(1));
        World.Until(() => tree.lb_count.text == Text("WishingLotteryTime", 4, 5));
        Assert.Equal(Text("WishingScore", 45), tree.lb_score.text);
        Assert.Equal(0, Hero.MyHero.Gold);

        server.ClearRequests();
        World.Click(tree.btn_GemTen);
        Assert.Equal((byte)1, World.Request(server, NetOpCode.WISHING_TREE_ACTIVE).Get(0));
        World.Until(() => tree.lb_score.text == Text("WishingScore", 90));
        Assert.False(Shown.Contains(ID_FRAME.ID_BAG_CONTENT_FRAME));
        Assert.True(Driver.TickUntil(() => Shown.Contains(ID_FRAME.ID_BAG_CONTENT_FRAME), 250, 0));
        var bag = World.Frame<BagContentFrame>(ID_FRAME.ID_BAG_CONTENT_FRAME);
        Assert.Equal(1, bag.m_nType);
        Assert.Equal(new[] { 1001, 1002 }, Uids(bag.slots));

        World.Click(bag.btn_close);
        World.Click(tree.btn_close);
        World.Request(server, NetOpCode.GET_DYNAMIC_ACTIVE_LIST);
    }

    // H27 H28: the tree's score store shows its goods and the score, buys a good with the score and shows what is left
    [Fact]
    public void TheScoreStoreBuysAGoodWithTheWishingScore()
    {
        using var server = Listed(""", { "event": 138, "events": [{ "code": 60, "params": { "0": 103, "1": { "byte[]": [] }, "2": 5, """ + Gains(1007, 0, 0) + " } }] }");
        Enter(103);
        World.Click(World.Frame<WishingTreeFrame>(ID_FRAME.ID_WISHING_TREE_FRAME).btn_change);
        var store = World.Frame<WishingScoreStoreFrame>(ID_FRAME.ID_WISHING_SCORE_STORE_FRAME);
        Assert.Equal(Text("WishingScore", 20), store.lb_Score.text);
        Assert.Equal("1/1", store.lb_Page.text);
        var row = store.GetComponentsInChildren<UILabel>().Single(l => l.text == Localization.Localize("Item1007") + " 30");
        World.Click(row);
        Assert.Equal(1, Tipped("NotEnoughLotteryScore"));
        Act(103).m_TempValue[0] = 35;
        Hero.MyHero.Gem = 0;
        World.Click(row);
        Assert.Equal(7, BuyItemFrame.BuyItemID);
        World.Click(World.Frame<BuyItemFrame>(ID_FRAME.ID_BUY_ITEM_FRAME).btn_buy);
        Assert.Equal(1007, World.Raised(server, NetEventCode.COST_MONEY_AND_OTHER).Get(4));
        World.Until(() => store.lb_Score.text == Text("WishingScore", 5));
        Assert.True(InBag(1007));
    }

    // H29 H30 (fault WordExchangeFrame.cs:122)
    [Fact]
    public void TheWordExchangeOffersAPrizeOnlyForAFullSetOfWords()
    {
        using var server = Listed(", { \"op\": 64, \"params\": { " + Gains(1005, 0, 0) + " } }");
        var glass = new List<bool>();
        GlobalTools.Instance.onShaLou = glass.Add;
        Pack(1003, 1004);
        Enter(104);
        var words = World.Frame<WordExchangeFrame>(ID_FRAME.ID_WordEXCHANGE_FRAME);
        World.Tick();
        Assert.Equal(Localization.Localize("Act104Name"), words._lbtitle.text);
        Assert.Equal(Localization.Localize("Collect1Des"), words._lb0.text);
        Assert.Equal(Localization.Localize("Collect2Des"), words._lb1.text);
        World.Click(words._btnipad);
        Assert.Equal(1, Tipped("NotEnoughItem"));
        World.Click(words._btniphone);
        var exchange = World.Request(server, NetOpCode.ZIMU_COLLECT_ACTIVE);
        Assert.Equal((byte)1, exchange.Get(0));
        Assert.Equal(104, exchange.Get(1));
        World.Until(() => glass.Contains(false));
        Assert.True(InBag(1005));
        Pack(1004);
        World.Tick(20);
        World.Click(words._btniphone);
        Assert.Equal(2, Tipped("NotEnoughItem"));
        World.Click(words._btnclose);
        World.Request(server, NetOpCode.GET_DYNAMIC_ACTIVE_LIST);
        GlobalTools.Instance.onShaLou = null;
    }

    // H16: the centre shows a row per notice in its announcements; a row opens its text and its web page
    [Fact]
    public void AnAnnouncementRowOpensItsTextAndItsWebPage()
    {
        using var server = Listed();
        var centre = World.Frame<NewActivityCenterFrame>(ID_FRAME.ID_NEW_ACTIVITY_CENTER_FRAME);
        var row = centre.GetComponentsInChildren<UINewAnounceActivityCenterElement>().Single();
        Assert.Equal(Localization.Localize("Act105Name"), row.lb_name.text);
        Assert.Equal(Localization.Localize("Act105Sum"), row.lb_summary.text);
        World.Click(row.btn_openContent);
        Assert.True(centre.announcementContentPanel.activeSelf);
        Assert.False(row.gameObject.activeInHierarchy);
        Assert.Equal(Localization.Localize("Act105Desc"), row.lb_spread_content.text);
        Assert.False(row.scrollVor.activeSelf);
        World.Click(row.btn_spread_go);
        World.Click(row.btn_back);
        Assert.True(row.gameObject.activeInHierarchy);
        Assert.False(centre.announcementContentPanel.activeSelf);
        World.Click(row.btn_go);
        Assert.Equal(new[] { "http://game.example/newslist", "http://game.example/newslist" }, Driver.OpenedUrls);
    }

    /// <summary>Opens the calendar from its row in the centre, at its first page, at 12:30 on a Wednesday.</summary>
    static TortchHotchFrame Calendar()
    {
        World.PastTheTimeRequests();
        Localtimeadjustment.SetServerTime(new DateTime(2024, 6, 5, 12, 30, 0));
        Enter(109);
        var calendar = World.Frame<TortchHotchFrame>(ID_FRAME.ID_TORTCHHOTCH_FRAME);
        World.Click(calendar.btn_Pages[0]);
        World.Tick(2);
        return calendar;
    }

    // H19; the calendar lays its tiles out by sort state: a reward, open, closed
    [Fact]
    public void ACalendarTileShowsItsEventByLevelAndHourAndClaimsTheBossReward()
    {
        using var server = Listed();
        WorldBossManager.MyWorldBossManager.m_bIsCanGetReward = true;
        var calendar = Calendar();
        var tiles = calendar.GetComponentsInChildren<UINewTortchHotchElement>().OrderBy(t => t.transform.localPosition.x).ToList();
        Assert.Equal(new[] { 0, 2, 1 }, tiles.Select(t => t.Index));
        var tile = tiles[0];
        Assert.Equal("icon_hotch1", tile.sp_Icon.spriteName);
        Assert.Equal("Hotch1Name", tile.loc_Name.Key);
        Assert.Equal("12:00-13:00", tile.lb_Time.text);
        Assert.Equal(Localization.Localize("Level") + "20", tile.lb_Level.text);
        Assert.True(tile.lb_Level.gameObject.activeSelf);
        Assert.Equal(Color.red, tile.lb_Time.color);
        Assert.Equal(TortchHotchEleSortType.Gift, tile.SortState);
        World.Click(tile.btn_gift);
        World.Request(server, NetOpCode.WORLD_BOSS_RANK_WARD);

        WorldBossManager.MyWorldBossManager.m_bIsCanGetReward = false;
        Hero.MyHero.Level = 20;
        World.Click(calendar.btn_Pages[0]);
        World.Tick();
        Assert.Equal(TortchHotchEleSortType.Enable, tile.SortState);
        Assert.False(tile.lb_Level.gameObject.activeSelf);
        Assert.Equal(70f, tile.lb_Time.transform.localPosition.y);
        Localtimeadjustment.SetServerTime(new DateTime(2024, 6, 5, 14, 0, 0));
        World.Click(calendar.btn_Pages[0]);
        World.Tick();
        Assert.Equal(TortchHotchEleSortType.HalfEnable, tile.SortState);
    }

    // H17 H18; the chosen tile's strip, Join to the event's screen (a trading event's: the store)
    [Fact]
    public void TheCalendarDetailShowsTheEventAndItsJoinHelpAndAidButtons()
    {
        using var server = Listed();
        var calendar = Calendar();
        var detail = calendar.bottomDetail;
        Assert.Equal(new[] { "icon_gift201", "icon_gift202", "icon_gift203", "icon_gift204" }, detail.sp_Items.Take(4).Select(s => s.spriteName));
        Assert.Equal("Hotch1Name", detail.loc_Name.Key);
        Assert.Equal("Hotch1Desc", detail.loc_Des.Key);
        Assert.Equal(new[] { "12:00-13:00", "20" }, detail.loc_Des.RepacleText);
        Assert.True(detail.ws_btn.color.r < 1f);
        World.Click(detail.btn_Parti);
        Assert.Equal(1, Tipped("LevelLow"));
        Hero.MyHero.Level = 20;
        World.Click(calendar.btn_Pages[0]);
        World.Tick();
        Assert.Equal(1f, detail.ws_btn.color.r);
        World.Click(detail.btn_Parti);
        Assert.Equal(ID_FRAME.ID_WORLD_BOSS_DESC_FRAME, Shown.Last());
        Assert.Equal(ID_FRAME.ID_TORTCHHOTCH_FRAME, AssistantManager.MyAssistantManager.m_BackFrame);
        Assert.False(detail.btn_Intervence.gameObject.activeSelf);
        CommonUIManager.Instance.HideTop();
        World.Click(calendar.GetComponentsInChildren<UINewTortchHotchElement>().Single(t => t.Index == 2));
        Assert.Equal("Hotch3Name", detail.loc_Name.Key);
        World.Click(detail.btn_Parti);
        Assert.Equal(ID_FRAME.ID_STORE_FRAME, Shown.Last());
        CommonUIManager.Instance.HideTop();

        World.Click(calendar.btn_Pages[1]);
        World.Tick();
        Assert.Equal("Hotch4Name", detail.loc_Name.Key);
        World.Click(detail.btn_Intervence);
        Assert.Contains(ID_FRAME.ID_AID_INSTRUCTION_FRAME, Shown);
        World.Click(detail.btn_Help);
        Assert.Contains(ID_FRAME.ID_AION_DES_FRAME, Shown);
        HotchpotchManager.MyHotchpotchManager.m_nCurPage = 0;
    }

    // H31 H32 H33 H34
    [Fact]
    public void TheAssistantAsksForItsTasksShowsThemAndClaimsATier()
    {
        using var server = Listed(list: ListOf(131), more: """
            , { "op": 65, "params": { "0": { "int[]": [1, 10, 11] }, "1": { "int[]": [1, 2, 3] }, "2": { "byte[]": [2, 1, 0, 0, 0] }, "3": 30 } }
            , { "op": 104, "params": { "0": 30 } }
            , { "op": 66, "params": { "0": { "byte": 1 } } }
            """);
        Enter(131);
        var help = World.Frame<HelpFrame>(ID_FRAME.ID_HELP_FRAME);
        Assert.False(help.gameObject.activeSelf);
        World.Request(server, NetOpCode.GET_ASSISTANT_INFO);
        World.Request(server, NetOpCode.GET_ACTIVE_COUNT);
        World.Until(() => help.gameObject.activeSelf);
        var rows = help.HelpElmentPannel.Childs.Select(c => c.GetComponent<UIHelpElement>()).ToList();
        Assert.Equal(new[] { "Assist1Name", "Assist10Name", "Assist11Name", "Assist12Name", "Assist13Name", "Assist14Name", "Assist29Name" }, rows.Select(r => r.loc_Cols.Key));
        Assert.Equal("2/5", rows[1].lb_col2.text);
        Assert.Equal(0.4f, rows[1].sd_col2.sliderValue, 3);
        Assert.Equal("+20", rows[1].lb_num.text);
        Assert.Equal(AssistUIType.AssistUI_Arena, rows[1].btn.m_type);
        Assert.True(rows[1].btn.gameObject.activeSelf);
        Assert.True(rows[2].go_tag.activeSelf);
        Assert.False(rows[2].btn.gameObject.activeSelf);
        Assert.Equal("30", help.lb_Num.text);
        Assert.True(help.fs_tags[0].activeSelf);
        Assert.False(help.btn_Obtain[0].gameObject.activeSelf);
        Assert.False(help.grays[1].Gray);
        Assert.True(help.grays[2].Gray);
        Assert.Equal("", help.slots[0].lb_num.text);
        Assert.Equal("2", help.slots[1].lb_num.text);
        Assert.Equal("icon1001", help.slots[1].icon.spriteName);

        World.Click(help.btn_Obtain[2]);
        World.Click(help.btn_Obtain[1]);
        Assert.Equal((byte)1, World.Request(server, NetOpCode.GET_ASSISTANT_AWARD).Get(0));
        World.Until(() => help.fs_tags[1].activeSelf);
        Assert.Single(server.Requests, r => r.Code == NetOpCode.GET_ASSISTANT_AWARD);
        World.Click(help.btn_Action);
        Assert.Equal(ID_FRAME.ID_ACTION_FRAME, Shown.Last());
    }

    // H35
    [Fact]
    public void TheMonthCardShowsTheDaysLeftAndClaimsTodaysReward()
    {
        using var server = World.Online();
        server.PushEvent(NetEventCode.MONTH_CARD_STATE, World.D(0, true, 1, true, 2, 12));
        World.Until(() => MonthCardManager.Instance.leftcards == 12);
        var card = World.Open<MonthCardFrame>(ID_FRAME.ID_MONTH_CARD_FRAME);
        Assert.Equal("￥ 50", card.lb_costRMB.text);
        Assert.True(card.slid_cards.gameObject.activeSelf);
        Assert.Equal(0.4f, card.slid_cards.sp.transform.localScale.x, 3);
        World.Click(card.btn_obtaincard);
        World.Request(server, NetOpCode.OBTAIN_MONTH_CARD);
        World.Click(card.btn_closed);
        Assert.Empty(Shown);
        MonthCardManager.Instance.isbuycard = false;
        World.Open<MonthCardFrame>(ID_FRAME.ID_MONTH_CARD_FRAME);
        Assert.False(card.slid_cards.gameObject.activeSelf);
    }

    static FriendsAwardFrame Invites(GameServerStandIn server)
    {
        server.PushEvent(NetEventCode.INVITE_INFO, World.D(0, "ABC12", 1, 0, 2, 0, 3, "", 4, "", 5, new[] { 0, 2, 0 }));
        World.Until(() => ExchangeManager.MyExchangeManager.InviteCode == "ABC12");
        var invite = (FriendsAwardFrame)CommonUIManager.Instance.GetFrame(ID_FRAME.ID_FRIENDS_AWARD_FRAME);
        CommonUIManager.Instance.ShowUI(ID_FRAME.ID_FRIENDS_AWARD_FRAME);
        World.Tick();
        return invite;
    }

    // H36 H37
    [Fact]
    public void TheInviteScreenShowsTheCodeTakesAFriendsCodeAndPublishesHourly()
    {
        using var server = World.Online("""
            { "op": 22, "match": { "key": 0, "value": "XYZ9" }, "params": { "0": 1, "1": 1, "2": "XYZ9" } }
            , { "op": 22, "params": { "1": 2 } }
            , { "op": 21 }
            """);
        var invite = Invites(server);
        Assert.Equal(Enumerable.Range(0, 5).Select(i => "FriendsAward" + i),
            invite.dy_ListDragPannel.Childs.Select(c => c.GetComponent<UIFriendsAwardElement>().loc_Des.Key));
        Assert.Equal("ABC12", invite.lb_MyInviteNum.text);
        Assert.False(invite.m_MobileAwardFrame.gameObject.activeSelf);
        Assert.Equal("Obtain", invite.loc_Obtain.Key);
        invite.ip_TypeTip.text = " ";
        World.Click(invite.btn_Comfirm);
        Assert.Equal(1, Tipped("InvoteCodeIsNull"));
        invite.ip_TypeTip.text = " abc12";
        World.Click(invite.btn_Comfirm);
        Assert.Equal(1, Tipped("notInputSelfInivteCode"));
        invite.ip_TypeTip.text = "xyz9";
        World.Click(invite.btn_Comfirm);
        Assert.Equal("XYZ9", World.Request(server, NetOpCode.USE_INVITE_KEY).Get(0));
        World.Until(() => invite.m_inivtecode.gameObject.activeSelf);
        Assert.Equal(Text("inivteCode", "XYZ9"), invite.m_inivtecode.text);
        Assert.False(invite.btn_Comfirm.gameObject.activeSelf);
        server.ClearRequests();
        World.Click(invite.btn_Obtain);
        Assert.Equal("", World.Request(server, NetOpCode.USE_INVITE_KEY).Get(0));
        World.Until(() => invite.loc_Obtain.Key == "Obtained");

        World.Click(invite.btn_Publish);
        Assert.Equal("ReleaseNotes_can", World.Box().localize.Key);
        World.Click(World.Box().btn_ok);
        World.Request(server, NetOpCode.PUBLISH_INVITE);
        World.Until(() => PlayerPrefs.HasKey("PublishTime"));
        var now = new DateTime(2024, 6, 5, 12, 0, 0);
        Localtimeadjustment.SetServerTime(now);
        PlayerPrefs.SetString("PublishTime", now.AddMinutes(-50).ToString());
        World.Click(invite.btn_Publish);
        Assert.Equal("ReleaseNotes_nocan", World.Box().localize.Key);
        Assert.Equal(new[] { "10:00" }, World.Box().localize.RepacleText);
    }

    // H38 H39
    [Fact]
    public void TheInviteScreensPhonePanelChecksTheNumberAndShowsItOnceBound()
    {
        using var server = World.Online("""{ "op": 23, "params": { "0": "13800000000" } }""");
        var invite = Invites(server);
        World.Click(invite.btn_Share);
        Assert.Equal(1, Tipped("SinaShieldTip"));
        World.Click(invite.btn_Phone);
        var phone = invite.m_MobileAwardFrame;
        World.Tick();
        Assert.True(phone.gameObject.activeSelf);
        Assert.Equal(new[] { "FriendNum0", "FriendNum1", "FriendNum2" }, phone.nums.Select(n => n.Key));
        Assert.Equal(new[] { "2", "5" }, phone.nums[1].RepacleText);
        phone.ip_Input.text = "";
        World.Click(phone.btn_comfirm);
        Assert.Equal(1, Tipped("PhoneNumIsNull"));
        phone.ip_Input.text = "1380000000";
        World.Click(phone.btn_comfirm);
        Assert.Equal(1, Tipped("PhoneNumLength"));
        phone.ip_Input.text = "13800000000";
        World.Click(phone.btn_comfirm);
        Assert.Equal("13800000000", World.Request(server, NetOpCode.BIND_PHONE).Get(0));
        World.Until(() => phone.phonenum.gameObject.activeSelf);
        Assert.Equal(Text("telephonenum", "13800000000"), phone.phonenum.text);
        Assert.False(phone.btn_ok.activeSelf);
        World.Key(KeyCode.Escape);
        Assert.False(phone.gameObject.activeSelf);
        Assert.Equal(AndroidBackKeyFlag.CLOSE_UI, CommonUIManager.Instance.UIBackEventFlag);

        World.Click(invite.btn_UpIcon);
        Assert.Contains(ID_FRAME.ID_BAG_CONTENT_FRAME, Shown);
        World.Click(invite.btn_CloseWindow);
        Assert.Empty(Shown);
    }

    // H40
    [Fact]
    public void AFriendRowOffersSendAndAcceptByTheGiftStateAndSendsThem()
    {
        using var server = World.Online("""
            { "op": 67, "params": { "0": "f2" } }
            , { "op": 68 }
            """);
        var fb = NorthernAmericaFacebookManager.MyNorthernAmericaFacebookManager;
        fb.friendList = new List<FBFriend> { new FBFriend { FaceBookName = "Ann", FacebookId = "f1" }, new FBFriend { FaceBookName = "Bob", FacebookId = "f2" } };
        fb.requestList = new List<FBRequest> { new FBRequest { FromId = "f2", DataPassed = "GiftOfStamina", RequestId = "r1" } };
        NorthernAmericaFriendInviteFrame.alreadySentGiftFaceBookIDList.Clear();
        NorthernAmericaFriendInviteFrame.alreadySentGiftFaceBookIDList.Add("f1");
        NorthernAmericaFriendInviteFrame.s_RequestListToDel.Clear();
        var ann = World.Placed<UINorthernAmericaFriendInviteElement>();
        var bob = World.Placed<UINorthernAmericaFriendInviteElement>();
        ann.m_nIndex = 0;
        bob.m_nIndex = 1;
        World.Tick();
        Assert.Equal("Ann", ann.lb_FacebookName.text);
        Assert.False(ann.btn_SendGift.gameObject.activeSelf);
        Assert.False(ann.btn_AcceptGift.gameObject.activeSelf);
        Assert.True(bob.btn_SendGift.gameObject.activeSelf);
        Assert.True(bob.btn_AcceptGift.gameObject.activeSelf);
        World.Click(bob.btn_SendGift);
        Assert.Equal("f2", World.Request(server, NetOpCode.FACEBOOK_SEND_GIFT).Get(0));
        Assert.False(bob.btn_SendGift.gameObject.activeSelf);
        World.Click(bob.btn_AcceptGift);
        Assert.Equal(new[] { "r1" }, World.Request(server, NetOpCode.FACEBOOK_STAMINA_GIFT).Get(0));
        World.Until(() => fb.requestList.Count == 0);
        Assert.Contains("f2", NorthernAmericaFriendInviteFrame.alreadySentGiftFaceBookIDList);
        Assert.False(UINorthernAmericaFriendInviteElement.IsAccepting);
    }
}
