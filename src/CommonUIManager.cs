/*
 * Opens and closes the screens. A screen is created from its prefab the first time it is shown
 * (its OnLoad runs once) and kept. ShowUI opens a screen on top: by default the screens open
 * before it are hidden and remembered, and HideTop closes the top screens and shows those again;
 * ShowUI(id, callback, false) opens a screen beside the ones already open. The main screen
 * (ID_REALLY_CITY_MAIN_FRAME) is the bottom: it stays while others open and close. The back-key
 * flag follows: CLOSE_UI while a screen is open, QUIT_GAME on the main screen.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Recheck_Order
{
    public const int Recheck_ID_GUILD_LIST_FRAME = 5;
}

public class CommonUIManager : MonoBehaviour
{
    public delegate void VOIDDELEGATE();

    public static CommonUIManager Instance { get; private set; }

    public AndroidBackKeyFlag UIBackEventFlag = AndroidBackKeyFlag.QUIT_GAME;

    /// <summary>The screen to come back to that the last opener recorded.</summary>
    public int Recheck;

    /// <summary>Where the store's Return and Close buttons lead, set by the screen that opened it.</summary>
    public VOIDDELEGATE OnReturnHandle;
    public VOIDDELEGATE OnCloseHandle;

    /// <summary>The screens hidden by each ShowUI that opened on top of them, oldest first.</summary>
    public List<List<ID_FRAME>> GoBackFrame = new List<List<ID_FRAME>>();

    private readonly Dictionary<ID_FRAME, IFrame> frames = new Dictionary<ID_FRAME, IFrame>();
    private readonly List<ID_FRAME> shown = new List<ID_FRAME>();
    /// <summary>The screen being opened: a HideTop it calls while opening closes the others, not it.</summary>
    private ID_FRAME opening = ID_FRAME.ID_NONE;
    private Dictionary<ID_FRAME, string> prefabs;

    void Awake()
    {
        Instance = this;
        // The UI root is kept across level loads, as the first scene's other kept objects.
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    private string PrefabOf(ID_FRAME id)
    {
        if (prefabs == null)
        {
            prefabs = new Dictionary<ID_FRAME, string>();
            TextAsset table = Resources.Load<TextAsset>("UIFrame");
            foreach (string line in table.text.Split('\n'))
            {
                string[] kv = line.Split('=');
                ID_FRAME key;
                if (kv.Length == 2 && !line.StartsWith("//") && System.Enum.TryParse(kv[0].Trim(), out key))
                {
                    prefabs[key] = kv[1].Trim();
                }
            }
        }
        string name;
        return prefabs.TryGetValue(id, out name) ? name : null;
    }

    /// <summary>The screen of this id, created on first use.</summary>
    public IFrame GetFrame(ID_FRAME id)
    {
        IFrame frame;
        if (frames.TryGetValue(id, out frame) && frame != null)
        {
            return frame;
        }
        string prefab = PrefabOf(id);
        GameObject go = prefab != null ? (GameObject)Object.Instantiate(Resources.Load("UI/" + prefab, typeof(GameObject))) : new GameObject(id.ToString(), typeof(IFrame));
        go.name = prefab != null ? prefab : id.ToString();
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        frame = go.GetComponent<IFrame>();
        if (frame == null)
        {
            frame = go.AddComponent<IFrame>();
        }
        frame.FrameID = id;
        frames[id] = frame;
        frame.OnLoad();
        return frame;
    }

    public void ShowUI(ID_FRAME id)
    {
        ShowUI(id, null, true);
    }

    public void ShowUI(ID_FRAME id, VOIDDELEGATE callback)
    {
        ShowUI(id, callback, true);
    }

    public void ShowUI(ID_FRAME id, VOIDDELEGATE callback, bool hideOthers)
    {
        IFrame frame = GetFrame(id);
        if (id == ID_FRAME.ID_REALLY_CITY_MAIN_FRAME)
        {
            frame.SetActive(true);
            UIBackEventFlag = shown.Count > 0 ? AndroidBackKeyFlag.CLOSE_UI : AndroidBackKeyFlag.QUIT_GAME;
        }
        else
        {
            if (hideOthers && shown.Count > 0 && !shown.Contains(id))
            {
                GoBackFrame.Add(new List<ID_FRAME>(shown));
                CloseShown();
            }
            shown.Remove(id);
            shown.Add(id);
            ID_FRAME outer = opening;
            opening = id;
            frame.SetActive(true);
            opening = outer;
            UIBackEventFlag = AndroidBackKeyFlag.CLOSE_UI;
        }
        if (GlobalTools.Instance.onShowUI != null)
        {
            GlobalTools.Instance.onShowUI(id);
        }
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>Closes the screens on top and shows again the ones they had hidden.</summary>
    public void HideTop()
    {
        CloseShown(opening);
        if (opening == ID_FRAME.ID_NONE && GoBackFrame.Count > 0)
        {
            List<ID_FRAME> back = GoBackFrame[GoBackFrame.Count - 1];
            GoBackFrame.RemoveAt(GoBackFrame.Count - 1);
            foreach (ID_FRAME id in back)
            {
                if (!shown.Contains(id))
                {
                    shown.Add(id);
                    frames[id].SetActive(true);
                }
            }
        }
        UIBackEventFlag = shown.Count > 0 ? AndroidBackKeyFlag.CLOSE_UI : AndroidBackKeyFlag.QUIT_GAME;
    }

    /// <summary>
    /// Closes one screen and leaves the others open: a screen opened beside others goes alone; a
    /// screen that was the only one on top closes as HideTop does, showing the ones it hid.
    /// </summary>
    public void HideUI(ID_FRAME id)
    {
        if (!shown.Contains(id))
        {
            return;
        }
        if (shown.Count == 1)
        {
            HideTop();
            return;
        }
        shown.Remove(id);
        frames[id].SetActive(false);
    }

    /// <summary>
    /// Closes every screen but the main one and forgets the way back; with recheck the recorded
    /// screen to come back to is forgotten too. Listeners of GlobalTools.onHideUIAll are told.
    /// </summary>
    public void HideAll(bool recheck = true)
    {
        GoBackFrame.Clear();
        CloseShown();
        if (recheck)
        {
            Recheck = 0;
        }
        UIBackEventFlag = shown.Count > 0 ? AndroidBackKeyFlag.CLOSE_UI : AndroidBackKeyFlag.QUIT_GAME;
        if (GlobalTools.onHideUIAll != null)
        {
            GlobalTools.onHideUIAll();
        }
    }

    /// <summary>
    /// Hides the screens on top. The list is emptied first: a screen that opens another as it
    /// closes (a rule screen going back to its owner) starts a new list.
    /// </summary>
    private void CloseShown(ID_FRAME keep = ID_FRAME.ID_NONE)
    {
        List<ID_FRAME> closing = shown.FindAll(id => id != keep);
        shown.RemoveAll(id => id != keep);
        foreach (ID_FRAME id in closing)
        {
            frames[id].SetActive(false);
        }
    }

    /// <summary>
    /// Run each tick by NetworkController: forgets screens whose object is gone, so they are made
    /// anew when shown again.
    /// </summary>
    public void UpdateUIMager()
    {
        foreach (ID_FRAME id in new List<ID_FRAME>(frames.Keys))
        {
            if (frames[id] == null)
            {
                frames.Remove(id);
                shown.Remove(id);
            }
        }
    }
}
