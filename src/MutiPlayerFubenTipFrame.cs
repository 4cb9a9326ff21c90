/*
 * Ready-check for a multiplayer dungeon: it lists team members with their ready state, lets the
 * hero ready up or leave, and runs a 15-second countdown that declines automatically. The member
 * list redraws on activation and whenever CopyManager raises onUpdateMultiPlayer. Closing sends
 * either cancel-ready or dismiss, depending on the copy type.
 */
using System;
using UnityEngine;

public class MutiPlayerFubenTipFrame : IFrame
{
    public UICreteFubenPlayerScript[] members;

    public UIEventListener btn_Prepare;
    public UIEventListener[] btn_exit;
    public UILocalize loc_des;        
    public UILabel loc_Time;//倒计时
    private DateTime EndTime;

    protected override void Start()
    {
        base.Start();
    }

    private void OnDestroy()
    {
        CopyManager.MyCopyManager.onUpdateMultiPlayer -= RefreshMember;
    }

    public override void OnLoad()
    {
        CopyManager.MyCopyManager.onUpdateMultiPlayer += RefreshMember;

        btn_Prepare.onClick += (go) =>
        {
            // Hiding the countdown label also stops the auto-decline, because Update only counts
            // down while loc_Time is enabled.
            this.loc_Time.enabled = false;
            CopyManager.MyCopyManager.ReadyMultiCopy(true);
        };


        // All exit buttons share OnClose; RefreshMember decides which one is visible.
        for (int i = 0; i < btn_exit.Length; i++)
        {
            btn_exit[i].onClick += (go) =>
            {
                OnClose();
            };
        }
        
        base.OnLoad();
    }

    private void OnClose()
    {
        // Level-group copies send not-ready and temple copies dismiss the game. Any other type, or
        // an ID missing from CopyConfig, only hides the UI.
        if (CopyConfig.dic.ContainsKey(CopyManager.MyCopyManager.m_nMultiGameCopyID))
        {
            CopyConfig copy = CopyConfig.dic[CopyManager.MyCopyManager.m_nMultiGameCopyID];
            int likename = copy.m_nCopyType;
            if (likename == (int) CopyType.COPY_TYPE_LEVEL_GROUP)
            {
                CopyManager.MyCopyManager.ReadyMultiCopy(false);
            }
            else if (likename == (int) CopyType.COPY_TYPE_ACT_TEMPLE)
            {
                CopyManager.MyCopyManager.DismissMultiGame();
            }
        }
        CommonUIManager.Instance.HideAll(false);
    }




    protected override void OnActive(bool active)
    {
        base.OnActive(active);

        if (active)
        {
            RefreshMember();
            RefreshTitle();
            loc_Time.enabled = true;
            EndTime = LocalTimeAdjustment.Localtimeadjustment.Now;
            // The countdown ends 15 seconds after activation, measured with the adjusted local
            // clock.
            EndTime = EndTime.AddSeconds(15);
        }
    }


    public void RefreshMember()
    {
        if (!bActive)
        {
            return;
        }

        if (null == gameObject)
        {
            return;
        }

        bool bPreparing = false;
        for (var index = 0; index < CopyManager.MyCopyManager.m_MultiPlayerList.Count; index++)
        {
            MultiPlayerInfo info = CopyManager.MyCopyManager.m_MultiPlayerList[index];
            // members is indexed in step with m_MultiPlayerList, so it needs at least as many
            // entries as the list.
            UICreteFubenPlayerScript member = members[index];

            // The hero's own entry is found by comparing names; that entry alone decides the
            // button layout below.
            if (info.m_Name == Hero.MyHero.Name)
            {
                bPreparing = info.m_Status == MultipleStatus.MultipleStatus_Ready ? true : false;
            }

            member.gameObject.SetActive(true);
            member.SetMember(info.m_Name,info.m_szRoleType, info.m_nLevel, info.m_Status == MultipleStatus.MultipleStatus_Ready ? true : false);
        }

        for (var index = CopyManager.MyCopyManager.m_MultiPlayerList.Count; index < members.Length; index++)
        {
            members[index].gameObject.SetActive(false);
        }

        // A ready hero sees only exit button 1, and a hero who is not ready sees Prepare and exit
        // button 0. Exit button 2 is always hidden here.
        if (bPreparing)
        {
            btn_Prepare.gameObject.SetActive(false);
            btn_exit[1].gameObject.SetActive(true);
            btn_exit[0].gameObject.SetActive(false);
            btn_exit[2].gameObject.SetActive(false);
        }
        else
        {
            btn_Prepare.gameObject.SetActive(true);
            btn_exit[0].gameObject.SetActive(true);
            btn_exit[1].gameObject.SetActive(false);
            btn_exit[2].gameObject.SetActive(false);
        }
    }

    private void RefreshTitle()
    {
        string name = CopyManager.MyCopyManager.GetCopyName(CopyManager.MyCopyManager.m_nMultiGameCopyID);
        name = Localization.instance.Get(name);
        int level = CopyManager.MyCopyManager.GetCopyLevel(CopyManager.MyCopyManager.m_nMultiGameCopyID);
        loc_des.RepacleText = new string[] { name, level.ToString() };
        loc_des.Key = "MutiPlaerStartTip";
    }

    

    void Update()
    {
        if (!base.active)
        {
            return;
        }
        base.Update();

        TimeSpan span = EndTime- LocalTimeAdjustment.Localtimeadjustment.Now;



        if (CopyManager.MyCopyManager.m_nMultiGameCopyID > 0)
        {
            CopyConfig copy = CopyConfig.dic[CopyManager.MyCopyManager.m_nMultiGameCopyID];
            int likename = copy.m_nCopyType;
            // Temple copies never show the countdown, so they are never declined automatically.
            if (likename == (int) CopyType.COPY_TYPE_ACT_TEMPLE)
            {
                loc_Time.enabled = false;
            }
        }
        if (loc_Time.enabled)
        {
            // Only the Seconds part of the span is checked. With 9.4 s left the label shows
            // "00:09". Once under one second, Seconds is 0, so the hero is sent as not ready and
            // every UI is hidden.
            if (span.Seconds > 0 && span.Seconds <= 15)
            {
                loc_Time.text = Convert.ToDateTime(span.ToString()).ToString("mm:ss");
            }
            else
            {
                CopyManager.MyCopyManager.ReadyMultiCopy(false);
                CommonUIManager.Instance.HideAll(false);
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape) && CommonUIManager.Instance.UIBackEventFlag == AndroidBackKeyFlag.CLOSE_UI)
        {
            OnClose();
        }
    }

    //退出队伍的时候（不需要关闭面板），强制退出
    private void ExitRegistration()
    {
        foreach (MultiPlayerInfo m in CopyManager.MyCopyManager.m_MultiPlayerList)
        {
            // Cancels the sign-up only when the hero's own entry, matched by role ID, still has
            // status None, and stops at the first match.
            if (m.m_nRoleID == Hero.MyHero.myRoleData.RoleID && m.m_Status == MultipleStatus.MultipleStatus_None)
            {
                //取消报名
                CopyManager.MyCopyManager.StopApplyJoin();
                break;                   
            }
        }                      
    }
}
