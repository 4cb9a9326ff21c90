/*
 * The tooltip under the UI root: a text tip at a position, or an item's tip with up to one
 * button per callback (labelled by the given keys). A button runs its callback and closes the tip.
 */
using System.Collections.Generic;
using UnityEngine;

public delegate void Callback();

public class ToolTipManager : MonoBehaviour
{
    public static ToolTipManager instance;

    public GameObject tooltip;
    public UILabel textLabel;
    public InvGameItem item;
    public readonly List<UIEventListener> buttons = new List<UIEventListener>();

    void Awake()
    {
        instance = this;
        if (tooltip == null)
        {
            tooltip = NGUITools.AddChild(gameObject);
            tooltip.name = "Tooltip";
            textLabel = NGUITools.AddChild(tooltip).AddComponent<UILabel>();
            textLabel.name = "Text";
        }
        tooltip.SetActive(false);
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void ShowToolTip(Vector3 pos, string text, bool follow = true)
    {
        Show(pos, text, null, null);
    }

    public void ShowToolTip(Vector3 pos, bool showButtons, bool compare, InvGameItem item, Callback[] callbacks, string[] buttonKeys,
        bool showPrice = false, bool showSell = false, bool showCompare = false)
    {
        this.item = item;
        Show(pos, item != null ? item.name : string.Empty, showButtons ? callbacks : null, buttonKeys);
    }

    private void Show(Vector3 pos, string text, Callback[] callbacks, string[] buttonKeys)
    {
        foreach (UIEventListener b in buttons)
        {
            Destroy(b.gameObject);
        }
        buttons.Clear();
        tooltip.SetActive(true);
        tooltip.transform.localPosition = pos;
        textLabel.text = text;
        if (callbacks == null)
        {
            return;
        }
        for (int i = 0; i < callbacks.Length; i++)
        {
            GameObject go = NGUITools.AddChild(tooltip);
            go.name = "Button" + i;
            go.AddComponent<UILabel>().text = buttonKeys != null && i < buttonKeys.Length ? Localization.Localize(buttonKeys[i]) : string.Empty;
            Callback callback = callbacks[i];
            UIEventListener listener = UIEventListener.Get(go);
            listener.onClick = delegate(GameObject g)
            {
                HideTooltip();
                if (callback != null)
                {
                    callback();
                }
            };
            buttons.Add(listener);
        }
    }

    public void HideTooltip()
    {
        if (tooltip != null)
        {
            tooltip.SetActive(false);
        }
        item = null;
    }
}
