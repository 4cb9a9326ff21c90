/*
 * The buy screen: it shows the store entry BuyItemID (item name, price per piece, the count to buy
 * and the total); Plus and Minus change the count (1 up to the entry's most per purchase), Buy asks
 * the server to sell it (CostMoneyAndOther 1: item id, count) when the hero has the gems, and
 * Close hides the screen.
 */
using UnityEngine;

public class BuyItemFrame : IFrame
{
    /// <summary>The NpcStore entry to buy, set before the screen opens.</summary>
    public static int BuyItemID = -1;

    public UILabel lb_name;
    public UILabel lb_price;
    public UILabel lb_num;
    public UILabel lb_total;
    public UIEventListener btn_plus;
    public UIEventListener btn_minus;
    public UIEventListener btn_buy;
    public UIEventListener btn_close;

    public int m_nBuyNum = 1;

    public override void OnLoad()
    {
        base.OnLoad();
        btn_plus.onClick = delegate(GameObject go) { SetNum(m_nBuyNum + 1); };
        btn_minus.onClick = delegate(GameObject go) { SetNum(m_nBuyNum - 1); };
        btn_buy.onClick = delegate(GameObject go) { Buy(); };
        btn_close.onClick = delegate(GameObject go) { CommonUIManager.Instance.HideTop(); };
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            SetNum(1);
        }
    }

    private NpcStore Entry
    {
        get
        {
            NpcStore store;
            NpcStore.dic.TryGetValue(BuyItemID, out store);
            return store;
        }
    }

    private int Price
    {
        get
        {
            NpcStore store = Entry;
            return store != null && store.CostNum != null && store.CostNum.Length > 0 ? store.CostNum[0] : 0;
        }
    }

    private void SetNum(int num)
    {
        NpcStore store = Entry;
        int max = store != null && store.MaxBuyNum > 0 ? store.MaxBuyNum : 1;
        m_nBuyNum = Mathf.Clamp(num, 1, max);
        ItemBase item = store != null ? GameConfig.Instance.ItemDatabase.FindItemByID(store.ItemId) : null;
        lb_name.text = item != null ? Localization.Localize(item.name) : string.Empty;
        lb_price.text = Price.ToString();
        lb_num.text = m_nBuyNum.ToString();
        lb_total.text = (Price * m_nBuyNum).ToString();
    }

    private void Buy()
    {
        NpcStore store = Entry;
        if (store == null)
        {
            return;
        }
        if (GuildStoreManage.Instance.BuyGuildStoreItemID == store.ItemId)
        {
            // The item the guild store is buying: the guild's store sells it (BuyShop).
            if (Game.Instance.NetWorkOk())
            {
                NetLogic.Instance.BuyGuildShopItem(store.ItemId);
            }
            CommonUIManager.Instance.HideTop();
            return;
        }
        // The wishing score store's goods cost score, which that store checks (StoreType 11).
        if (store.StoreType != 11 && Price * m_nBuyNum > Hero.MyHero.Gem)
        {
            UIFontEffectManager.AddFontEffect("NotEnoughGem");
            return;
        }
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.CostMoneyAndOther(1, store.ItemId, m_nBuyNum);
        }
        CommonUIManager.Instance.HideTop();
    }
}
