/*
 * Keeps the guild store data shared with GuildStoreFrame. This covers the configured store
 * entries, the server's current item list and bought flags, the item page shown, and the refresh
 * countdown and count. The lazily created singleton subscribes to game events in its constructor,
 * turns server replies into this state and pushes it to the open frame. ShowItems is paged six at
 * a time, and its keys run from 0 to n-1 in server order. A purchase checks the balance for the
 * item's cost type before the buy frame opens.
 */
using System.Collections.Generic;
using UnityEngine;
using Lite.Protocol;
using Lite.Manager;
using System;

public class GuildStoreManage
{

    //公会商店里的所有物品
    public Dictionary<int, NpcStore> m_AllItems = new Dictionary<int, NpcStore>();

    //显示的物品，来自服务器下发的列表
    public Dictionary<int, InvGameItem> ShowItems = new Dictionary<int, InvGameItem>();

    /// <summary>
    /// The server's map of item id to bought flag, kept as received; a purchase reply sets the
    /// entry to 1.
    /// </summary>
    public Dictionary<int, int> itemisbuy = new Dictionary<int, int>();

    public List<InvGameItem> m_CurrentPageItems = new List<InvGameItem>();


    /// <summary>
    /// Seconds until the next automatic refresh, counted down by GuildStoreFrame.UpdateTime.
    /// </summary>
    public int RefrehsHour;
    /// <summary>
    /// Refreshes already made, used to price the next one.
    /// </summary>
    public int RefreshCount;


    private static GuildStoreManage mInstance = null;


    private int m_nCurrentPage;         //显示第几个页面

    public int nItemPage;               //第几个物品列表页，一页可显示6个物品

    #region 属性

    /// <summary>
    /// Item id of the purchase in progress, or -1 when none; reset after a Guild_Store_Buy_Item
    /// reply.
    /// </summary>
    private int m_BuyGuildStoreItemID = -1;

    #endregion

    #region 接口

    /// <summary>
    /// Runs once, on the first use of Instance: builds the catalogue and subscribes to game events.
    /// </summary>
    public GuildStoreManage()
    {
        Game.Instance.onGameEvent += OnGameEventHander;
        Init();
    }

