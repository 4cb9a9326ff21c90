// Area D, platform: login and pay through the account peer, the native callbacks, the pay popup and
// footer, the web view helpers and the renewal count dialog.
using System.Collections.Generic;
using System.Linq;
using GameServer;
using Prime31;
using UnityEngine;
using Xunit;

public class PlatformTests
{
    static GameObject Camera()
    {
        return UnityEngine.Camera.main.gameObject;
    }

    static void PayAs(SouthAmericanPayType type)
    {
        Hero.MyHero.RoleId = (1L << 32) | 123;
        Game.Instance.GameServerID = 1;
        Game.Instance.googlePurchase.Clear();
        PaymentManager.MyPayManager.curPaymentType = type;
        PlatAccountPeer.Instance.nPayfor = 10;
    }

    // D18, D23: the native callbacks log in: server saved, address from the table, login to the account server,
    // its reply handled; no password opens the login screen; log-out returns to login.
    [Fact]
    public void NativeLoginReachesTheAccountServerAndItsReplyTheHandler()
    {
        using var server = NetworkTests.LoginServer("[" + NetworkTests.Rule(179, "\"0\":\"u1\",\"1\":{\"int\":5},\"2\":{\"byte\":0}") + "]");
        UIServer.ChooseServer = "S1";
        Camera().SendMessage("OnAcount", "demo");
        Camera().SendMessage("OnPassword", "pw");
        Assert.Equal(("S1", "S1"), (PlayerPrefs.GetString("RecentSever"), PlayerPrefs.GetString("FirstServer")));
        Assert.Equal(("127.0.0.1:" + server.Port, 1), (Game.Instance.GameServerIP, Game.Instance.GameServerID));
        Assert.Equal(GameMode.MODE_NET, Game.Instance.m_GameMode);
        ReceivedRequest req = NetworkTests.LoginRequest(server, 179);
        Assert.Equal(("demo", "pw"), (req.Get(0), req.Get(1)));
        World.Until(() => PlatAccountPeer.Instance.accountId == 5);

        Game.Instance.m_GameMode = GameMode.MODE_LOCAL;
        Camera().SendMessage("OnPassword", "");
        Assert.Contains(ID_FRAME.ID_SOUTH_AMERICAN_LOGIN_FRAME, World.Shown());
        Camera().SendMessage("OnLoginOut", "");
        Assert.Equal(string.Empty, Game.Instance.Account);
        Assert.Equal("RealLogin", Application.loadedLevelName);
        World.FreshPeer();
    }

    // D21: the login screen's account, bind-mobile and forum buttons follow the channel.
    [Fact]
    public void LoginButtonsFollowTheChannel()
    {
        World.Boot();
        UIEventListener Button() => new GameObject("btn").AddComponent<UIEventListener>();
        var cases = new[] { (PUBLISH_VERSION.INTERNAL_VERSION, "btn_Account", true, false, false), (PUBLISH_VERSION.SOUTH_AMERICA_ANDROID, "", false, false, false),
            (PUBLISH_VERSION.OPPO_ANDROID, "MemberCenter", true, false, true), (PUBLISH_VERSION.ELMERO_APP, "btn_Account", true, true, true) };
        foreach (var (publish, key, account, bind, forum) in cases)
        {
            Game.Instance.m_Publish = publish;
            UIEventListener acc = Button(), bindBtn = Button(), forumBtn = Button();
            var loc = new GameObject("loc").AddComponent<UILocalize>();
            SKBonjour.ProcessLoginBtn(acc, loc, bindBtn, forumBtn, Button());
            Assert.Equal((key, account, bind, forum), (loc.Key ?? "", acc.gameObject.activeSelf, bindBtn.gameObject.activeSelf, forumBtn.gameObject.activeSelf));
        }
        Game.Instance.m_Publish = PUBLISH_VERSION.INTERNAL_VERSION;
    }

