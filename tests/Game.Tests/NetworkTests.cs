// Area D, network: the game's connection and its driver, the account peer, the test robot.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Lite;
using GameServer;
using LocalTimeAdjustment;
using UnityEngine;
using Xunit;

public class NetworkTests
{
    /// <summary>Boots offline and starts a login-server stand-in.</summary>
    internal static GameServerStandIn LoginServer(string rules)
    {
        World.Boot();
        Game.Instance.m_Publish = PUBLISH_VERSION.INTERNAL_VERSION;
        return World.Server(rules);
    }

    internal static string Rule(int op, string pars, int rc = 0)
    {
        return "{\"op\":" + op + ",\"app\":\"LoginServer\",\"returnCode\":" + rc + ",\"params\":{" + pars + "}}";
    }

    /// <summary>An op-6 reply: pay item, cost type, serial, cost.</summary>
    internal static string PayReply(int item, int costType, string serial, string cost, int rc = 0)
    {
        return "[" + Rule(6, "\"0\":{\"int\":" + item + "},\"1\":{\"int\":0},\"2\":\"" + serial + "\",\"3\":{\"byte\":" + costType
            + "},\"4\":\"" + cost + "\",\"5\":\"\",\"6\":\"\",\"7\":\"\"", rc) + "]";
    }

    internal static ReceivedRequest LoginRequest(GameServerStandIn server, byte op)
    {
        return World.Received(server, r => r.AppName == PlatAccountPeer.AppName && r.Code == op, "login operation " + op);
    }

    static List<AccountPeer_EventArgs> Listen()
    {
        var got = new List<AccountPeer_EventArgs>();
        PlatAccountPeer.Instance.onAccountPeereEvent += a => got.Add(a);
        return got;
    }

    // D1, D17, D18, D20: the launch opens the account SDK's login screen; the typed account logs in to the account
    // server, the game server of ServerConfig lets the hero in and the main screen shows the hero of the replies.
    [Fact]
    public void TheStartLogsInByTheLoginScreenAndShowsTheHeroFromTheReplies()
    {
        using var server = World.Online();
        ReceivedRequest auth = LoginRequest(server, 179);
        Assert.Equal(("hero", "secret", 1), (auth.Get(0), auth.Get(1), auth.Get(4)));
        Assert.IsType<GooglePlayGames.PlayGamesPlatform>(Social.Active);
        Assert.Empty(World.Shown());
        var main = World.Frame<MainFrame>(ID_FRAME.ID_REALLY_CITY_MAIN_FRAME);
        Assert.True(main.gameObject.activeSelf);
        Assert.Equal(new[] { "Hero", "10", "VIP.3", "4321", "12500", "320" },
            new[] { main.lb_Name.text, main.lb_lv.text, main.lb_VIP.text, main.LB_fp.text, main.lb_God.text, main.lb_Dimand.text });
        Assert.Equal((850, 1000, 150, 100), (Hero.MyHero.HP, Hero.MyHero.MaxHP, Hero.MyHero.MaxGamePoint01 + Hero.MyHero.MaxGamePoint02, Hero.MyHero.AttrData.GetHeroGamePoint(1) + Hero.MyHero.AttrData.GetHeroGamePoint(2)));
        Assert.Equal((40, 1, -1), (Hero.MyHero.AttrData.GetUIAttr(AttrForUI.UI_STR, false), Hero.MyHero.myRoleData.m_VIPActionTimes[5], Hero.MyHero.RoleLoginData.guildID));
        Assert.Equal(10100, Hero.MyHero.myRoleData.PlayerSkill[0].m_nSkillID);
    }

    // D18: a wrong password shows the account server's tip and stays at the login screen; the right one then gets in.
    [Fact]
    public void AWrongPasswordShowsTheTipAndStaysAtLogin()
    {
        World.Boot(true);
        using var server = World.Server(World.LoginReplies());
        World.LogIn("wrong");
        World.Until(() => World.Tips().Length > 0);
        Assert.Equal(Localization.Localize("LoginFail"), World.Tips().Single());
        Assert.Equal(new[] { ID_FRAME.ID_SOUTH_AMERICAN_LOGIN_FRAME }, World.Shown());
        Assert.False(Game.Instance.Connected);
        World.FreshPeer();
        World.LogIn("secret");
        World.Until(() => Game.Instance.InGame);
    }

