/*
 * Floating tips: AddFontEffect shows the localized text of a key (its {0}.. filled from the
 * replace texts) as a label under the UI root for a few seconds. A UI_ONFONTEFFECT game event
 * carries the same arguments (key, replace texts, localize).
 */
using System.Collections.Generic;
using UnityEngine;

public class UIFontEffectManager : MonoBehaviour
{
    private static UIFontEffectManager instance;

    /// <summary>The tips on screen, oldest first.</summary>
    public readonly List<UILabel> tips = new List<UILabel>();

    void Awake()
    {
        instance = this;
        Game.Instance.onGameEvent += OnGameEvent;
    }

    void OnDestroy()
    {
        Game.Instance.onGameEvent -= OnGameEvent;
        if (instance == this)
        {
            instance = null;
        }
    }

    private void OnGameEvent(GameEventArgs args)
    {
        if (args.Type == GameETypes.UI_ONFONTEFFECT && args.args != null && args.args.Length > 0)
        {
            bool localize = args.args.Length < 3 || args.args[2] == null || (bool)args.args[2];
            AddFontEffect(args.args[0].ToString(), args.args.Length > 1 ? args.args[1] as string[] : null, localize);
        }
    }

    public static void AddFontEffect(string key, string[] replaceTexts = null, bool localize = true, float showTime = 3.0f,
        float fadeInTime = 0.2f, float offsetX = 0.0f, float fadeOutTime = 0.3f, float offsetY = 0.0f, bool bold = false,
        bool shadow = false, int colorIndex = 0, float width = 20.0f, float height = 20.0f)
    {
        string text = localize ? Localization.Localize(key) : key;
        if (replaceTexts != null && replaceTexts.Length > 0)
        {
            text = string.Format(text, replaceTexts);
        }
        UTools.__LogInfo("tip: " + text);
        if (instance == null)
        {
            return;
        }
        GameObject go = new GameObject("FontEffect");
        go.transform.parent = instance.transform;
        go.transform.localPosition = new Vector3(offsetX, offsetY, 0f);
        UILabel label = go.AddComponent<UILabel>();
        label.text = text;
        instance.tips.Add(label);
        instance.StartCoroutine(instance.Fade(label, fadeInTime + showTime + fadeOutTime));
    }

    private System.Collections.IEnumerator Fade(UILabel label, float life)
    {
        yield return new WaitForSeconds(life);
        tips.Remove(label);
        Destroy(label.gameObject);
    }
}