    // D4, D19: Escape on the main screen asks to quit; OK quits and the game disconnects.
    [Fact]
    public void EscapeAsksToQuitAndOkQuits()
    {
        using var server = World.Online();
        World.Key(KeyCode.Escape);
        MessageBox box = World.Box();
        Assert.True(box.gameObject.activeSelf);
        Assert.Equal("AskQuitTip", box.localize.Key);
        Assert.False(Driver.QuitRequested);
        World.Click(box.btn_ok);
        Assert.True(Driver.QuitRequested);
        Assert.False(Game.Instance.Connected);
    }

    // D10, D24: a pay request carries the role's ids, cost and store receipt; a failed result for the pay state
    // shows the error tip, clears the pay flag and closes the session.
    [Fact]
    public void FailedPayforResultShowsTheErrorTip()
    {
        using var server = NetworkTests.LoginServer(NetworkTests.PayReply(1, 40, "", "", 3));
        PayAs(SouthAmericanPayType.Type_GooglePlay);
        Game.Instance.googlePurchase.Add(new GooglePurchase { originalJson = "{json}", signature = "sig" });
        PaymentManager.IsPay = true;
        PlatAccountPeer.Instance.Connect(GameAccountStatus.GAME_ACCOUNT_STATUS_PAYFOR);
        ReceivedRequest req = NetworkTests.LoginRequest(server, 6);
        Assert.Equal(new object[] { 123, (byte)1, 10, "{json}|sig|0" }, new[] { req.Get(0), req.Get(1), req.Get(2), req.Get(4) });
        World.Until(() => World.Tips().Length > 0);
        Assert.Equal(Localization.Localize("buyApperror"), World.Tips().Single());
        Assert.False(PaymentManager.IsPay);
        Assert.Null(PlatAccountPeer.Instance.peer);
    }

    // D25: a pay reply without a serial for a new purchase shows the fail dialog.
    [Fact]
    public void PayReplyWithoutASerialShowsTheFailDialog()
    {
        using var server = NetworkTests.LoginServer(NetworkTests.PayReply(1, 50, "", "99"));
        PayAs(SouthAmericanPayType.Type_GooglePlay);
        PlatAccountPeer.Instance.Connect(GameAccountStatus.GAME_ACCOUNT_STATUS_PAYFOR);
        World.Until(() => World.Box().gameObject.activeSelf);
        Assert.Equal("GetStrNoFail", World.Box().localize.Key);
    }

    // D25 (PlatAccountPeer.cs:509): a finished purchase of another cost type is consumed and the session closed.
    [Fact]
    public void FinishedPurchaseOfAnotherCostTypeIsConsumed()
    {
        using var server = NetworkTests.LoginServer(NetworkTests.PayReply(1, 52, "SN-9", "499", 9));
        PayAs(SouthAmericanPayType.Type_GooglePlay);
        Game.Instance.consumePurchase = new GooglePurchase { productId = "sa.gem60" };
        PlatAccountPeer.Instance.Connect(GameAccountStatus.GAME_ACCOUNT_STATUS_PAYFOR);
        NetworkTests.LoginRequest(server, 6);
        World.Until(() => PlatAccountPeer.Instance.peer == null, "the purchase was not consumed");
    }