    // D6: the clock runs a second a second; the half-hourly request sets it from the server's reply.
    [Fact]
    public void ClockRunsAndTheServerTimeReplySetsIt()
    {
        using var server = World.Online();
        World.PastTheTimeRequests();
        DateTime t0 = new DateTime(2020, 1, 1, 12, 0, 0);
        Localtimeadjustment.SetServerTime(t0);
        World.Tick(150);
        Assert.InRange((Localtimeadjustment.Now - t0).TotalSeconds, 2, 4);
        NetworkController.Instance.SendMessage("RepeatTime");
        World.Until(() => Localtimeadjustment.Now.Year == 2023);
        Assert.Equal((byte)1, World.Request(server, NetOpCode.GET_SERVER_TIME).Get(0));
    }

    // D1: with 45 server events queued one tick hands 41 to their handler, the next the rest.
    [Fact]
    public void FixedUpdateHandsABoundedBatchOfServerEventsToTheirHandlers()
    {
        World.Boot();
        int handled = 0;
        NetLogic.RegisterEvent(250, e => handled++);
        for (int i = 0; i < 45; i++)
        {
            EventDataQueue.Instance.EnEventData(new EventData { Code = 250 });
        }
        World.Tick();
        Assert.Equal(41, handled);
        World.Tick();
        Assert.Equal(45, handled);
    }

    // D2: a lost connection reconnects; after 15 s the watchdog asks; OK reconnects, Cancel returns to the
    // login screen, where the player logs in again.
    [Fact]
    public void WatchdogAsksAfterFifteenSecondsOfReconnecting()
    {
        using var server = World.Online();
        int port = server.Port;
        bool? told = null;
        GlobalTools.Instance.OnGameReconnect = b => told = b;
        server.Stop();
        World.Until(() => Game.Instance.bReconnecting);
        MessageBox box = World.Box();
        World.Tick(50 * 13);
        Assert.False(box.gameObject.activeSelf);
        Assert.True(Driver.TickUntil(() => box.gameObject.activeSelf, 150, 0));
        Assert.Equal(Localization.instance.Get("ContinueonLine"), box.localize.Key);
        Assert.False(told);
        server.Start(port);
        World.Click(box.btn_ok);
        World.Until(() => Game.Instance.InGame, "not reconnected");
        Assert.False(Game.Instance.bReconnecting);

        server.Stop();
        World.Until(() => Game.Instance.bReconnecting);
        Assert.True(Driver.TickUntil(() => box.gameObject.activeSelf, 50 * 17, 0));
        World.Click(box.btn_cancel);
        Assert.Equal("RealLogin", Application.loadedLevelName);
        Assert.False(Game.Instance.bReconnecting);
        Assert.False(Game.Instance.Connected);
        Assert.Equal(new[] { ID_FRAME.ID_SOUTH_AMERICAN_LOGIN_FRAME }, World.Shown());
        Assert.False(World.Main.bActive);
        server.Start(port);
        World.LogIn("secret");
        Assert.True(Driver.TickUntil(() => Game.Instance.InGame, 1000, 5), "not logged in again");
        World.Until(() => World.Main.bActive, "the main screen is not back");
    }

    // D5: a pause schedules a notice; resuming clears it and, the power having changed, logs in again and saves.
    [Fact]
    public void PauseAndResumeWithChangedPowerLogsInAgain()
    {
        using var server = World.Online();
        Driver.ApplicationPause(true);
        Assert.NotEmpty(PushManager.myPushMgr.m_Notices);
        Hero.MyHero.mFightPower += 100;
        int logins = server.Requests.Count(r => r.Code == NetOpCode.LOGIN);
        Driver.ApplicationPause(false);
        Assert.Empty(PushManager.myPushMgr.m_Notices);
        World.Until(() => Game.Instance.InGame && server.Requests.Count(r => r.Code == NetOpCode.LOGIN) > logins);
        World.Request(server, NetOpCode.SAVE_ROLE_INFO);
    }

