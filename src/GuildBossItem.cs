/*
 * One row of the guild boss loot roll. It shows the player's roll, the best roll and its owner for
 * one gift, and lets the player roll once or view the gift's items. Start wires the buttons and
 * draws the row once; later changes to the gift show only after RefreshItem is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildBossItem : MonoBehaviour 
{
    /// <summary>
    /// Row index sent to GuildManager when the player rolls for this gift.
    /// </summary>
    public int m_Index;
	public UIEventListener btn_Lottery;
    public UIEventListener Icon;
    public UILabel lb_MySocre;
    public UILabel lb_playerName;
    public UILabel lb_Socre;

    public GuildBossGift m_GuildBossGift;
	void Start () 
    {
        btn_Lottery.onClick += OnLottery;
        Icon.onClick += OnShowToolTip;
        RefreshItem();
	}

    private void OnShowToolTip(GameObject go)
    {
        if (m_GuildBossGift == null)
            return;
        
        // Items can be viewed only when m_Self_CallRoll is above -1; otherwise a notice is shown.
        if (GuildManager.Instance.m_Self_CallRoll > -1)
        {
            CommonUIManager.Instance.ShowUI(ID_FRAME.ID_BAG_CONTENT_FRAME, OnShowBag);
        }
        else
        {
            UIFontEffectManager.AddFontEffect("NotKillGuildBoss");
        }
    }
	void OnShowBag()
	{
        List<InvGameItem> itemList = m_GuildBossGift.GetGiftItem();

        // Runs as the callback after the bag frame is shown, so the frame exists when it is looked
        // up.
        BagContentFrame frame = CommonUIManager.Instance.GetFrame(ID_FRAME.ID_BAG_CONTENT_FRAME) as BagContentFrame;
		frame.Set(itemList, null, 0);
	}
    void OnLottery(GameObject obj)
    {
        // A point of 0 means no roll yet, so a roll is requested only then; a missing gift or an
        // existing roll shows the notice.
        if (m_GuildBossGift != null && m_GuildBossGift.m_MyPoint == 0)
        {
            GuildManager.Instance.ApplyRollPoint(m_Index);
        }
        else
        {
           
            UIFontEffectManager.AddFontEffect("NotParticipateGuildBoss");
        }
    }
    public void RefreshItem()
    {
        if(m_GuildBossGift!=null)
        {
            // Three states: no roll yet shows an active button, a roll shows the score, and no
            // gift shows a grayed button with -- as the best score.
            if(m_GuildBossGift.m_MyPoint == 0)
            {
                lb_MySocre.gameObject.SetActive(false);
                btn_Lottery.gameObject.SetActive(true);
                btn_Lottery.collider2D.enabled = true;
                NGUITools.GrayGameObject(btn_Lottery.gameObject, false);
            }
            else
            {
                btn_Lottery.gameObject.SetActive(false);
                lb_MySocre.gameObject.SetActive(true);
                lb_MySocre.text = string.Format(Localization.Localize("MyScore"), m_GuildBossGift.m_MyPoint.ToString());
            }
            if (m_GuildBossGift.m_PlayerName != string.Empty)
            {
                lb_playerName.gameObject.SetActive(true);
                lb_playerName.text = m_GuildBossGift.m_PlayerName;
                lb_Socre.text = string.Format(Localization.Localize("HighestScore"), m_GuildBossGift.m_HighestPoint.ToString());
            }
            else
            {
                lb_Socre.text = string.Format(Localization.Localize("HighestScore"),"--");
            }
        }
        else
        {
            lb_MySocre.gameObject.SetActive(false);
            lb_playerName.gameObject.SetActive(false);
            lb_Socre.text = string.Format(Localization.Localize("HighestScore"), "--");
            btn_Lottery.gameObject.SetActive(true);
            NGUITools.GrayGameObject(btn_Lottery.gameObject, true);
        }
    }
    /// <summary>
    /// Only grays the button; its click listener and collider stay as they are.
    /// </summary>
    public void SetBtnLotteryState()
    {
        NGUITools.GrayGameObject(btn_Lottery.gameObject, true);
    }
}