    public static GuildStoreManage Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GuildStoreManage();

            }

            return mInstance;
        }
    }


    public int BuyGuildStoreItemID
    {
        get
        {
            return m_BuyGuildStoreItemID;
        }

        set
        {
            m_BuyGuildStoreItemID = value;
        }
    }


    /// <summary>
    /// Copies every NpcStore entry with StoreType 9 into m_AllItems. Keys already present are
    /// skipped, so a second call adds only new entries.
    /// </summary>
    public void Init()
    {
        foreach (int key in NpcStore.dic.Keys)
        {
            if (NpcStore.dic[key].StoreType == 9)
            {
                if (!m_AllItems.ContainsKey(key))
                {
                    m_AllItems.Add(key, NpcStore.dic[key]);
                }
            }
        }
    }

    /// <summary>
    /// 获取总页数
    /// </summary>
	public int m_nPageNum
    {
        get
        {
            // 13 items give ceil(13 / 6.0) = 3 pages; no items give 0.
            return Mathf.CeilToInt(ShowItems.Count / 6.0f);
        }

    }

    /// <summary>
    /// 设置当前页
    /// </summary>
	public int m_CurrentPage
    {
        get
        {
            return m_nCurrentPage;
        }

        // Switching menus always resets the item page to 0 and reloads it.
        set
        {
            m_nCurrentPage = value;
            nItemPage = 0;

            UpdateCurPageItems(nItemPage);
        }
    }

    /// <summary>
    /// Page p starts at key p * 6. The key advances only on a hit, so with 13 items page 2 gets
    /// only key 12.
    /// </summary>
    private void UpdateCurPageItems(int nPage = 0)
    {
        m_CurrentPageItems.Clear();
        int beginKey = nPage * 6;

        int pagenum = Mathf.CeilToInt(ShowItems.Count / 6.0f);
        if (nPage > pagenum)
        {
            return;
        }
        for (int i = 0; i < 6; ++i)
        {
            if (ShowItems.ContainsKey(beginKey))
            {
                m_CurrentPageItems.Add(ShowItems[beginKey]);
                ++beginKey;
            }
        }
    }

    /// <summary>
    /// 设置显示物品列表页
    /// </summary>
    public void SetPage(int nPage)
    {
        // With no items the total is 0, so every page is rejected and the current items stay.
        int nTotalPage = m_nPageNum;

        //页码值错误返回
        if (nPage >= nTotalPage)
        {
            return;
        }

        nItemPage = nPage;
        UpdateCurPageItems(nItemPage);
    }

    /// <summary>
    /// 下一页
    /// </summary>
    public void NextPage()
    {
        int nTotalPage = m_nPageNum;

        //页码值错误返回
        if (nItemPage + 1 >= nTotalPage)
        {
            return;
        }

        ++(nItemPage);
        UpdateCurPageItems(nItemPage);
    }

    /// <summary>
    /// 上一页
    /// </summary>
    public void PrevPage()
    {
        //页码值错误返回
        if (nItemPage <= 0)
        {
            return;
        }

        --(nItemPage);
        UpdateCurPageItems(nItemPage);
    }



    /// <summary>
    /// 请求获取商店物品
    /// </summary>
    public void GetGuildStoreList()
    {
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.GetGuildStoreItemList();
            if (GlobalTools.Instance.onShaLou != null)
            {
                GlobalTools.Instance.onShaLou.Invoke(true);
            }
        }
    }

    /// <summary>
    /// Searches the catalogue for the first entry with this ItemId and returns its first cost
    /// amount, or 0 when none matches.
    /// </summary>
    public int ItemCost(int index)
    {
        foreach (NpcStore item in m_AllItems.Values)
        {
            if (item.ItemId == index)
               return item.CostNum[0];
        }

        return 0;
    }

    /// <summary>
    /// Same search, but returns the entry's cost type, or 0 when none matches.
    /// </summary>
    public int ItemCostType(int index)
    {
        foreach (NpcStore item in m_AllItems.Values)
        {
            if (item.ItemId == index)
                return item.CostType;
        }
        return 0;
    }

    /// <summary>
    /// 购买物品
    /// </summary>
    public void BuyItem(int index)
    {
        // Checks the balance for the item's cost type and stops on a shortage after showing the
        // matching prompt. For contribution, the prompt's OK button opens the donate frame. Any
        // other cost type goes straight on to the buy frame.
        switch ((MoneyType)ItemCostType(index))
        {
            case MoneyType.MoneyType_Gem:
                {
                    if (ItemCost(index) > Hero.MyHero.Gem)
                    {
                        ExchangeManager.MyExchangeManager.OnGemLack();
                        return;
                    }
                    break;
                }
            case MoneyType.MoneyType_Gold:
                {
                    if (ItemCost(index) > Hero.MyHero.Gold)
                    {
                        ExchangeManager.MyExchangeManager.OnGoldLack();
                        return;
                    }
                    break;
                }
            case MoneyType.MoneyType_GuildContribution:
                {
                    if (ItemCost(index) > GuildManager.Instance.GetGuildContribution(Hero.MyHero.RoleId))
                    {
                        MessageBox.Show("ContributionLackTitle", "ContributionLackTip", null, null, ShowGuildDonateFrame, null, true, MessageBox.MESSAGE_BOX_TYPE.OK);
                        return;
                    }
                    break;
                }
        }

        // The first entry with the ItemId, the one priced above, goes to the buy frame.
        foreach (NpcStore item in m_AllItems.Values)
        {
            if (item.ItemId == index)
            {
                BuyItemFrame.BuyItemID = item.id;
                break;
            }
        }

        Instance.BuyGuildStoreItemID = index;
        CommonUIManager.Instance.ShowUI(ID_FRAME.ID_BUY_ITEM_FRAME);
    }

    private void ShowGuildDonateFrame(object[] args)
    {
        CommonUIManager.Instance.ShowUI(ID_FRAME.ID_GUILD_DONATE_FRAME);
    }
    #endregion

    #region 事件

    /// <summary>
    /// Applies server replies: the store list, the store level, a refreshed list and a purchase
    /// result. After any event type, onShaLou is raised with false.
    /// </summary>
    private void OnGameEventHander(GameEventArgs args)
    {
        switch (args.Type)
        {
            case GameETypes.Open_Guild_Store_UI:
                {
                    ShowItems.Clear();
                    itemisbuy.Clear();
                    // args[0] maps item id to bought flag, and its enumeration order becomes the
                    // ShowItems keys 0, 1, 2 and so on. args[1] is the countdown in seconds and
                    // args[2] the refresh count.
                    Dictionary<int, int> dic = (Dictionary<int, int>)args.args[0];
                    itemisbuy = dic;
                    int j = 0;
                    foreach (KeyValuePair<int, int> item in dic)
                    {
                        int key = item.Key;
                        InvGameItem invitem = InvGameItem.createNewItem(key, 1, 0);
                        if (!ShowItems.ContainsKey(j))
                        {
                            ShowItems.Add(j, invitem);
                        }
                        ++j;
                    }
                    RefrehsHour = (int)args.args[1];
                    RefreshCount = (int)args.args[2];

                    // The frame is refilled if it already exists, and then opened.
                    if (GuildStoreFrame.Instance != null)
                    {
                        GuildStoreFrame.Instance.ShowMenu(0);
                    }

                    CommonUIManager.Instance.ShowUI(ID_FRAME.ID_GUILD_STORE_FRAME);
                }
                break;
            case GameETypes.Refresh_Guild_Store_Level:
                {
                    if (GuildManager.Instance.GuildInfo != null)
                    {
                        // args[0] is the new store level and args[1] the guild gold.
                        GuildManager.Instance.GuildInfo.m_shopLevel = (int)args.args[0];
                        GuildManager.Instance.GuildInfo.m_guildGold = (int)args.args[1];
                    }
                    if (GuildStoreFrame.Instance != null)
                    {
                        GuildStoreFrame.Instance.RefreshGuildStoreLevel();
                    }
                }
                break;
            case GameETypes.Refresh_Guild_Store_Item:
                {
                    ShowItems.Clear();
                    itemisbuy.Clear();

                    Dictionary<int, int> dic = (Dictionary<int, int>)args.args[0];
                    itemisbuy = dic;
                    int j = 0;
                    foreach (KeyValuePair<int, int> item in dic)
                    {
                        int key = item.Key;
                        InvGameItem invitem = InvGameItem.createNewItem(key, 1, 0);
                        if (!ShowItems.ContainsKey(j))
                        {
                            ShowItems.Add(j, invitem);
                        }


                        ++j;
                    }
                    // args[1] is the new refresh count and args[2] the guild gold; the countdown
                    // keeps its current value.
                    RefreshCount = (int)args.args[1];
                    if (GuildManager.Instance.GuildInfo != null)
                    {
                        GuildManager.Instance.GuildInfo.m_guildGold = (int)args.args[2];
                    }
                    GuildStoreFrame.Instance.ShowMenu(0);
                }
                break;
            case GameETypes.Guild_Store_Buy_Item:
                {
                    // args[0] is the player's new contribution and args[1] the id of the item
                    // bought.
                    int guildContribution = (int)args.args[0];
                    GuildManager.Instance.SetRoleGuildContribution = guildContribution;
                    int ItemId = (int)args.args[1];
                    if (itemisbuy.ContainsKey(ItemId))
                    {
                        itemisbuy[ItemId] = 1;
                    }
                    GuildStoreFrame.Instance.RefreshGem();
                    GuildStoreFrame.Instance.RefreshItem(ItemId);
                    Instance.BuyGuildStoreItemID = -1;
                }
                break;
        }

        if (GlobalTools.Instance.onShaLou != null)
        {
            GlobalTools.Instance.onShaLou.Invoke(false);
        }
    }
    #endregion
}
