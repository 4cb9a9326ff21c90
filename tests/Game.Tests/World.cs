// Test helpers: the scene as the start builds it, the game server stand-in where the settings point, and
// the loop ticked until what a test waits for has happened.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class World
{
    static World()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        Driver.Log = TextWriter.Null;
    }

    /// <summary>The first scene, offline (roots, UI root, tables, the main screen), or as at launch (the login screen).</summary>
    public static void Boot(bool launch = false)
    {
        FreshPeer();
        Game.Instance.Disconnect();
        Game.Instance.bReconnecting = false;
        Game.Instance.m_GameMode = GameMode.MODE_LOCAL;
        Game.Instance.Passwod = string.Empty;
        Hero.mInstance = null;
        PlayerPrefs.DeleteAll();
        GameStart.Boot(launch);
    }

    /// <summary>
    /// Closes the account peer's session, waits for its worker to end and hands the events it left (the disconnect
    /// of a stopped server) to the scene that had it, so that the next login screen does not take them for its own.
    /// </summary>
    public static void FreshPeer()
    {
        PlatAccountPeer.Instance.DisconnectAll();
        Driver.TickUntil(() => !PlatAccountPeer.PlatexitUpdate, 100, 10);
        PlatAccountPeer.PlatexitUpdate = false;
        PlatAccountPeer.Instance.m_GameCurStatus = GameStatus.GAME_STATUS_NONE;
        for (int i = 0; i < 3; i++)
        {
            PlatAccountPeer.Instance.UpdatePlatAccountPeer_Event();
        }
        // A peer without a session (one that failed to connect, or one a test set) is dropped too.
        PlatAccountPeer.Instance.peer = null;
    }

    static GameServerStandIn s_Server;

    /// <summary>
    /// Starts the server stand-in with these replies where the settings point the account server and the game
    /// servers (LoginInfo's RIP, ServerConfig: one port on this machine), in place of the previous test's.
    /// </summary>
    public static GameServerStandIn Server(string repliesJson)
    {
        if (s_Server != null)
        {
            s_Server.Stop();
        }
        s_Server = new GameServerStandIn(repliesJson);
        s_Server.Start(int.Parse(LoginInfo.Instance.Get("RIP").Split(':')[1]));
        return s_Server;
    }

    /// <summary>These rules, then the README's replies (login "hero"/"secret", level 10 "Hero").</summary>
    public static string LoginReplies(string more = "")
    {
        string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "replies.game.json")).Trim();
        return more.Length == 0 ? json : "[" + more + "," + json.Substring(1);
    }

    /// <summary>Launches, and logs in by the login screen to a new server stand-in that also answers with these rules.</summary>
    public static GameServerStandIn Online(string moreRules = "")
    {
        Boot(true);
        GameServerStandIn server = Server(LoginReplies(moreRules));
        LogIn("secret");
        Assert.True(Driver.TickUntil(() => Game.Instance.InGame, 1000, 5), "the game was not entered");
        Tick(2);
        return server;
    }

    /// <summary>Types the account "hero" and the password into the account SDK's login screen and presses its button.</summary>
    public static void LogIn(string password)
    {
        var login = Frame<IFrame>(ID_FRAME.ID_SOUTH_AMERICAN_LOGIN_FRAME).GetComponent<AccountSystemSdk.SouthAmericanLoginFrame>();
        login.ip_Account.text = login.ip_Password.text = string.Empty;
        login.ip_Account.SendMessage("OnInput", "hero");
        login.ip_Password.SendMessage("OnInput", password);
        Click(login.btn_Login);
    }

    public static void Tick(int frames = 1)
    {
        Driver.Tick(frames);
    }

    /// <summary>Ticks until the server has received a request that matches; returns the last such.</summary>
    public static ReceivedRequest Received(GameServerStandIn server, Func<ReceivedRequest, bool> match, string what)
    {
        ReceivedRequest found = null;
        Driver.TickUntil(() => (found = server.Requests.LastOrDefault(match)) != null, 500, 5);
        Assert.True(found != null, what + " did not reach the server");
        return found;
    }

    public static ReceivedRequest Request(GameServerStandIn server, byte op)
    {
        return Received(server, r => r.Kind == RequestKind.Operation && r.Code == op, "operation " + op);
    }

    public static ReceivedRequest Raised(GameServerStandIn server, byte code)
    {
        return Received(server, r => r.Kind == RequestKind.Event && r.Code == code, "event " + code);
    }

    /// <summary>The screens shown on top of the main screen.</summary>
    public static List<ID_FRAME> Shown()
    {
        Transform root = CommonUIManager.Instance.transform;
        return root.GetComponentsInChildren<IFrame>(true).Where(f => f.transform.parent == root && f.bActive && f.FrameID != ID_FRAME.ID_REALLY_CITY_MAIN_FRAME).Select(f => f.FrameID).ToList();
    }

    public static T Frame<T>(ID_FRAME id) where T : IFrame
    {
        return (T)CommonUIManager.Instance.GetFrame(id);
    }

    /// <summary>Opens a screen as the player does and runs a frame.</summary>
    public static T Open<T>(ID_FRAME id) where T : IFrame
    {
        CommonUIManager.Instance.ShowUI(id);
        Tick();
        return Frame<T>(id);
    }

    public static void Click(Component c)
    {
        Driver.Click(c.gameObject);
        Tick();
    }

    public static void Click(GameObject go)
    {
        Driver.Click(go);
        Tick();
    }

    /// <summary>Clicks an object by its path under the UI root ("MainFrame/btn_Skill"), as the player does.</summary>
    public static void Click(string path)
    {
        GameObject go = Driver.Find("UI Root/" + path);
        Assert.True(go != null, "no object " + path);
        Click(go);
    }

    public static void Key(KeyCode key)
    {
        Driver.PressKey(key);
        Tick();
    }

    /// <summary>Ticks until done, giving the server's replies time between frames; fails with what if it never is.</summary>
    public static void Until(Func<bool> done, string what = null)
    {
        Assert.True(Driver.TickUntil(done, 500, 5), what);
    }

    /// <summary>
    /// Lets the main screen's server-time requests of its first 6 s pass and their replies arrive (each sets the
    /// clock), so that the clock a test sets or reads holds.
    /// </summary>
    public static void PastTheTimeRequests()
    {
        Driver.TickUntil(() => false, 350, 1);
        do
        {
            MainFrame.timeServer = DateTime.MinValue;
        }
        while (Driver.TickUntil(() => MainFrame.timeServer != DateTime.MinValue, 20, 5));
    }

    /// <summary>How many operations of this code the server has received.</summary>
    public static int Count(GameServerStandIn server, byte op)
    {
        return server.Requests.Count(r => r.Kind == RequestKind.Operation && r.Code == op);
    }

    public static bool Shown(ID_FRAME id)
    {
        return Shown().Contains(id);
    }

    public static MainFrame Main
    {
        get { return Frame<MainFrame>(ID_FRAME.ID_REALLY_CITY_MAIN_FRAME); }
    }

    /// <summary>The dialog under the UI root, shown or not.</summary>
    public static MessageBox Box()
    {
        return GameStart.UIRoot.GetComponentsInChildren<MessageBox>(true)[0];
    }

    /// <summary>An instance of the prefab UI/T, as a scene holds one.</summary>
    public static T Placed<T>() where T : Component
    {
        return ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/" + typeof(T).Name, typeof(GameObject)))).GetComponent<T>();
    }

    /// <summary>Parameters of a reply or event: key, value, key, value...</summary>
    public static Dictionary<byte, object> D(params object[] kv)
    {
        var d = new Dictionary<byte, object>();
        for (int i = 0; i < kv.Length; i += 2)
        {
            d[Convert.ToByte(kv[i])] = kv[i + 1];
        }
        return d;
    }

    /// <summary>The texts of the active tips (UIFontEffectManager.AddFontEffect).</summary>
    public static string[] Tips()
    {
        return GameStart.UIRoot.GetComponent<UIFontEffectManager>().tips.Select(l => l.text).ToArray();
    }
}
