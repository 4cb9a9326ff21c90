/*
 * Shows the guild's monster-fight member ranking five entries per page, reading entries from
 * GuildManager.Instance.m_GuildMonsterMemberInfo keyed by zero-based position. RefreshItems fills
 * the fixed item array for the current page and then recomputes the page label through SetPageNum.
 * The previous and next buttons move PageNum within range and call RefreshItems again. PageNum is
 * kept in a field and is not reset when the frame is shown again, so reopening returns to the same
 * page. Clicking an item highlights it alone.
 */
using UnityEngine;

/// <summary>
/// 公会个人积分排行
/// </summary>

public class GuildMonsterRankFrame : IFrame
{
    /// <summary>
    /// Set in Awake to the most recently awakened instance, so other code can reach the frame
    /// through it.
    /// </summary>
    public static GuildMonsterRankFrame My = null;
    //关闭面板
    public UIEventListener btn_Close;
    //上一页
    public UIEventListener btn_Previous;
    //下一页
    public UIEventListener btn_Next;
    //页数
    public UILabel lb_PageNum;
    //item
    public UIGuildMonsterInfoItem[] m_UIGuildMonsterInfoItem;
    //当前页数
    int PageNum = 0;
    //总页数
    int TotalPageNum = 0;

    void Awake()
    {
        My = this;
    }
    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            // Redraws the current page every time the frame is shown; Start also draws once after
            // wiring the buttons.
            RefreshItems();
        }
    }
    protected override void Update()
    {
        base.Update();
        // The Android back key closes the frame only when the UI manager's back flag is set to
        // close the top UI.
        if (Input.GetKeyDown(KeyCode.Escape) && CommonUIManager.Instance.UIBackEventFlag == AndroidBackKeyFlag.CLOSE_UI)
        {
            OnClose();
        }
    }
    /// <summary>
    /// 关闭面板
    /// </summary>
    void OnClose()
    {
        CommonUIManager.Instance.HideTop();
    }
    void Start()
    {
        btn_Close.onClick += delegate(GameObject go) { OnClose(); };
        btn_Previous.onClick += OnClickBtnPrevious;
        btn_Next.onClick += OnClickBtnNext;
        RefreshItems();
    }
    public override void OnLoad()
    {
        base.OnLoad();
        foreach (UIGuildMonsterInfoItem it in m_UIGuildMonsterInfoItem)
        {
            // Each item reports its index on click; the handler highlights only that item.
            it.OnClickItem += OnClickItem;
        }
    }
    /// <summary>
    /// 点击目标
    /// </summary>
    /// <param name="index"></param>
    void OnClickItem(int index)
    {
        SetItemSelectState();
        m_UIGuildMonsterInfoItem[index].spr_Bk.gameObject.SetActive(true);
    }
    /// <summary>
    /// 重置选中状态
    /// </summary>
    void SetItemSelectState()
    {
        foreach (UIGuildMonsterInfoItem it in m_UIGuildMonsterInfoItem)
        {
            it.spr_Bk.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 刷新item数据
    /// </summary>
    public void RefreshItems()
    {
        //每页显示5条数据
        for (int i=0;i<5;i++)
        {
            // Entry key is page times five plus slot: page 2 (PageNum 1), slot 3 reads key 8. A
            // missing key hides that slot, so a short last page shows fewer rows. The item array
            // must hold at least five entries.
            int _index = PageNum * 5 + i;
            if (GuildManager.Instance.m_GuildMonsterMemberInfo.ContainsKey(_index))
            {
                m_UIGuildMonsterInfoItem[i].gameObject.SetActive(true);
                m_UIGuildMonsterInfoItem[i].m_GuildMonsterMemberInfo = GuildManager.Instance.m_GuildMonsterMemberInfo[_index];
                m_UIGuildMonsterInfoItem[i].RefreshItem();
            }
            else
            {
                m_UIGuildMonsterInfoItem[i].gameObject.SetActive(false);
            }
        }
        SetPageNum();
    }

    /// <summary>
    /// 设置页数显示及分页数量
    /// </summary>
    void SetPageNum()
    {
        if (GuildManager.Instance.m_GuildMonsterMemberInfo.Count > 0)
        {
            // Rounds up: 12 entries give 12 / 5 = 2 pages, plus one for the remainder of 2, so 3
            // pages and a label such as 1/3.
            TotalPageNum = GuildManager.Instance.m_GuildMonsterMemberInfo.Count / 5;
            if (GuildManager.Instance.m_GuildMonsterMemberInfo.Count % 5 > 0)
            {
                TotalPageNum++;
            }
        }

        if (TotalPageNum > 0)
        {
            lb_PageNum.text = (PageNum + 1).ToString() + "/" + TotalPageNum.ToString();
        }
        else
        {
            lb_PageNum.text = "0/0";
        }
    }
    /// <summary>
    /// 上一页
    /// </summary>
    /// <param name="go"></param>
    void OnClickBtnPrevious(GameObject go)
    {
        // Stays on the first page and shows a tip instead of going below page index 0.
        if (PageNum > 0)
        {
            PageNum--; 
            RefreshItems();
        }
        else
        {
            UIFontEffectManager.AddFontEffect("IsFirstPage");
        }
    }
    /// <summary>
    /// 下一页
    /// </summary>
    /// <param name="go"></param>
    void OnClickBtnNext(GameObject go) 
    {
        // Moves forward only while the next page index stays below TotalPageNum; otherwise it
        // shows the last-page tip.
        if ((PageNum + 1) < TotalPageNum)
        {
            PageNum++;
            RefreshItems();
        }
        else
        {
            UIFontEffectManager.AddFontEffect("IsLasePage");
        }
    }
}
