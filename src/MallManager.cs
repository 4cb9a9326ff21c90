/*
 * Builds the in-game mall from the store table. At construction it collects every NpcStore entry
 * with StoreType 8 and groups them by PageId, and each group is one tab. Setting m_CurrentPage
 * picks a tab and rebuilds two views of it: m_ShowItems holds the store entries the hero's
 * RoleType may see, and m_CurrentPageItems holds InvGameItem instances built with the same filter.
 * ItemCost and BuyItem index m_ShowItems by nItemPage and a slot index, so a tab must be chosen
 * through m_CurrentPage before they are used. MyMallManager creates the single shared instance on
 * first access.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 商城道具管理
/// </summary>
public class MallManager
{
    /// <summary>
    /// Slots per page. ItemCost and BuyItem turn a slot into a list index with nItemPage *
    /// itemPageMax + index.
    /// </summary>
    const int itemPageMax = 6;
    private int m_nCurrentPage;
    // 各类型
    public Dictionary<int, List<NpcStore>> m_AllItems = new Dictionary<int, List<NpcStore>>();
    // 当前类型，可显示的所有道具
    public List<NpcStore> m_ShowItems = new List<NpcStore>();
    // 当前页道具
    public List<InvGameItem> m_CurrentPageItems = new List<InvGameItem>();
    // 页数
    public int nItemPage = 0;

    static private MallManager mInstance;
    /// <summary>
    /// Init only appends to m_AllItems, so the grouping relies on one construction through
    /// CreateInstance.
    /// </summary>
    public MallManager()
    {
        Init();
    }

    static public MallManager MyMallManager
    {
        get
        {
            CreateInstance();
            return mInstance;
        }
    }
    static public void CreateInstance()
    {
        // Only the first call creates the instance; later calls keep it and its tab data.
        if (mInstance == null)
        {
            mInstance = new MallManager();

        }
    }

    // 解析数据
    public void Init()
    {
        foreach (int key in NpcStore.dic.Keys)
        {
            // 找到商城道具
            if(NpcStore.dic[key].StoreType == 8)
            {
                // Entries sharing a PageId go into one list in the order the table enumerates
                // them.
                int nPageId = NpcStore.dic[key].PageId;
                if (m_AllItems.ContainsKey(nPageId))
                {
                    m_AllItems[nPageId].Add(NpcStore.dic[key]);
                }
                else
                {
                    List<NpcStore> newList = new List<NpcStore>();
                    newList.Add(NpcStore.dic[key]);
                    m_AllItems.Add(nPageId, newList);
                }
            }
        }
    }

    /// <summary>
    /// 总页数
    /// </summary>
    public int TotalPageNum
    {
        get
        {
            // Counts distinct PageId groups, which are tabs, not pages of six items.
            return m_AllItems.Keys.Count;
        }
    }
    /// <summary>
    /// 获取指定页的页面名称
    /// </summary>
    /// <param name="nPage"></param>
    /// <returns></returns>
    public string GetPageName(int nPage)
    {
        // The name comes from the tab's first entry. An absent or empty tab returns null instead
        // of a localized string.
        if (m_AllItems.ContainsKey(nPage) && m_AllItems[nPage].Count > 0)
        {
            return Localization.instance.Get(m_AllItems[nPage][0].PageName);
        }
        return null;
    }
    // 当前选择页
    public int m_CurrentPage
    {
        get
        {
            return m_nCurrentPage;
        }
        set
        {
            m_nCurrentPage = value;
            // Switching tabs resets nItemPage to 0 and then rebuilds both lists from the new tab.
            nItemPage = 0;
            UpdateShowItems(nItemPage);
            UpdateCurPageItems(nItemPage);
        }
    }
    // 更新所有可显示道具
    private void UpdateShowItems(int nPage = 0)
    {
        // When the tab has no group, m_ShowItems is not cleared and keeps what the previous tab
        // left in it.
        if (m_AllItems.ContainsKey(m_nCurrentPage))
        {
            m_ShowItems.Clear();
            int n = m_AllItems[m_nCurrentPage].Count;
            for (int i = 0; i < m_AllItems[m_nCurrentPage].Count; ++i)
            {
                int nItemId = m_AllItems[m_nCurrentPage][i].ItemId;
                try
                {
                    // Item types 1, 20 and 30 are filtered by class. Every other type is always
                    // shown.
                    if ((int)(itemconfig.dic[nItemId].type) == 1
                        || (int)(itemconfig.dic[nItemId].type) == 20
                        || (int)(itemconfig.dic[nItemId].type) == 30)
                    {
                        // Bit RoleType - 1 of limitrole must be set. For example, with limitrole 5
                        // (binary 101), RoleType 3 gives 5 >> 2 = 1, so the item is shown;
                        // RoleType 2 gives 5 >> 1 = 2, and 2 & 1 = 0, so it is hidden.
                        if ((((int)itemconfig.dic[nItemId].limitrole >> (Hero.MyHero.myRoleData.RoleType - 1)) & 1) == 1)
                        {
                            m_ShowItems.Add(m_AllItems[m_nCurrentPage][i]);
                        }
                    }
                    else
                    {
                        m_ShowItems.Add(m_AllItems[m_nCurrentPage][i]);
                    }
                }
                catch (System.Exception)
                {
                    // An ItemId missing from itemconfig makes the lookup throw. The item is logged
                    // and left out, and the loop goes on.
                    UTools.__LogError(" itemconfig no have id =" + nItemId);
                }
            }
        }
    }
    private void UpdateCurPageItems(int nPage = 0)
    {
        // Cleared first, so an unknown tab or the early return below leaves the list empty.
        m_CurrentPageItems.Clear();
        if (m_AllItems.ContainsKey(m_nCurrentPage))
        {
            int nStartIndex = nPage * itemPageMax;
           
            int n = m_AllItems[m_nCurrentPage].Count;
            if ( nPage >n)
            {
                return;
            }
            int nAdd = 0;
            int nCount = 0;
            // Starts at the tab's first entry and visits each entry once until nAdd reaches the
            // count. The list therefore ends with every visible item of the tab, and nPage matters
            // only through the check above.
            while (m_CurrentPageItems.Count < m_AllItems[m_nCurrentPage].Count)
            {
                if (nAdd >= m_AllItems[m_nCurrentPage].Count)
                    break;
                int nItemId = m_AllItems[m_nCurrentPage][nAdd].ItemId;
                try
                {
                    if ((int)(itemconfig.dic[nItemId].type) == 1 
                        || (int)(itemconfig.dic[nItemId].type) == 20
                        || (int)(itemconfig.dic[nItemId].type) == 30)
                    {
                        if ((((int)itemconfig.dic[nItemId].limitrole >> (Hero.MyHero.myRoleData.RoleType - 1)) & 1) == 1)
                        {
                            // Each visible entry becomes a new item with quantity 1. A null result
                            // is skipped and not counted.
                            InvGameItem Temp = InvGameItem.createNewItem(nItemId, 1, 0);
                            if (Temp != null)
                            {
                                ++nCount;
                                m_CurrentPageItems.Add(Temp);
                            }
                        }
                    }
                    else
                    {
                        InvGameItem Temp = InvGameItem.createNewItem(nItemId, 1, 0);
                        if (Temp != null)
                        {
                            ++nCount;
                            m_CurrentPageItems.Add(Temp);
                        }
                    }
                }
                catch (System.Exception)
                {
                    UTools.__LogError(" itemconfig no have id=" + nItemId);
                }
                ++nAdd;
            }
        }
    }

    /// <summary>
    /// 当前页的总页数
    /// </summary>
    public int m_nPageNum
    {
        get
        {
            // Fixed at one, so SetPage accepts only page 0.
            return 1;
        }
    }
    // 设置当前页
    public void SetPage(int nPage)
    {
        int n = m_nPageNum;
        if (nPage >= n)
            return;
        nItemPage = nPage;
        UpdateCurPageItems(nItemPage);
    }
    // 下一页
    public void NextPage()
    {
        int n = m_nPageNum;
        // Stops on the last page: nItemPage + 1 must stay below m_nPageNum.
        if ((nItemPage + 1) >= n)
            return;
        nItemPage += 1;
        UpdateCurPageItems(nItemPage);
    }
    // 上一页
    public void PrevPage()
    {
        // Already on the first page, so nothing changes.
        if (nItemPage <= 0)
            return;
        nItemPage -= 1;
        UpdateCurPageItems(nItemPage);
    }

    /// <summary>
    /// 道具价格
    /// </summary>
    /// <param name="index"></param>
    public int ItemCost(int index)
    {
        // With nItemPage 1 and slot 2 the entry read is m_ShowItems[8]. Only the first CostNum
        // value is returned, and an index past the end gives 0.
        if (m_AllItems.ContainsKey(m_nCurrentPage)
          && nItemPage * itemPageMax + index < m_ShowItems.Count)
        {
            return m_ShowItems[nItemPage * itemPageMax + index].CostNum[0];
        }
        return 0;
    }

    /// <summary>
    /// 购买道具
    /// </summary>
    /// <param name="index"></param>
    public void BuyItem(int index)
    {
       // Gems are checked before the slot. An out-of-range slot costs 0 here and then fails the
       // count check below, so nothing opens.
       if (ItemCost(index) > Hero.MyHero.Gem)
        {
            ExchangeManager.MyExchangeManager.OnGemLack();
            return;
        }
        int n = nItemPage * itemPageMax + index;
        if (m_ShowItems.Count > n)
        {
            NpcStore item = m_ShowItems[n];
            if (item != null)
            {
                // No purchase happens here. The entry id is handed to BuyItemFrame and the buy
                // frame is opened to complete it.
                BuyItemFrame.BuyItemID = item.id;
                CommonUIManager.Instance.ShowUI(ID_FRAME.ID_BUY_ITEM_FRAME);
            }
        }
    }
}
