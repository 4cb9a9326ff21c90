/*
 * Lists other guilds that can be challenged, one page at a time, from GuildManager's list, and
 * requests a challenge when a guild is clicked. RefreshItem fills the entries and the page label.
 * The previous and next buttons change the local page number and then ask GuildManager for that
 * page of the list. Escape closes the frame when the back-key flag is CLOSE_UI.
 */
using UnityEngine;

public class OtherGuildListFrame : IFrame {
    public static OtherGuildListFrame My;

    public UIEventListener btn_Close;
    public UIEventListener btn_Previous;//上一页
    public UIEventListener btn_Next;//下一页
    public UILabel lb_PageNum;//当前页数
    public UIGuildInfoItem[] m_UIGuildInfoItem;
    /// <summary>
    /// Zero-based page shown in the label; set by SetPageNum and changed by the page buttons.
    /// </summary>
    private int PageNum;

    private void Awake()
    {
        My = this;
    }

	private void Start () {
        this.btn_Close.onClick += delegate(GameObject go) 
        {
            this.OnClose();
        };

        this.btn_Previous.onClick += OnClickBtnPrevious;
        this.btn_Next.onClick += OnClickBtnNext;
	}
	
	// Update is called once per frame
    protected override void Update()
    {
        base.Update();
        if (Input.GetKeyDown(KeyCode.Escape) && CommonUIManager.Instance.UIBackEventFlag == AndroidBackKeyFlag.CLOSE_UI)
        {
            this.OnClose();
            return;
        }
    }

    private void OnClose()
    {
        CommonUIManager.Instance.HideTop();
    }

    public override void OnLoad()
    {
        base.OnLoad();
        foreach(UIGuildInfoItem item in m_UIGuildInfoItem)
        {
            item.OnClickItem += OnClickItem;
        }
    }

    /// <summary>
    /// Highlights only the clicked entry. Clicking the player's own guild shows a message; any
    /// other guild becomes GuildManager.ToGuildID and a challenge is requested.
    /// </summary>
    private void OnClickItem(int index)
    {
        SetItemSelectState();
        int i = 0;
        foreach (UIGuildInfoItem item in m_UIGuildInfoItem)
        {
            if (index == i)
            {
                item.spr_Bk.gameObject.SetActive(true);
                if (m_UIGuildInfoItem[index].m_GuildPKInfo.m_GuildID == Hero.MyHero.RoleLoginData.guildID)
                {
                    UIFontEffectManager.AddFontEffect("NotCombatMyGuild");
                }
                else
                {
                    GuildManager.Instance.ToGuildID = m_UIGuildInfoItem[index].m_GuildPKInfo.m_GuildID;
                    GuildManager .Instance.ApplySatrtGuildPK(m_UIGuildInfoItem[index].m_GuildPKInfo.m_GuildID);
                }
            }
            ++i;
        }
    }

    private void SetItemSelectState()
    {
        foreach(UIGuildInfoItem item in m_UIGuildInfoItem)
        {
            item.spr_Bk.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fills entries in list order, one guild per entry object. When the list fits, the unused
    /// entries are hidden and the page label is updated.
    /// </summary>
    public void RefreshItem(int page)
    {
        SetItemSelectState();
        int i = 0;
        foreach (Lite.Manager.GuildPKInfo item in GuildManager.Instance.m_GuildPKInfo)
        {
            if (i >= m_UIGuildInfoItem.Length)
                return;
            m_UIGuildInfoItem[i].gameObject.SetActive(true);
            m_UIGuildInfoItem[i].m_GuildPKInfo = item;
            m_UIGuildInfoItem[i].SetItemValue();
            ++i;
        }

        for (; i < m_UIGuildInfoItem.Length; ++i)
        {
            m_UIGuildInfoItem[i].gameObject.SetActive(false);
        }
        SetPageNum(page);
    }

    /// <summary>
    /// The label shows page + 1 over m_TotalGuildPKInfoCount, so page 0 of 4 reads "1/4"; a total
    /// of 0 shows "0/0".
    /// </summary>
    private void SetPageNum(int page)
    {
        PageNum = page;
        if (GuildManager.Instance.m_TotalGuildPKInfoCount > 0)
        {
            lb_PageNum.text = (page +1).ToString() + '/' + GuildManager.Instance.m_TotalGuildPKInfoCount.ToString();
        }
        else
        {
            lb_PageNum.text = ("0/0");
        }
    }

   
    /// <summary>
    /// Goes back only from pages above 0; on page 0 it shows the first-page message instead.
    /// </summary>
    private void OnClickBtnPrevious(GameObject go)
    {
        if (PageNum > 0)
        {
            PageNum--;
            GuildManager.Instance.ApplyOpenGuildPKListFrame(PageNum);
        }
        else
        {
            UIFontEffectManager.AddFontEffect("IsFirstPage");
        }
    }

    /// <summary>
    /// Moves forward while a later page exists: with a total of 4, pages 0 to 3 can be reached.
    /// </summary>
    private void OnClickBtnNext(GameObject go)
    {
        if (GuildManager.Instance.m_TotalGuildPKInfoCount > PageNum + 1)
        {
            PageNum++;
            GuildManager.Instance.ApplyOpenGuildPKListFrame(PageNum);
        }
        else
        {
            UIFontEffectManager.AddFontEffect("IsLasePage");
        }
    }

  
}
