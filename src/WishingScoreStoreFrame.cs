/*
 * The wishing tree's score store: the chosen activity's score and a row per good of
 * WishingScoreManager's current page (the item's name and its price in score), copied from the
 * row template. A row buys its good through WishingScoreManager.BuyItem (the buy screen); Previous
 * and Next turn the pages. The score is shown again whenever the activity is refreshed. Close and
 * the back key close the screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class WishingScoreStoreFrame : IFrame
{
    public UIEventListener btn_close;
    public UIEventListener btn_Prev;
    public UIEventListener btn_Next;
    public UILabel lb_Score;
    public UILabel lb_Page;
    public UILabel m_Template;

    List<UILabel> m_Rows = new List<UILabel>();

    public override void OnLoad()
    {
        base.OnLoad();
        CloseBy(btn_close);
        btn_Prev.onClick = delegate(GameObject go) { WishingScoreManager.Instance.PrevPage(); RefreshFrame(0); };
        btn_Next.onClick = delegate(GameObject go) { WishingScoreManager.Instance.NextPage(); RefreshFrame(0); };
        m_Template.gameObject.SetActive(false);
        ActivityManager.MyActivityManager.onRefreshUI += RefreshFrame;
    }

    void OnDestroy()
    {
        ActivityManager.MyActivityManager.onRefreshUI -= RefreshFrame;
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            WishingScoreManager.Instance.m_CurrentPage = 0;
            RefreshFrame(0);
        }
    }

    void RefreshFrame(int id)
    {
        WishingScoreManager store = WishingScoreManager.Instance;
        SingleActivity ac = ActivityManager.MyActivityManager.m_SelectAc;
        lb_Score.text = string.Format(Localization.Localize("WishingScore"), ac != null ? ac.m_TempValue[0] : 0);
        lb_Page.text = (store.nItemPage + 1) + "/" + store.m_nPageNum;
        ShowRows(m_Template, m_Rows, store.m_CurrentPageItems.ConvertAll(item => item.name + " " + store.ItemCost(item.baseItem.uid)), 80, OnBuy);
    }

    void OnBuy(GameObject go)
    {
        int i = m_Rows.IndexOf(go.GetComponent<UILabel>());
        if (i >= 0 && i < WishingScoreManager.Instance.m_CurrentPageItems.Count)
        {
            WishingScoreManager.Instance.BuyItem(WishingScoreManager.Instance.m_CurrentPageItems[i].baseItem.uid);
        }
    }
}
