/*
 * Shows the arena hero ranking: the current page of ranked players, the player's own rank and
 * score, and the ranking reward button. The data lives in ArenaManager. The frame redraws from it
 * when shown, whenever the manager raises onRefreshRankFrame, and, while active, on
 * onOpenRankListUI. Dragging the list asks the manager for the next or previous page. The events
 * are subscribed in OnLoad and removed in OnDestroy.
 */
using UnityEngine;

/// <summary>
/// 勇士榜面板
/// </summary>
public class HeroListFrame : IFrame
{
    //关闭按钮
    public UIEventListener btn_close;
    //列表
    public UIHeroListSlot[] slots;
    //当前排名
    public UILabel lb_CurRank;
    public UIEventListener btn_Obtain;
    public GameObject itemTemplate;
    public UIGrid grid_Award;
    public UIDraggablePanel rankPannel;
    public UIWegitSave ws_Obtain;
    public UILocalize loc_Obtain;
    public UIFightRangeAwardSlot[] awardSlots;
    public UIDraggablePanel awardPannel;
    public UIEventListener btn_left;
    public UIEventListener btn_Right;
    public UILabel lb_FightScore;
    public UIEventListener btn_CheckAward;

    public override void OnLoad()
    {
        base.OnLoad();
        btn_close.onClick += delegate(GameObject go) { CommonUIManager.Instance.HideTop(); };
        // Sends the claim request to ArenaManager with fixed arguments.
        btn_Obtain.onClick += delegate(GameObject go) { ArenaManager.MyArenaManager.ApplyGetChallengeGift(2, 0); };
        btn_CheckAward.onClick += delegate(GameObject go) { CommonUIManager.Instance.ShowUI(ID_FRAME.ID_BRAVEMAN_RANK_AWARD_FRAME); };
        rankPannel.onDragFinished += OnDragRankFinish;
        ArenaManager.MyArenaManager.onOpenRankListUI += onOpenRankListUI;
        ArenaManager.MyArenaManager.onRefreshRankFrame += Refresh;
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
    private void RefreshItems()
    {
        for (int i = 0; i < awardSlots.Length; i++)
        {
            // Gives each award slot its array position as its index.
            awardSlots[i].slot = i;
        }
    }
    void onOpenRankListUI()
    {
        if (bActive)
        {
            Refresh();
        }
    }
    /// <summary>
    /// 处理滑动排行榜翻页
    /// </summary>
    void OnDragRankFinish()
    {
        // A negative vertical drag direction requests the next page; zero or positive requests the
        // previous one.
        float val = rankPannel.constraintDirection.y;
        if (val < 0)
        {
            ArenaManager.MyArenaManager.ApplyRankNextPage();
        }
        else
        {
            ArenaManager.MyArenaManager.ApplyRankPrevPage();
        }
    }
    void OnDestroy()
    {
        ArenaManager.MyArenaManager.onRefreshRankFrame -= Refresh;
        ArenaManager.MyArenaManager.onOpenRankListUI -= onOpenRankListUI;
    }
    private void Refresh()
    {
        int count = 0;
        // Fills one row per ranked player with rank, name and score, so slots must be at least as
        // many as the players on the page.
        for (; count < ArenaManager.MyArenaManager.m_RankChallengePlayer.Count; count++)
        {
            slots[count].gameObject.SetActive(true);
            RankPlayerInfo item = ArenaManager.MyArenaManager.m_RankChallengePlayer[count];
            UIHeroListSlot slot = slots[count];
            slot.lb_cols[0].text = item.m_nPlayerRank.ToString();
            slot.lb_cols[1].text = item.m_PlayerName.ToString();
            slot.lb_cols[2].text = item.m_nPlayerScore.ToString();
        }
        // Hides the remaining rows, so a short page shows fewer entries.
        for (int i = count; i < slots.Length; i++)
		{
			slots[i].gameObject.SetActive(false);
		}
			
        rankPannel.ResetPosition();
        // A score or rank of zero or less is shown as --.
        if (ArenaManager.MyArenaManager.m_nRankScore > 0)
        {
            lb_FightScore.text = ArenaManager.MyArenaManager.m_nRankScore.ToString();
        }
        else
        {
            lb_FightScore.text = "--";
        }
 

        if (ArenaManager.MyArenaManager.m_nMyRank > 0)
        {
            lb_CurRank.text = ArenaManager.MyArenaManager.m_nMyRank.ToString();
        }
        else
        {
            lb_CurRank.text = "--";
        }
        // Not reached shows a grayed Obtain; claimable shows an active Obtain; claimed shows a
        // grayed Obtained.
        switch (ArenaManager.MyArenaManager.m_RankGift)
        {
            case GiftStatus.Gift_None:
                ws_Obtain.Gray = true;
                loc_Obtain.Key = "Obtain";
                break;
            case GiftStatus.Gift_CanGet:
                ws_Obtain.Gray = false;
                loc_Obtain.Key = "Obtain";
                break;
            case GiftStatus.Gift_Got:
                ws_Obtain.Gray = true;
                loc_Obtain.Key = "Obtained";
                break;
        }

    }
    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            Refresh();
        }
    }
}
