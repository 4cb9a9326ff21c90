/*
 * The tooltip under the UI root: a text tip at a position, or an item's tip (its name, description
 * and attributes, and as its caller asks the comparison with the worn item, the price and the sell
 * price) with up to one button per callback (labelled by the given keys). A button runs its
 * callback and closes the tip.
 */
using System.Collections.Generic;
using System.Text;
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
        Show(pos, item != null ? ItemText(item, compare || showCompare, showPrice, showSell) : string.Empty, showButtons ? callbacks : null, buttonKeys);
    }

    /// <summary>
    /// An item's tip: its name in its quality colour, its description and its attributes; then, as
    /// asked, what it changes against the item worn in its slot (equipment), its store price (when a
    /// store sells it) and what it sells for.
    /// </summary>
    private static string ItemText(InvGameItem item, bool compare, bool showPrice, bool showSell)
    {
        StringBuilder text = new StringBuilder("[" + item.ItemColorHex + "]" + item.name + "[-]\n");
        text.Append(Localization.Localize(item.baseItem.description));
        foreach (ItemAddAttr attr in System.Enum.GetValues(typeof(ItemAddAttr)))
        {
            int value = attr == ItemAddAttr.ItemAttr_NeedLvReduce ? 0 : item.GetBaseAttrData(attr) + item.GetAttrData(attr);
            if (value != 0)
            {
                text.Append("\n" + Localization.Localize(attr.ToString()) + " +" + value);
            }
        }
        if (compare && item.IsEquipment() && item.baseItem.slot != ItemBase.Slot.None)
        {
            // CompareEquip gives the changes of HP, defence and attack.
            int[] diff = item.CompareEquip();
            ItemAddAttr[] kinds = { ItemAddAttr.ItemAttr_HP, ItemAddAttr.ItemAttr_ArmorClass, ItemAddAttr.ItemAttr_Attack };
            for (int i = 0; i < kinds.Length; i++)
            {
                if (diff[i] != 0)
                {
                    text.Append("\n" + (diff[i] > 0 ? "[00ff00]" : "[ff0000]") + Localization.Localize(kinds[i].ToString()) + " " + diff[i].ToString("+0;-0") + "[-]");
                }
            }
        }
        if (showPrice && item.BuyItemId >= 0)
        {
            text.Append("\n" + Localization.Localize("Price") + " " + item.BuyCostNum);
        }
        if (showSell)
        {
            text.Append("\n" + Localization.Localize("SellPrice") + " " + item.baseItem.SellPrice + " " + Localization.Localize(item.ItemSellType));
        }
        return text.ToString();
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
