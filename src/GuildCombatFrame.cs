/*
 * Duel screen for guild fights. Each time it becomes active, it draws the player's name, score,
 * win streak bonus, remaining fights, team slots and fight history from GuildManager. Refresh asks
 * GuildManager for new data. Clearing a lost streak confirms its cost in a message box before
 * sending the request. RefreshLost redraws only the streak, fight count and clear button, and the
 * history list reuses rows and clones new ones from a template row.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildCombatFrame : IFrame
{
    /// <summary>
    /// Set in Awake so other code can reach the live frame.
    /// </summary>
    public static GuildCombatFrame my;
    public UIEventListener btn_close;
    public UIEventListener btn_Refresh;
    public UIEventListener btn_Clear;
    
    public UISprite sp_icon;
    public UILabel lb_RoleName;
    public UILabel lb_PersonalScore;
    public UILabel lb_Reward;
    public UILabel lb_Wins;
    public UILabel lb_CombatTimes;
    public UIGuildCombatInfo m_info;
    public UIGuildCombatSlot[] Slot;
    public UIGuildCombatInfo m_UIGuildCombatInfo;
    public UIPanel m_WarInfo_Content;

    private List<UIGuildCombatInfo> list = new List<UIGuildCombatInfo>();
    void Awake()
    {
        my = this;
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);

        if (active)
        {
            RefreshFrame();
        }
    }
    void Start()
    {
        btn_close.onClick += delegate { OnClose(); };
        btn_Clear.onClick += OnBtnClear;
        btn_Refresh.onClick += OnBtnRefresh;
    }
    protected override void Update()
    {
        base.Update();
        if (Input.GetKeyDown(KeyCode.Escape) && CommonUIManager.Instance.UIBackEventFlag == AndroidBackKeyFlag.CLOSE_UI)
        {
            OnClose();
        }
    }
    void OnClose()
    {
        // Closing hides every UI frame, not just this one.
        CommonUIManager.Instance.HideAll();
    }
    void OnBtnClear(GameObject go)
    {
        // A value of -1 means there is nothing to clear, so no prompt appears.
        if (GuildManager.Instance.recoverWinCount == -1)
        {
            return;
        }
        // The clamp writes back into GuildManager. The cost is the coefficient at count minus one,
        // so a count of 12 becomes 10 and reads index 9.
        if(GuildManager.Instance.recoverWinCount>10)
        {
            GuildManager.Instance.recoverWinCount = 10;
        }
       int times=(int)SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_GuildCombat_ClearCombatCount,GuildManager.Instance.recoverWinCount-1);
       MessageBox.Show("tip", "ClearCombatLostRecord", new string[] { times.ToString() }, null, OnOkBlack, null, true);
    }

    private void OnOkBlack(params object[] args)
    {
         GuildManager.Instance.ApplyClearLostCombatCount();
    }

    void OnBtnRefresh(GameObject go)
    {
        GuildManager.Instance.ApplyRefreshGuildPKListFrame();
    }

    void RefreshFrame()
    {
        lb_RoleName.text = Hero.MyHero.RoleLoginData.Name+"   lv."+Hero.MyHero.Level;
        lb_PersonalScore.text = string.Format(Localization.Localize("PersonalScore"), GuildManager.Instance.m_nMyPKScore);
        // The streak bonus is the coefficient at streak minus one, with the streak capped at 10,
        // shown as a percentage: a streak of 3 reads index 2, and a coefficient of 0.15 shows 15%.
        // No streak shows 0.
        if (GuildManager.Instance.m_StraightTimes > 0)
        {
            int re = GuildManager.Instance.m_StraightTimes;
            if (GuildManager.Instance.m_StraightTimes > 10)
            {
                re = 10;
            }
            lb_Reward.text = string.Format(Localization.Localize("WinsAward"),
                SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_GuildCombat_LianShenFen, re - 1) * 100f + "%");
        }
        else
        {
            lb_Reward.text = string.Format(Localization.Localize("WinsAward"), "0");
        }
        lb_Wins.text = GuildManager.Instance.m_StraightTimes.ToString();
        // Remaining fights are the configured total minus the fights already used.
        int count = (int)SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_GuildCombatTime,0) - GuildManager.Instance.m_GuildCombatTime;
        lb_CombatTimes.text = count.ToString();
        // The clear button shows only when bIsVictoryBreak is 1.
        btn_Clear.gameObject.SetActive(GuildManager.Instance.bIsVictoryBreak == 1 ? true : false);
        string icon = Hero.MyHero.IconName;
        if (sp_icon.spriteName != icon)
        {
            GameConfig.Instance.IconSet.FindAtlasBySpriteName(icon, OnIconLoaded);
        }
        RefreshRoleItem();
        SetCombatHistory();
    }
    public void RefreshRoleItem()
    {
        int i=0;
        // Fills the first slots with member info and hides the rest; more members than slots would
        // index past the array.
        for (; i < GuildManager.Instance.m_GuildCombatMemberInfo.Count;i++ )
        {
            Slot[i].gameObject.SetActive(true);
            Slot[i].m_info = GuildManager.Instance.m_GuildCombatMemberInfo[i];
            Slot[i].RefreshSelf();
        }
        for (; i < Slot.Length; i++)
        {
            Slot[i].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Repeats the streak, fight count and clear button part of RefreshFrame without touching the
    /// slots, icon or history.
    /// </summary>
    public void RefreshLost()
    {
        lb_Wins.text=GuildManager.Instance.m_StraightTimes.ToString();
        int count = (int)SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_GuildCombatTime, 0) - GuildManager.Instance.m_GuildCombatTime;
        lb_CombatTimes.text = count.ToString();
        if (GuildManager.Instance.m_StraightTimes > 0)
        {
            int re = GuildManager.Instance.m_StraightTimes;
            if (GuildManager.Instance.m_StraightTimes > 10)
            {
                re = 10;
            }
            lb_Reward.text = string.Format(Localization.Localize("WinsAward"),
                SceneDefine.instance.DefineCoefficients(GameDefineNum.GameDefine_GuildCombat_LianShenFen, re - 1) * 100f + "%");
        }
        else
        {
            lb_Reward.text = string.Format(Localization.Localize("WinsAward"), "0");
        }
        btn_Clear.gameObject.SetActive(GuildManager.Instance.bIsVictoryBreak == 1 ? true : false);
    }
    void SetCombatHistory()
    {

        SpringPanel.Begin(m_WarInfo_Content.gameObject, new Vector3(0, -82, 0), 13);
        // Rows show the history newest first: row i takes entry Count-1-i, so with 3 entries rows
        // 0, 1 and 2 get entries 2, 1 and 0. When there are more rows than entries, the extra rows
        // are hidden.
        if (list.Count > GuildManager.Instance.m_GuildPKList.Count)
        {
            
            for (int i = 0; i < GuildManager.Instance.m_GuildPKList.Count; i++)
            {
                list[i].gameObject.SetActive(true);
                list[i].info = GuildManager.Instance.m_GuildPKList[GuildManager.Instance.m_GuildPKList.Count-1-i];
                list[i].Refresh();
            }
            for (int i = GuildManager.Instance.m_GuildPKList.Count; i < list.Count; i++)
            {
                list[i].gameObject.SetActive(false);
            }
        }
        else
        {
            // Otherwise every existing row is refilled, and new rows are cloned for the remaining
            // entries.
            for (int i = 0; i < list.Count; i++)
            {
                list[i].gameObject.SetActive(true);
                list[i].info = GuildManager.Instance.m_GuildPKList[GuildManager.Instance.m_GuildPKList.Count - 1 - i];
                list[i].Refresh();
            }
            for (int i = list.Count; i < GuildManager.Instance.m_GuildPKList.Count; i++)
            {
                UIGuildCombatInfo item = Instantiate(m_UIGuildCombatInfo) as UIGuildCombatInfo;
                item.transform.parent = m_UIGuildCombatInfo.transform.parent;
                item.transform.localScale = new Vector3(1, 1, 1);
                // Clones share the template's parent and sit 65 units lower per index, so row 4 is
                // 260 below the template.
                item.transform.localPosition = new Vector3(m_UIGuildCombatInfo.transform.localPosition.x, m_UIGuildCombatInfo.transform.localPosition.y - i * 65, m_UIGuildCombatInfo.transform.localPosition.z);
                item.info = GuildManager.Instance.m_GuildPKList[GuildManager.Instance.m_GuildPKList.Count - 1 - i];
                item.Refresh();
                item.gameObject.SetActive(true);
                list.Add(item);
            }
        }
        // After the rows are laid out, the scroll panel is put back at a fixed position and clip
        // range.
        m_WarInfo_Content.transform.localPosition = new Vector3(0, -90, 0);
        m_WarInfo_Content.clipRange = new Vector4(1, -45, 370, 270);
    }
    private void OnIconLoaded(UIAtlas atlas, string spName)
    {
        sp_icon.atlas = atlas;
        sp_icon.spriteName = spName;
    }
}
