/*
 * One item slot of GuildStoreFrame: the item's icon, name and price (drawn when m_GuildShowItem is
 * set), the selection highlight sp_h, and the bought state (SetBuyBtnState: 1 bought, the Buy
 * button hidden). Clicking the slot reports its index in the frame's slots (OnClickItem); Buy
 * asks GuildStoreManage to buy the item.
 */
using System;
using UnityEngine;

public class UIGuildStoreItemSlot : MonoBehaviour
{
    public delegate void ClickItem(int index);

    public ClickItem OnClickItem;
    /// <summary>The store screen showing the slot; set when the slot is filled.</summary>
    [NonSerialized]
    public GuildStoreFrame m_mf;
    public UISprite sp_h;
    public UISprite sp_icon;
    public UILabel lb_name;
    public UILabel lb_cost;
    public UIEventListener btn_Buy;
    public GameObject go_Bought;

    private InvGameItem mItem;

    public InvGameItem m_GuildShowItem
    {
        get { return mItem; }
        set
        {
            mItem = value;
            Refresh();
        }
    }

    void Start()
    {
        UIEventListener.Get(gameObject).onClick += OnClickRow;
        btn_Buy.onClick += OnBuy;
    }

    private int ItemID
    {
        get { return (int)mItem.baseItem.uid; }
    }

    private void Refresh()
    {
        if (mItem == null || mItem.baseItem == null)
        {
            return;
        }
        lb_name.text = mItem.name;
        lb_cost.text = GuildStoreManage.Instance.ItemCost(ItemID).ToString();
        string icon = itemconfig.dic.ContainsKey(ItemID) ? itemconfig.dic[ItemID].iconName : string.Empty;
        if (sp_icon.spriteName != icon)
        {
            GameConfig.Instance.IconSet.FindAtlasBySpriteName(icon, OnIconLoaded);
        }
    }

    private void OnIconLoaded(UIAtlas atlas, string spName)
    {
        sp_icon.atlas = atlas;
        sp_icon.spriteName = spName;
    }

    /// <summary>1: bought, the Buy button hidden and the bought mark shown; else buyable.</summary>
    public void SetBuyBtnState(int state)
    {
        btn_Buy.gameObject.SetActive(state != 1);
        go_Bought.SetActive(state == 1);
    }

    // Not named OnClick: the click message would call it beside the listener's handler.
    void OnClickRow(GameObject go)
    {
        if (OnClickItem != null && m_mf != null)
        {
            OnClickItem(Array.IndexOf(m_mf.slots, this));
        }
    }

    void OnBuy(GameObject go)
    {
        if (mItem != null && mItem.baseItem != null)
        {
            GuildStoreManage.Instance.BuyItem(ItemID);
        }
    }
}
