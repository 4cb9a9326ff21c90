/*
 * One item slot of a gift's contents (pack screens, bag-content screen): setting contentItem shows
 * the item's icon and, above one, its count; null empties the slot.
 */
using UnityEngine;

public class UIBagContentSlot : MonoBehaviour
{
    public UISprite icon;
    public UILabel lb_num;

    InvGameItem m_Item;

    public InvGameItem contentItem
    {
        get { return m_Item; }
        set
        {
            m_Item = value;
            if (m_Item == null || m_Item.baseItem == null)
            {
                icon.enabled = false;
                icon.spriteName = null;
                lb_num.text = string.Empty;
                return;
            }
            icon.enabled = true;
            lb_num.text = m_Item.m_ItemNum > 1 ? m_Item.m_ItemNum.ToString() : string.Empty;
            string spriteName = m_Item.baseItem.iconName;
            if (icon.spriteName != spriteName)
            {
                icon.spriteName = spriteName;
                GameConfig.Instance.IconSet.FindAtlasBySpriteName(spriteName, OnIconLoaded);
            }
        }
    }

    void OnIconLoaded(UIAtlas atlas, string spriteName)
    {
        icon.atlas = atlas;
        icon.spriteName = spriteName;
    }
}
