/*
 * The mall: one tab per page of MallManager, named by the page's first entry, and the items of the
 * chosen tab that the hero's class may have, each with its price in gems. A slot's tip buys its
 * item (MallManager.BuyItem: the gem check, then the buy screen). SetParam chooses the tab to show,
 * as the screens that open the mall ask; the hero's gems show and follow their changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class MallFrame : IFrame
{
    public UIEventListener[] tabs;
    public UILabel[] lb_Tabs;
    public UIMallSlot[] slots;
    public UILabel lb_Gem;
    public UIEventListener btn_Close;

    /// <summary>The page of each tab, in page order.</summary>
    private readonly List<int> m_Pages = new List<int>();

    public override void OnLoad()
    {
        base.OnLoad();
        m_Pages.AddRange(MallManager.MyMallManager.m_AllItems.Keys);
        m_Pages.Sort();
        for (int i = 0; i < tabs.Length; i++)
        {
            int index = i;
            tabs[i].onClick += delegate(GameObject go) { SetParam(m_Pages[index]); };
        }
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i].index = i;
        }
        btn_Close.onClick += delegate(GameObject go) { CommonUIManager.Instance.HideTop(); };
        Hero.onAttrDataChanged += OnAttrDataChanged;
    }

    void OnDestroy()
    {
        Hero.onAttrDataChanged -= OnAttrDataChanged;
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            if (!m_Pages.Contains(MallManager.MyMallManager.m_CurrentPage) && m_Pages.Count > 0)
            {
                MallManager.MyMallManager.m_CurrentPage = m_Pages[0];
            }
            Refresh();
        }
    }

    /// <summary>Shows the tab of this page.</summary>
    public override void SetParam(int param)
    {
        MallManager.MyMallManager.m_CurrentPage = param;
        Refresh();
    }

    void OnAttrDataChanged(Hero.E_ATTR_DATA type)
    {
        if (type == Hero.E_ATTR_DATA.GEM && bActive)
        {
            lb_Gem.text = Hero.MyHero.Gem.ToString();
        }
    }

    void Refresh()
    {
        MallManager mall = MallManager.MyMallManager;
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].gameObject.SetActive(i < m_Pages.Count);
            lb_Tabs[i].text = i < m_Pages.Count ? mall.GetPageName(m_Pages[i]) : string.Empty;
        }
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i].gameObject.SetActive(i < mall.m_CurrentPageItems.Count);
            slots[i].lb_Cost.text = mall.ItemCost(i).ToString();
        }
        lb_Gem.text = Hero.MyHero.Gem.ToString();
    }
}