    // D25 (SKCameraController.cs:262, 319), D28 (DrawIxvirioPayFootPage.cs.cs:88, 97): a web order is posted at the
    // reply item's price; the failed order request saves no order and loads no checkout. The footer's buttons
    // close the web view and open the help pages.
    [Fact]
    public void FailedWebOrderLoadsNoCheckoutAndTheFooterButtonsCloseIt()
    {
        using var server = NetworkTests.LoginServer(NetworkTests.PayReply(2, 50, "SN-2", "499"));
        PayAs(SouthAmericanPayType.Type_BoaCompra);
        var footer = (GameObject)Object.Instantiate(Resources.Load("UI/DrawIxvirioPayFootPage", typeof(GameObject)));
        UniWebView web = footer.GetComponentInChildren<UniWebView>();
        web.gameObject.tag = "go_UniWebViewObject";
        PlatAccountPeer.Instance.Connect(GameAccountStatus.GAME_ACCOUNT_STATUS_PAYFOR);
        World.Until(() => Driver.WebPosts.Count == 1);
        World.Tick(2);
        string[] form = Driver.WebPosts.Single().Split(' ', '&');
        Assert.Contains("price=4.99", form);
        Assert.Contains("payload=SN-2", form);
        Assert.False(web.IsLoading || PlayerPrefs.HasKey("last_order"));
        DrawIxvirioPayFootPage.SetState(DrawIxvirioPayFootPage.PurchaseState.BUYING);

        float w = Screen.width, h = Screen.height;
        Driver.ClickGui(new Vector2(w * 0.12f, h * 0.9f));
        Assert.Equal(new[] { Localization.Localize("IxviRioContact") }, Driver.OpenedUrls);
        Assert.True(web.IsHidden && !web.IsLoading);
        Driver.ClickGui(new Vector2(w * 0.04f, h * 0.9f));
        Assert.Single(Driver.OpenedUrls);
        DrawIxvirioPayFootPage.SetState(DrawIxvirioPayFootPage.PurchaseState.BUYING);
        Driver.ClickGui(new Vector2(w * 0.04f, h * 0.9f));
        Assert.Equal(Localization.Localize("IxviRioFaq"), Driver.OpenedUrls.Last());
        DrawIxvirioPayFootPage.SetState(DrawIxvirioPayFootPage.PurchaseState.BUYING);
        Driver.ClickGui(new Vector2(w * 0.95f, h * 0.9f));
        Assert.Equal(2, Driver.OpenedUrls.Count);
        Driver.ClickGui(new Vector2(w * 0.12f, h * 0.9f));
        Assert.Equal(2, Driver.OpenedUrls.Count);
    }

    // D26, D27: the provider popup shows, hides on Escape, and its BoaCompra button asks the account server to pay.
    [Fact]
    public void PaymentPopupSendsTheWebPayRequest()
    {
        using var server = NetworkTests.LoginServer(NetworkTests.PayReply(10, 40, "", ""));
        PayAs(SouthAmericanPayType.Type_GooglePlay);
        var popup = ((GameObject)Object.Instantiate(Resources.Load("UI/ChooseSouthAmericanPaymentFrame", typeof(GameObject)))).GetComponent<ChooseSouthAmericanPaymentFrame>();
        Assert.False(popup.gameObject.activeSelf);
        ChooseSouthAmericanPaymentFrame.Show();
        World.Tick();
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal(AndroidBackKeyFlag.CLOSE_UI, CommonUIManager.Instance.UIBackEventFlag);
        World.Key(KeyCode.Escape);
        Assert.False(popup.gameObject.activeSelf);
        Assert.Equal(AndroidBackKeyFlag.QUIT_GAME, CommonUIManager.Instance.UIBackEventFlag);

        ChooseSouthAmericanPaymentFrame.Show();
        World.Click(popup.btn_BoaCompra);
        Assert.True(popup.sp_chooseBosCompre.activeSelf);
        Assert.Equal(SouthAmericanPayType.Type_BoaCompra, PaymentManager.MyPayManager.curPaymentType);
        ReceivedRequest req = NetworkTests.LoginRequest(server, 6);
        Assert.Equal((10, "||1"), (req.Get(2), req.Get(4)));
        World.Tick(12);
        Assert.False(popup.gameObject.activeSelf);
    }

    // D32: a web view message gives its scheme, path and unescaped arguments.
    [Fact]
    public void WebViewMessageParsesPathAndArguments()
    {
        var m = new UniWebViewMessage("uniwebview://close/?a=1&b=hello%20x&c&a=2");
        Assert.Equal(("uniwebview", "close"), (m.scheme, m.path));
        Assert.Equal(new Dictionary<string, string> { { "a", "2" }, { "b", "hello x" } }, m.args);
        Assert.Null(new UniWebViewMessage("no scheme").args);
    }

