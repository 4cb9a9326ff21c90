/*
 * One prize slot of the wishing tree: setting m_LuckTree shows the prize item's icon and count.
 */
using UnityEngine;

public class UIWishingTreeGiftItem : MonoBehaviour
{
    public UISprite sp_icon;
    public UILabel lb_num;

    LuckyTree m_Tree;

    /// <summary>
    /// A null prize clears the icon, its sprite name and the count. Otherwise the count shows only
    /// above 1 (ItemNum 1 gives a blank label, 3 gives "3"), and the icon name comes from
    /// itemconfig.dic, or is null when the item id has no row.
    /// </summary>
    public LuckyTree m_LuckTree
    {
        get { return m_Tree; }
        set
        {
            m_Tree = value;
            if (m_Tree == null)
            {
                sp_icon.enabled = false;
                // Clearing the name here means the next non-null prize always differs from it, so
                // the atlas lookup below runs again.
                sp_icon.spriteName = null;
                lb_num.text = string.Empty;
                return;
            }
            sp_icon.enabled = true;
            lb_num.text = m_Tree.ItemNum > 1 ? m_Tree.ItemNum.ToString() : string.Empty;
            string spriteName = itemconfig.dic.ContainsKey(m_Tree.ItemID) ? itemconfig.dic[m_Tree.ItemID].iconName : null;
            // Only a changed sprite name starts an atlas lookup, so assigning a prize with the
            // same icon keeps the atlas already set.
            if (sp_icon.spriteName != spriteName)
            {
                sp_icon.spriteName = spriteName;
                GameConfig.Instance.IconSet.FindAtlasBySpriteName(spriteName, OnIconLoaded);
            }
        }
    }

    /// <summary>
    /// Called by FindAtlasBySpriteName with the atlas it found; sets the atlas first and then the
    /// sprite name.
    /// </summary>
    void OnIconLoaded(UIAtlas atlas, string spriteName)
    {
        sp_icon.atlas = atlas;
        sp_icon.spriteName = spriteName;
    }
}
