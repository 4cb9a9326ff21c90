// Test helpers: the scene as the start builds it, the game server stand-in on a free port, and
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
        Game.Instance.Disconnect();
        Game.Instance.bReconnecting = false;
        Game.Instance.m_GameMode = GameMode.MODE_LOCAL;
        Game.Instance.Passwod = string.Empty;
        Hero.mInstance = null;
        PlayerPrefs.DeleteAll();
        GameStart.Boot(launch);
    }

    /// <summary>Starts the server stand-in with these replies and points the account server and the game servers at it.</summary>
    public static GameServerStandIn Server(string repliesJson)
    {
        var server = new GameServerStandIn(repliesJson);
        server.Start(0);
        LoginInfo.Instance.Set("RIP", "127.0.0.1:" + server.Port);
        foreach (ServerConfig s in ServerConfig.dic.Values)
        {
            s.port = server.Port;
        }
        return server;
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
        NetworkTests.FreshPeer();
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

    /// <summary>Ticks until the server has received this operation; returns it.</summary>
    public static ReceivedRequest Request(GameServerStandIn server, byte op)
    {
        ReceivedRequest found = null;
        Driver.TickUntil(() => (found = server.Requests.LastOrDefault(r => r.Kind == RequestKind.Operation && r.Code == op)) != null, 500, 5);
        Assert.True(found != null, "operation " + op + " did not reach the server");
        return found;
    }

    /// <summary>Ticks until the server has received this raised event; returns it.</summary>
    public static ReceivedRequest Raised(GameServerStandIn server, byte code)
    {
        ReceivedRequest found = null;
        Driver.TickUntil(() => (found = server.Requests.LastOrDefault(r => r.Kind == RequestKind.Event && r.Code == code)) != null, 500, 5);
        Assert.True(found != null, "event " + code + " did not reach the server");
        return found;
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

    /// <summary>The texts of the active tips (UIFontEffectManager.AddFontEffect).</summary>
    public static string[] Tips()
    {
        return GameStart.UIRoot.GetComponent<UIFontEffectManager>().tips.Select(l => l.text).ToArray();
    }
}
