/*
 * An item's details shown inside a screen (the guild store's right panel): the item's name in its
 * quality colour and its description.
 */
using UnityEngine;

public class UITooltip : MonoBehaviour
{
    public UILabel lb_Name;
    public UILabel lb_Desc;

    public InvGameItem item;

    public void ShowToolTip(Vector3 pos, bool showButtons, InvGameItem item, Callback[] callbacks, string[] buttonKeys,
        bool showPrice, bool showSell, bool showCompare, bool showGet)
    {
        this.item = item;
        gameObject.SetActive(true);
        if (item == null || item.baseItem == null)
        {
            lb_Name.text = string.Empty;
            lb_Desc.text = string.Empty;
            return;
        }
        lb_Name.text = item.name;
        lb_Name.color = item.ItemColor;
        int id = (int)item.baseItem.uid;
        lb_Desc.text = itemconfig.dic.ContainsKey(id) ? Localization.Localize(itemconfig.dic[id].description) : string.Empty;
    }
}
