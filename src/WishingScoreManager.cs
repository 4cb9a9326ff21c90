/*
 * Builds the lottery-point reward shop from the NpcStore entries with store type 11. Each entry
 * gets a consecutive index 0..n-1 in dictionary enumeration order, and the shop pages them six at
 * a time into m_CurrentPageItems. Every paging call rebuilds that list. BuyItem checks the
 * selected activity's score before opening the buy frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class WishingScoreManager
{
    public Dictionary<int, NpcStore> m_dic = new Dictionary<int, NpcStore>();
    public Dictionary<int, InvGameItem> ShowItems = new Dictionary<int, InvGameItem>();
    public List<InvGameItem> m_CurrentPageItems = new List<InvGameItem>();

    private int m_nCurrentPage = 0;               //当前页数
    public int nItemPage = 0;                     //页码
    public WishingScoreManager()
    {
        Init();
    }

    static WishingScoreManager mInstance = null;
    public static WishingScoreManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new WishingScoreManager();
            }
            return mInstance;
        }
    }
    void Init()
    {
        // Indices stay contiguous, so page k holds keys 6k..6k+5.
        int _index = 0;
        foreach (NpcStore item in NpcStore.dic.Values)
        {
            InvGameItem _iitem = null;
            if (item.StoreType == 11)
            {
                m_dic.Add(_index, item);

                _iitem = InvGameItem.createNewItem(item.ItemId, 1, 0);
                ShowItems.Add(_index, _iitem);

                _index++;
            }
        }
    }

    public int m_nPageNum          //最大页数
    {
        // Thirteen items give ceil(2.17) = 3 pages; an empty shop gives 0.
        get { return Mathf.CeilToInt(ShowItems.Count / 6f); }
    }

    public int m_CurrentPage
    {
        get { return this.m_nCurrentPage; }
        set
        {
            // Changing m_CurrentPage always resets paging to the first page.
            this.m_nCurrentPage = value;
            nItemPage = 0;
            UpdateCurPageItems(nItemPage);
        }
    }


    void UpdateCurPageItems(int nPage = 0)
    {
        m_CurrentPageItems.Clear();

        int i = nPage * 6;

        int maxpage = Mathf.CeilToInt(ShowItems.Count / 6f);

        if (nPage > maxpage)
        {
            return;
        }

        // The index advances only on a hit, so the final page stops at the last key; page 2 of 13
        // items holds only key 12.
        for (int j = 0; j < 6; ++j)
        {
            if (ShowItems.ContainsKey(i) == true)
            {
                m_CurrentPageItems.Add(ShowItems[i]);
                i++;
            }
        }

    }

    public void SetPage(int nPage)
    {
        int nNumPage = m_nPageNum;

        if (nPage >= nNumPage)
        {
            return;
        }
        else
        {
            nItemPage = nPage;

            UpdateCurPageItems(nItemPage);
        }
    }

    public void NextPage()
    {
        int nNumPage = m_nPageNum;
        if (nItemPage + 1 >= nNumPage)
        {
            return;
        }
        else
        {
            nItemPage++;

            UpdateCurPageItems(nItemPage);
        }
    }

    public void PrevPage()
    {

        if (nItemPage <= 0)
        {
            return;
        }
        else
        {
            nItemPage--;
            UpdateCurPageItems(nItemPage);
        }
    }
    /// <summary>
    /// Matches by item ID, not shop index, and returns the first matching entry's cost, or 0.
    /// </summary>
    public int ItemCost(int index)
    {
        foreach (NpcStore item in m_dic.Values)
        {
            if (item.ItemId == index)
            {
                return item.CostNum[0];
            }
        }
        return 0;
    }

    public int ItemCostType(int index)
    {
        foreach (NpcStore item in m_dic.Values)
        {
            if (item.ItemId == index)
            {
                return item.CostType;
            }
        }
        return 0;
    }

    public void BuyItem(int index)
    {
        // m_TempValue[0] of the selected activity is compared as the lottery score, so m_SelectAc
        // must be set.
        if (ActivityManager.MyActivityManager.m_SelectAc.m_TempValue[0] < ItemCost(index))
        {
            UIFontEffectManager.AddFontEffect("NotEnoughLotteryScore", null);
            return;
        }


        foreach (NpcStore item in m_dic.Values)
        {
            if (item.ItemId == index)
            {
                // The last matching entry wins, and its ID is handed over through a static field
                // before the frame opens.
                BuyItemFrame.BuyItemID = item.id;
            }
        }

        CommonUIManager.Instance.ShowUI(ID_FRAME.ID_BUY_ITEM_FRAME, null, false);
    }
}
