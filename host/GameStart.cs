// The start: creates the objects that the first scene would hold and sets the game going, then
// answers the typed commands of Program (also used by the tests, as the program joins the parts).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class GameStart
{
    public static GameObject UIRoot;

    /// <summary>
    /// The first scene: camera, network driver, tuning numbers and the UI root with the screen
    /// manager, tips, tooltip and dialog, kept across level loads; then the settings and tables
    /// are loaded. With launch the game starts as it does at launch (SKBonjour.InitPublishSDK: the
    /// SDKs, then the login level, whose login screen the player logs in with); without, the
    /// camera gets its SKCameraController and the main screen opens with a blank hero (offline).
    /// </summary>
    public static void Boot(bool launch)
    {
        Driver.Reset();
        GameObject cam = new GameObject("Main Camera", typeof(Camera));
        cam.tag = "MainCamera";
        new GameObject("NetworkController").AddComponent<NetworkController>();
        GameObject tuning = new GameObject("SceneDefine", typeof(SceneDefine));
        UIRoot = new GameObject("UI Root");
        UIRoot.AddComponent<CommonUIManager>();
        UIRoot.AddComponent<UIFontEffectManager>();
        UIRoot.AddComponent<ToolTipManager>();
        AddPrefab("MessageBox");
        AddPrefab("UIMarquee");
        foreach (GameObject kept in new[] { cam, tuning, UIRoot })
        {
            UnityEngine.Object.DontDestroyOnLoad(kept);
        }

        ActivityManager.MyActivityManager.Init();
        ConfigTables.LoadAll();
        ActivityManager.MyActivityManager.onOpenUI = delegate { CommonUIManager.Instance.ShowUI(ID_FRAME.ID_NEW_ACTIVITY_CENTER_FRAME); };
        GlobalTools.Instance.onShowUI -= AddVipCollider;
        GlobalTools.Instance.onShowUI += AddVipCollider;
        Driver.Tick();

        if (launch)
        {
            SKBonjour.InitPublishSDK();
        }
        else
        {
            cam.AddComponent<SKCameraController>();
            CommonUIManager.Instance.ShowUI(ID_FRAME.ID_REALLY_CITY_MAIN_FRAME);
        }
        Driver.Tick();
    }

    /// <summary>The main screen's VIP label carries a 2D collider in its prefab, which the screen's
    /// refresh reads; the blank placeholder gets one when the screen is first shown.</summary>
    private static void AddVipCollider(ID_FRAME id)
    {
        if (id == ID_FRAME.ID_REALLY_CITY_MAIN_FRAME && MainFrame.MyFrame.lb_VIP.GetComponent<BoxCollider2D>() == null)
        {
            MainFrame.MyFrame.lb_VIP.gameObject.AddComponent<BoxCollider2D>();
        }
    }

    private static GameObject AddPrefab(string name)
    {
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/" + name, typeof(GameObject)));
        go.name = name;
        go.transform.parent = UIRoot.transform;
        return go;
    }

    /// <summary>Runs one typed command; returns what it prints, or null for quit.</summary>
    public static string Command(string line)
    {
        if (line.Length == 0)
        {
            return string.Empty;
        }
        string[] parts = line.Split(new[] { ' ' }, 2);
        string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
        switch (parts[0])
        {
            case "quit":
                return null;
            case "wait":
                int frames;
                Driver.Tick(int.TryParse(arg, out frames) ? frames : 1);
                return "ok";
            case "open":
                ID_FRAME id;
                if (!Enum.TryParse(arg, out id))
                {
                    return "no such screen: " + arg;
                }
                CommonUIManager.Instance.ShowUI(id);
                Driver.Tick();
                return "ok";
            case "click":
                GameObject go = Driver.Find(arg);
                if (go == null)
                {
                    return "no such object: " + arg;
                }
                Driver.Click(go);
                Driver.Tick();
                return "ok";
            case "type":
                string[] pt = arg.Split(new[] { ' ' }, 2);
                GameObject field = Driver.Find(pt[0]);
                UIInput input = field != null ? field.GetComponent<UIInput>() : null;
                if (input == null)
                {
                    return "no input at: " + pt[0];
                }
                input.SendMessage("OnInput", pt.Length > 1 ? pt[1] : string.Empty, SendMessageOptions.DontRequireReceiver);
                Driver.Tick();
                return "ok";
            case "key":
                KeyCode key;
                if (!Enum.TryParse(arg, true, out key))
                {
                    return "no such key: " + arg;
                }
                Driver.PressKey(key);
                Driver.Tick();
                return "ok";
            case "print":
                return Describe();
            default:
                return "commands: open ID, click PATH, type PATH TEXT, key NAME, wait N, print, quit";
        }
    }

    /// <summary>The active labels and sprites of the UI, one a line, with their paths.</summary>
    public static string Describe()
    {
        var sb = new StringBuilder();
        if (UIRoot == null)
        {
            return string.Empty;
        }
        foreach (UIWidget w in UIRoot.GetComponentsInChildren<UIWidget>())
        {
            UILabel label = w as UILabel;
            UISprite sprite = w as UISprite;
            if (label != null && !string.IsNullOrEmpty(label.text))
            {
                sb.AppendLine(PathOf(w.transform) + ": \"" + label.text + "\"");
            }
            else if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
            {
                sb.AppendLine(PathOf(w.transform) + ": [" + sprite.spriteName + "]");
            }
        }
        return sb.ToString().TrimEnd();
    }

    public static string PathOf(Transform t)
    {
        string path = t.name;
        for (Transform p = t.parent; p != null; p = p.parent)
        {
            path = p.name + "/" + path;
        }
        return path;
    }
}