    // D7, D8, D12: the login action goes to the login server; its reply fills the ids and reaches a subscriber through the queue.
    [Fact]
    public void AccountLoginReplyReachesASubscriberThroughTheQueue()
    {
        using var server = LoginServer("[" + Rule(179, "\"0\":\"uid-9\",\"1\":{\"int\":77},\"2\":{\"byte\":2}") + "]");
        var got = Listen();
        Game.Instance.m_Publish = PUBLISH_VERSION.ELMERO_APP;
        PlatAccountPeer.Instance.Elmero_Jeson = "jeson";
        Game.Instance.Account = "demo";
        Game.Instance.Passwod = "pw";
        Assert.True(PlatAccountPeer.Instance.Connect(GameAccountStatus.GAME_ACCOUNT_STATUS_LOGIN));
        ReceivedRequest req = LoginRequest(server, 179);
        Assert.Equal("demo", req.Get(0));
        Assert.Equal("jeson", req.Get(1));
        Assert.False(PlatAccountPeer.Instance.Connect(GameAccountStatus.GAME_ACCOUNT_STATUS_LOGIN));
        Assert.Equal("wait_for_amount", World.Box().localize.Key);
        World.Until(() => got.Count > 0);
        Assert.Equal(AccountPeer_TYPES.AccontPeer_TYPE_Auth, got[0].Type);
        Assert.Equal((short)0, got[0].args[0]);
        Assert.Equal("uid-9", PlatAccountPeer.Instance.straliUserId);
        Assert.Equal(77, PlatAccountPeer.Instance.accountId);
        Assert.Equal(1, server.Requests.Count(r => r.Kind == RequestKind.Operation));

        PlatAccountPeer.Instance.AddNewEvent(AccountPeer_TYPES.AccontPeer_TYPE_Create);
        PlatAccountPeer.Instance.AddNewEvent(AccountPeer_TYPES.AccontPeer_TYPE_Modify);
        PlatAccountPeer.Instance.UpdatePlatAccountPeer_Event();
        Assert.Equal(2, got.Count);
        World.Tick();
        Assert.Equal(AccountPeer_TYPES.AccontPeer_TYPE_Modify, got[2].Type);
        PlatAccountPeer.Instance.DisconnectAll();
        Assert.Null(PlatAccountPeer.Instance.peer);
        Game.Instance.m_Publish = PUBLISH_VERSION.INTERNAL_VERSION;
    }

    // D9: account creation and password change each send their request; the return codes come back as events.
    [Fact]
    public void CreateAndModifyReturnTheirCodes()
    {
        using var server = LoginServer("[" + Rule(233, "", 5) + "," + Rule(177, "", 3) + "]");
        var got = Listen();
        Game.Instance.Account = "new";
        Game.Instance.Passwod = "old";
        Game.Instance.NewPasswod = "fresh";
        PlatAccountPeer.Instance.Connect(GameAccountStatus.GAME_ACCOUNT_STATUS_CREATING);
        ReceivedRequest create = LoginRequest(server, 233);
        Assert.Equal("new", create.Get(0));
        Assert.Equal(Game.strUID, create.Get(3));
        World.Until(() => got.Count > 0);
        Assert.Equal(AccountPeer_TYPES.AccontPeer_TYPE_Create, got[0].Type);
        Assert.Equal((short)5, got[0].args[0]);

        World.FreshPeer();
        PlatAccountPeer.Instance.Connect(GameAccountStatus.GAME_ACCOUNT_STATUS_MODIFY);
        ReceivedRequest modify = LoginRequest(server, 177);
        Assert.Equal(new object[] { "new", "old", "fresh" }, new[] { modify.Get(0), modify.Get(1), modify.Get(2) });
        World.Until(() => got.Count > 1);
        Assert.Equal(AccountPeer_TYPES.AccontPeer_TYPE_Modify, got[1].Type);
        Assert.Equal((short)3, got[1].args[0]);
    }

    // D11: the gift-code screen sends the typed code with the role id; the reply's code picks the tip and the session closes.
    [Fact]
    public void GiftCodeResultShowsItsTipAndCloses()
    {
        using var server = World.Online(Rule(175, "", 2));
        var frame = World.Open<ExchangeCodeFrame>(ID_FRAME.ID_EXCHANGE_CODE_FRAME);
        frame.ip_Code.SendMessage("OnInput", "GIFT-1");
        World.Click(frame.btn_Exchange);
        ReceivedRequest req = LoginRequest(server, 175);
        Assert.Equal((1L << 32) | 1, req.Get(0));
        Assert.Equal((byte)1, req.Get(1));
        Assert.Equal("GIFT-1", req.Get(2));
        World.Until(() => World.Tips().Length > 0);
        Assert.Equal(Localization.Localize("exchange_used"), World.Tips().Last());
        Assert.Equal(string.Empty, Game.Instance.ExchangeCode);
        World.Until(() => PlatAccountPeer.Instance.peer == null);
    }

    // D7: a refused connection reaches the subscriber as the disconnect event.
    [Fact]
    public void RefusedConnectionGivesTheDisconnectEvent()
    {
        LoginServer("[]").Stop();
        var got = Listen();
        Assert.True(PlatAccountPeer.Instance.Connect(GameAccountStatus.GAME_ACCOUNT_STATUS_LOGIN));
        World.Until(() => got.Count > 0);
        Assert.Equal(AccountPeer_TYPES.AccontPeer_TYPE_DISSCONNECT, got[0].Type);
        PlatAccountPeer.Instance.DisconnectAll();
    }