    // D33: minus, plus, Max and typing keep the count within 1 and the maximum; Escape closes.
    [Fact]
    public void SetCountKeepsTheCountWithinOneAndTheMaximum()
    {
        World.Boot();
        var f = World.Open<SetCountFrame>(ID_FRAME.ID_SET_COUNT_FRAME);
        f.setMaxCount(3);
        World.Click(f.btn_Nums[0]);
        Assert.Equal("1", f.ip_Num.text);
        for (int i = 0; i < 3; i++) World.Click(f.btn_Nums[1]);
        Assert.Equal("3", f.ip_Num.text);
        World.Click(f.btn_Nums[0]);
        Assert.Equal("2", f.ip_Num.text);
        World.Click(f.btn_Max);
        Assert.Equal("3", f.ip_Num.text);
        f.ip_Num.SendMessage("OnInput", "abc");
        Assert.Equal("1", f.ip_Num.text);
        f.ip_Num.SendMessage("OnInput", "5");
        Assert.Equal("3", f.ip_Num.text);
        World.Key(KeyCode.Escape);
        Assert.False(f.gameObject.activeSelf);
    }

    // D34: the sign-in state opens the renewal with the missed days as its most; OK with enough gems signs
    // each day; without, a dialog leads to payment (the account server for SELTENOR_ANDROID).
    [Fact]
    public void RenewalSignsEachDayOrLeadsToPayment()
    {
        using var server = World.Online("{\"op\":69,\"params\":{\"0\":0,\"1\":0}},{\"op\":70},{\"op\":6,\"app\":\"LoginServer\",\"params\":{\"0\":{\"int\":1},\"1\":{\"int\":0},\"2\":\"\",\"3\":{\"byte\":40},\"4\":\"\",\"5\":\"\",\"6\":\"\",\"7\":\"\"}}");
        World.FreshPeer();
        Game.Instance.GameServerID = 1;
        Hero.MyHero.Gem = 30;
        DailyRegisterManager.MyManager.ApplyOpenDailyRegisterUI();
        var f = World.Frame<SetCountFrame>(ID_FRAME.ID_SET_COUNT_FRAME);
        World.Until(() => f.bActive);
        World.Click(f.btn_Max);
        Assert.Equal(LocalTimeAdjustment.Localtimeadjustment.Now.Day.ToString(), f.ip_Num.text);
        f.ip_Num.text = "3";
        World.Click(f.btn_OK);
        World.Until(() => server.Requests.Count(r => r.Code == 70) == 3);
        Assert.False(f.gameObject.activeSelf);

        MessageBox box = World.Box();
        Game.Instance.m_Publish = PUBLISH_VERSION.SELTENOR_ANDROID;
        World.Open<SetCountFrame>(ID_FRAME.ID_SET_COUNT_FRAME);
        f.ip_Num.text = "4";
        World.Click(f.btn_OK);
        Assert.Equal("NotEnoughGemtoRenewGotoPayFrame", box.localize.Key);
        World.Click(box.btn_ok);
        ReceivedRequest pay = NetworkTests.LoginRequest(server, 6);
        Assert.Equal((1, (int)PUBLISH_VERSION.SELTENOR_ANDROID), (pay.Get(2), (int)(byte)pay.Get(3)));
        Game.Instance.m_Publish = PUBLISH_VERSION.INTERNAL_VERSION;
        World.FreshPeer();

        World.Open<SetCountFrame>(ID_FRAME.ID_SET_COUNT_FRAME);
        f.ip_Num.text = "4";
        World.Click(f.btn_OK);
        World.Click(box.btn_ok);
        Assert.Contains(ID_FRAME.ID_PAYMENT_FRAME, World.Shown());
    }
}
