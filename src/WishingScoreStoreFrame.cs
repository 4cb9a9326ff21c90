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
        List<InvGameItem> items = store.m_CurrentPageItems;
        for (int i = 0; i < items.Count; i++)
        {
            if (i == m_Rows.Count)
            {
                UILabel row = Instantiate(m_Template) as UILabel;
                row.transform.parent = m_Template.transform.parent;
                row.transform.localScale = Vector3.one;
                row.transform.localPosition = m_Template.transform.localPosition - new Vector3(0, i * 80, 0);
                UIEventListener.Get(row.gameObject).onClick = OnBuy;
                m_Rows.Add(row);
            }
            m_Rows[i].gameObject.SetActive(true);
            m_Rows[i].text = items[i].name + " " + store.ItemCost(items[i].baseItem.uid);
        }
        for (int i = items.Count; i < m_Rows.Count; i++)
        {
            m_Rows[i].gameObject.SetActive(false);
        }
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