    // D14: raised data is queued only in a net game (the _Ex call always); both queues are first in, first out.
    [Fact]
    public void PlatQueuesKeepOrderAndFilterRaisedDataOffline()
    {
        World.Boot();
        var q = new PlatEventDataQueue();
        q.PlatEnRaiseData(new RaiseEventData(1));
        q.PlatEnRaiseData_Ex(new RaiseEventData(2));
        Game.Instance.m_GameMode = GameMode.MODE_NET;
        q.PlatEnRaiseData(new RaiseEventData(3));
        Game.Instance.m_GameMode = GameMode.MODE_LOCAL;
        RaiseEventData r;
        var ids = new List<byte>();
        for (q.PlatDeRaiseData(out r); r != null; q.PlatDeRaiseData(out r)) ids.Add(r.ID);
        Assert.Equal(new byte[] { 2, 3 }, ids);
        q.PlatEnEventData(new EventData { Code = 7 });
        q.PlatEnEventData(new EventData { Code = 8 });
        EventData e;
        q.PlatDeEventData(out e);
        Assert.Equal(7, e.Code);
        Assert.Equal(1, q.GetPlatEventCount());
    }

    // D15: the robot connects, logs in, and a login reply ends its session; a role list reply stores the role.
    [Fact]
    public void RobotLogsInAndTheReplyEndsItsSession()
    {
        World.Boot();
        using var server = World.Server(World.LoginReplies());
        Game.Instance.Account = "bot";
        var robot = new Robot_logic("127.0.0.1:" + server.Port) { robotSt = new RobotST(), Account = "bot" };
        Assert.True(robot.Connect(robot.robotSt));
        ReceivedRequest login = World.Request(server, NetOpCode.LOGIN);
        Assert.Equal("LiteLobby", login.AppName);
        Assert.Equal("bot", login.Get(0));
        World.Until(() => robot.robotSt.status == -1 && robot.peer == null);
        Assert.False(robot.Connected);

        var role = new ExitGames.Client.Photon.Hashtable { { (byte)0, 5L }, { (byte)1, "Bot" }, { (byte)2, 1 }, { (byte)3, 0 }, { (byte)4, 7 },
            { (byte)35, new ExitGames.Client.Photon.Hashtable { { (byte)0, 1 }, { (byte)1, 2 }, { (byte)2, 3 }, { (byte)3, 4 }, { (byte)4, 5 }, { (byte)5, 6 } } } };
        robot.OnOperationResponse(new OperationResponse { OperationCode = 247, Parameters = World.D(0, role) });
        RoleLoginData data = Robot_PlayerManager.Instance.m_UserData["bot"].Single();
        Assert.Equal(5, robot.robotSt.status);
        Assert.Equal(("Bot", 7, 2), (data.Name, data.Level, data.LoginModelIDs[1]));
    }

    // D16: a copy list reply runs a whole copy: leave, enter, monsters' drops, leave room, three clean-outs; PK asks the list.
    [Fact]
    public void RobotPlaysACopyFromTheCopyListReply()
    {
        World.Boot();
        using var server = World.Server(World.LoginReplies("{\"op\":197,\"params\":{\"6\":{\"hashtable\":[[{\"int\":1},{\"hashtable\":[[{\"byte\":1},{\"int\":1}]]}]]}}}"));
        CopyConfig.dic[1] = CopyConfig.dic[1001];
        Game.Instance.m_GameMode = GameMode.MODE_NET;
        var robot = new Robot_logic("127.0.0.1:" + server.Port) { robotSt = new RobotST() };
        robot.peer = new LitePeer(robot, ConnectionProtocol.Udp);
        robot.Connect(robot.robotSt);
        World.Until(() => robot.peer.PeerState == PeerStateValue.Connected);
        robot.DoCopy();
        robot.DoPK();
        World.Request(server, 237);
        World.Until(() => server.Requests.Count(r => r.Code == 166) == 3);
        World.Raised(server, 200);
        Assert.Equal(7, robot.robotSt.status);
        var codes = server.Requests.Where(r => r.Kind == RequestKind.Operation).Select(r => r.Code).ToList();
        Assert.Equal(new byte[] { 197, 223, 224, 237 }, codes);
        Assert.Equal(new object[] { 2001, 2001, 2002, 2002, 2002 },
            server.Requests.Where(r => r.Kind == RequestKind.Event && r.Code == NetEventCode.ASK_DROP_ITEM).Select(r => r.Get(85)).ToArray());
        robot.peer.Disconnect();
        Game.Instance.m_GameMode = GameMode.MODE_LOCAL;
    }
}
