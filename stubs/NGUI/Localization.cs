// Small working replacement of the NGUI widget kit, written from the callers in src/: the
// localization table and the component that puts a localized text on its label. A language is
// the text asset Resources/Localization/<language> with lines "KEY = text" ("//" lines and
// blank lines are skipped, "\n" in a text is a line break). The first language is the one saved
// under the "Language" pref, else English. A key that the table lacks is returned as it is.
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class Localization
{
    static Localization mInstance;
    readonly Dictionary<string, string> mTable = new Dictionary<string, string>();
    string mLanguage;

    public static Localization instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new Localization();
                mInstance.Load(PlayerPrefs.GetString("Language", "English"));
            }
            return mInstance;
        }
    }

    /// <summary>Setting it loads that language, saves the choice and re-localizes the active
    /// UILocalize components.</summary>
    public string currentLanguage
    {
        get { return mLanguage; }
        set
        {
            if (string.IsNullOrEmpty(value)) return;
            Load(value);
            PlayerPrefs.SetString("Language", value);
            foreach (UILocalize loc in UnityEngine.Object.FindObjectsOfType<UILocalize>()) loc.Localize();
        }
    }

    void Load(string language)
    {
        mLanguage = language;
        mTable.Clear();
        TextAsset asset = Resources.Load<TextAsset>("Localization/" + language);
        if (asset == null) return;
        foreach (string raw in asset.text.Split('\n'))
        {
            string line = raw.Trim();
            if (line.Length == 0 || line.StartsWith("//")) continue;
            int eq = line.IndexOf('=');
            if (eq <= 0) continue;
            mTable[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
        }
    }

    public string Get(string key)
    {
        string text;
        return key != null && mTable.TryGetValue(key, out text) ? text : key;
    }

    public static string Localize(string key) { return instance.Get(key); }
}

/// <summary>Shows the localized text of key on the object's label (or the sprite of that name
/// on its sprite), formatted with RepacleText when that is set ("{0}" takes its first entry).
/// It localizes when enabled, when Key or RepacleText is set, and when the language changes.
/// It sits on a label, as the kit's own does.</summary>
[RequireComponent(typeof(UILabel))]
public class UILocalize : MonoBehaviour
{
    public string key;
    string[] mReplace;

    public string Key { get { return key; } set { key = value; Localize(); } }
    public string[] RepacleText { get { return mReplace; } set { mReplace = value; Localize(); } }

    void OnEnable() { Localize(); }

    internal void Localize()
    {
        UILabel label = GetComponent<UILabel>();
        if (string.IsNullOrEmpty(key))
        {
            if (label == null || string.IsNullOrEmpty(label.text)) return;
            key = label.text;
        }
        string text = Localization.instance.Get(key);
        if (mReplace != null && mReplace.Length > 0)
        {
            try { text = string.Format(text, (object[])mReplace); }
            catch (FormatException) { }
        }
        if (label != null) label.text = text;
        else
        {
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null) sprite.spriteName = text;
        }
    }
}
