// The start: creates the objects that the first scene would hold and sets the game going, then
// answers the typed commands of Program (also used by the tests, as the program joins the parts).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using ExitGames.Client.Photon;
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
        // The first scene's camera and tuning numbers are kept across the level loads.
        UnityEngine.Object.DontDestroyOnLoad(cam);
        UnityEngine.Object.DontDestroyOnLoad(tuning);

        ConfigTables.LoadAll();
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

    private static GameObject AddPrefab(string name)
    {
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/" + name, typeof(GameObject)));
        go.name = name;
        go.transform.parent = UIRoot.transform;
        return go;
    }

    /// <summary>Longest real time that a command waits for the replies to its requests.</summary>
    private const int SettleMilliseconds = 3000;

    /// <summary>Real time without an awaited reply after which a command's outcome counts as in
    /// (longer than the account peer's worker sleeps between its passes while connecting).</summary>
    private const int QuietMilliseconds = 200;

    /// <summary>
    /// Runs one typed command; returns what it prints, or null for quit. After a command that
    /// runs the loop, the loop goes on until every operation sent so far has had its reply
    /// handled (for at most SettleMilliseconds), so that its outcome is in before the next one.
    /// </summary>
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
            case "print":
                return Describe();
            case "wait":
                int frames;
                Driver.Tick(int.TryParse(arg, out frames) ? frames : 1);
                break;
            case "open":
                ID_FRAME id;
                if (!Enum.TryParse(arg, out id))
                {
                    return "no such screen: " + arg;
                }
                CommonUIManager.Instance.ShowUI(id);
                Driver.Tick();
                break;
            case "click":
                GameObject go = Driver.Find(arg);
                if (go == null)
                {
                    return "no such object: " + arg;
                }
                Driver.Click(go);
                Driver.Tick();
                break;
            case "type":
                // The path ends at the first '|'; the text is all after it but one space.
                int bar = arg.IndexOf('|');
                if (bar < 0)
                {
                    return "type PATH | TEXT";
                }
                string path = arg.Substring(0, bar).Trim();
                string text = arg.Substring(bar + 1);
                GameObject field = Driver.Find(path);
                UIInput input = field != null ? field.GetComponent<UIInput>() : null;
                if (input == null)
                {
                    return "no input at: " + path;
                }
                input.SendMessage("OnInput", text.StartsWith(" ") ? text.Substring(1) : text, SendMessageOptions.DontRequireReceiver);
                Driver.Tick();
                break;
            case "drag":
                // The path is all but the last two words: the drag's x and y.
                string[] pd = arg.Split(' ');
                float dx = 0f, dy = 0f;
                if (pd.Length < 3 || !float.TryParse(pd[pd.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out dx)
                    || !float.TryParse(pd[pd.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out dy))
                {
                    return "drag PATH DX DY";
                }
                string dragPath = string.Join(" ", pd, 0, pd.Length - 2);
                GameObject dragged = Driver.Find(dragPath);
                if (dragged == null)
                {
                    return "no such object: " + dragPath;
                }
                Driver.Drag(dragged, new Vector2(dx, dy));
                Driver.Tick();
                break;
            case "key":
                KeyCode key;
                if (!Enum.TryParse(arg, true, out key))
                {
                    return "no such key: " + arg;
                }
                Driver.PressKey(key);
                Driver.Tick();
                break;
            default:
                return "commands: open ID, click PATH, type PATH | TEXT, drag PATH DX DY, key NAME, wait N, print, quit";
        }
        Settle();
        return "ok";
    }

    /// <summary>Ticks until the replies to all the operations sent have been handled and no new
    /// one has been sent for QuietMilliseconds (what a reply leads on to, such as the game
    /// server's login after the account server's answer); does nothing when none is awaited.</summary>
    private static void Settle()
    {
        if (Outstanding() == 0)
        {
            return;
        }
        Stopwatch watch = Stopwatch.StartNew();
        Stopwatch quiet = Stopwatch.StartNew();
        while (quiet.ElapsedMilliseconds < QuietMilliseconds && watch.ElapsedMilliseconds < SettleMilliseconds)
        {
            Thread.Sleep(quiet.ElapsedMilliseconds > 0 ? 10 : 1);
            Driver.Tick();
            if (Outstanding() > 0)
            {
                quiet.Restart();
            }
        }
    }

    /// <summary>The requests (and connects) of the game server's and the account server's peers
    /// awaiting replies.</summary>
    private static int Outstanding()
    {
        return Awaited(Game.Instance.peer) + Awaited(PlatAccountPeer.Instance.peer);
    }

    private static int Awaited(PhotonPeer peer)
    {
        return peer != null ? peer.OutstandingOperations : 0;
    }

    /// <summary>What the shown UI offers, one a line with its path: the drawn (enabled) labels
    /// ("text") and sprites ([sprite name]) and the objects that take a click (a listener with a
    /// handler, or any other enabled component with an OnClick message, where a click lands), marked
    /// (button).</summary>
    public static string Describe()
    {
        var sb = new StringBuilder();
        if (UIRoot == null)
        {
            return string.Empty;
        }
        foreach (Transform t in UIRoot.GetComponentsInChildren<Transform>())
        {
            foreach (UIWidget w in t.GetComponents<UIWidget>().Where(w => w.enabled))
            {
                UILabel label = w as UILabel;
                UISprite sprite = w as UISprite;
                if (label != null && !string.IsNullOrEmpty(label.text))
                {
                    sb.AppendLine(PathOf(t) + ": \"" + label.text + "\"");
                }
                else if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
                {
                    sb.AppendLine(PathOf(t) + ": [" + sprite.spriteName + "]");
                }
            }
            if (Driver.Hittable(t.gameObject) && t.GetComponents<MonoBehaviour>().Any(TakesClick))
            {
                sb.AppendLine(PathOf(t) + ": (button)");
            }
        }
        return sb.ToString().TrimEnd();
    }

    private static bool TakesClick(MonoBehaviour c)
    {
        UIEventListener listener = c as UIEventListener;
        return c.enabled && (listener != null ? listener.onClick != null : Driver.Receives(c, "OnClick"));
    }

    /// <summary>The object's path from its root, as Driver.Find takes it: "Name#N" for the Nth
    /// (N from 2) of same-named siblings.</summary>
    public static string PathOf(Transform t)
    {
        string path = null;
        for (; t != null; t = t.parent)
        {
            IEnumerable<Transform> siblings = t.parent != null ? t.parent.Cast<Transform>() : Driver.Roots;
            Transform self = t;
            int before = siblings.TakeWhile(s => s != self).Count(s => s.name == self.name);
            string part = before > 0 ? t.name + "#" + (before + 1) : t.name;
            path = path == null ? part : part + "/" + path;
        }
        return path;
    }
}
