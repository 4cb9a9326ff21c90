/*
 * The tutorial hints: the buttons that a hint points at, by hint key (SkillBaseFrame registers its
 * skill buttons), and the keys of finished hints that are removed. The scene holds one instance,
 * whose FixedUpdateHint NetworkController runs every tick: it forgets buttons that were destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIHintManager : MonoBehaviour
{
    public static UIHintManager instance;

    private static readonly Dictionary<string, UIEventListener> s_HintBtns = new Dictionary<string, UIEventListener>();

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public static void AddHintBtn(string key, UIEventListener listener)
    {
        s_HintBtns[key] = listener;
    }

    public static void RemoveHintBtn(string key)
    {
        s_HintBtns.Remove(key);
    }

    /// <summary>A finished hint: its key is removed.</summary>
    public static void RemoeKey(string key)
    {
        s_HintBtns.Remove(key);
    }

    public void FixedUpdateHint()
    {
        List<string> gone = null;
        foreach (KeyValuePair<string, UIEventListener> pair in s_HintBtns)
        {
            if (pair.Value == null)
            {
                if (gone == null)
                {
                    gone = new List<string>();
                }
                gone.Add(pair.Key);
            }
        }
        if (gone != null)
        {
            foreach (string key in gone)
            {
                s_HintBtns.Remove(key);
            }
        }
    }
}
