/*
 * The guild activity screen, in tabs (onChange): 0 guild missions, 1 sign-in and activity, 2 the
 * guild's gold, 3 guild war. GuildManager and GuildActivityMamage fill the values and call the
 * redraw of the part that changed: balances, sign-in state, activity gift, mission and its reward
 * button, the war's ranks and scores, the fight history, the day gift and war gift, and the castle
 * war's two steps (castle list, then the castle's defenders). Its buttons ask for each tab's
 * values: the missions (a new mission, the reward), sign-in, the war (ranks, history, the guilds
 * and members to fight, the castles), the guild boss's loot and the hunting ranking.
 */
using System.Collections.Generic;
using Lite.Guild;
using UnityEngine;

public class GuildActivityFrame : IFrame
{
    public static GuildActivityFrame Instance;

    public UIEventListener btn_Close;
    public GameObject[] tabs;

    public UILabel lab_Gold;
    public UILabel lab_Gem;
    public UILabel lab_Cont;
    public UILabel lab_GuildGold;

    // Missions.
    public UILabel lab_MissionStep;
    public UISprite sp_MissionGift;
    public UILabel lab_MissionGift;
    public UIEventListener btn_GetReward;

    // Sign-in and activity.
    public UIEventListener btn_Sign;
    public UILabel lab_SignCount;
    public UILabel lab_ActivePoint;
    public UILabel lab_YesterdayActive;
    public GameObject go_ActiveGift;

    // Guild war.
    public UILabel lab_GuildRank;
    public UILabel lab_GuildScore;
    public UILabel lab_MyRank;
    public UILabel lab_MyScore;
    public UILabel[] lab_History;
    public UIEventListener btn_DayGift;
    public GameObject go_WarGift;
    public GameObject castlewindow;
    public GuildCastleItem[] castleItems;
    public GameObject defendchallengewindow;
    public UILabel lab_Defenders;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>The castle war starts at its castle list: the defenders' window is hidden.</summary>
    public override void OnLoad()
    {
        base.OnLoad();
        defendchallengewindow.SetActive(false);
        foreach (GuildCastleItem castle in castleItems)
        {
            castle.OnResetGuildWarFrameBottom = OnPickCastle;
        }
    }

    void Start()
    {
        CloseBy(btn_Close);
        btn_Sign.onClick += delegate { NetLogic.Instance.SendGuild(GuildEventEnum.Sign); };
        btn_GetReward.onClick += OnGetReward;
        btn_DayGift.onClick += delegate { GuildManager.Instance.ApplyGuildPKDayGift(); };
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            Refresh_Gold_Gem_Cont();
            if (GuildActivityMamage.Instance.m_GuildActivityInfo != null)
            {
                RefreshFrame();
            }
        }
    }

    void OnMissions()
    {
        onChange(0);
        NetLogic.Instance.SendGuild(GuildEventEnum.GetGuildActiveInfo);
    }

    void OnNewMission()
    {
        NetLogic.Instance.SendGuild(GuildEventEnum.UpMissionReward);
    }

    /// <summary>The reward of all rings when it waits, else that of the mission done.</summary>
    void OnGetReward(GameObject go)
    {
        GuildActivityInfo info = GuildActivityMamage.Instance.m_GuildActivityInfo;
        NetLogic.Instance.SendGuild(info != null && info.m_IsGetAllReward == 1 ? GuildEventEnum.GetMissionFinalReward : GuildEventEnum.UpdateMissionState);
    }

    void OnSignTab()
    {
        NetLogic.Instance.SendGuild(GuildEventEnum.GetIsSign);
    }

    void OnWar()
    {
        GuildManager.Instance.ApplyOpenGuildPKInfoFrame();
    }

    void OnHistory()
    {
        GuildManager.Instance.ApplyGuildCombatHistoryList();
    }

    void OnCombat()
    {
        GuildManager.Instance.ApplyOpenGuildPKListFrame();
    }

    void OnOtherGuilds()
    {
        GuildManager.Instance.ApplyOpenGuildPKListFrame(0);
    }

    void OnWarMembers()
    {
        GuildManager.Instance.ApplyOpenGuildPlayerPKListFrame();
    }

    void OnCastles()
    {
        GuildPKManager.MyManager.ApplyOpenGuildCastleUI();
    }

    void OnBoss()
    {
        GuildManager.Instance.ApplyOpenGuildBoss();
    }

    void OnHuntingRank()
    {
        NetLogic.Instance.SendGuild(GuildEventEnum.GetGuildHuntingRank);
    }

    /// <summary>A castle picked in the list: its defenders are asked for.</summary>
    void OnPickCastle(GuildCastle castle)
    {
        NetLogic.Instance.SendGuild(GuildEventEnum.GetFangshouRoleList, Basic.GUILD_MINEID, castle.m_nID);
    }

    /// <summary>Shows tab index and hides the others.</summary>
    public void onChange(int index)
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].SetActive(i == index);
        }
    }

    public void Refresh_Gold_Gem_Cont()
    {
        lab_Gold.text = Hero.MyHero.Gold.ToString();
        lab_Gem.text = Hero.MyHero.Gem.ToString();
        lab_Cont.text = GuildManager.Instance.GetGuildContribution(Hero.MyHero.RoleId).ToString();
        RefreshGuildGold();
    }

    public void RefreshGuildGold()
    {
        lab_GuildGold.text = GuildManager.Instance.GuildInfo != null ? GuildManager.Instance.GuildInfo.m_guildGold.ToString() : "0";
    }

    /// <summary>The mission step of all rings, the mission's gift (its item, PRO1_ID) and the reward button.</summary>
    public void RefreshFrame()
    {
        GuildActivityInfo info = GuildActivityMamage.Instance.m_GuildActivityInfo;
        if (info == null)
        {
            return;
        }
        lab_MissionStep.text = info.m_MissionStep + "/" + GuildActivityMamage.Instance.GetTaskTotalRings();
        GameConfig.Instance.IconSet.FindAtlasBySpriteName(GuildActivityMamage.Instance.GetGuildTaskGiftIcon(info.m_MissionID), OnMissionGiftIconLoaded);
        lab_MissionGift.text = Localization.Localize(GuildActivityMamage.Instance.GetGuildTaskGiftDesc(info.m_MissionID));
        SetGetBtnStarte();
    }

    private void OnMissionGiftIconLoaded(UIAtlas atlas, string spriteName)
    {
        sp_MissionGift.atlas = atlas;
        sp_MissionGift.spriteName = spriteName;
    }

    /// <summary>The reward button shows while a reward (the mission's or all rings') waits.</summary>
    public void SetGetBtnStarte()
    {
        GuildActivityInfo info = GuildActivityMamage.Instance.m_GuildActivityInfo;
        btn_GetReward.gameObject.SetActive(info != null && (info.m_MissionWardStatus == 1 || info.m_IsGetAllReward == 1));
    }

    /// <summary>Sign-in count and the Sign button (grey once signed today), and the activity.</summary>
    public void RefReshSignState()
    {
        Lite.Manager.GuildInfo guild = GuildManager.Instance.GuildInfo;
        lab_SignCount.text = guild != null ? guild.m_signCount.ToString() : "0";
        lab_ActivePoint.text = guild != null ? guild.m_activePoint.ToString() : "0";
        NGUITools.GrayGameObject(btn_Sign.gameObject, GuildManager.Instance.IsSign == 1);
    }

    public void InitGuildActive()
    {
        Lite.Manager.GuildInfo guild = GuildManager.Instance.GuildInfo;
        lab_ActivePoint.text = guild != null ? guild.m_activePoint.ToString() : "0";
        lab_YesterdayActive.text = guild != null ? guild.m_yesterdayActivePoint.ToString() : "0";
        RefreshActiveGiftState(guild != null ? guild.m_dayActivePointGiftID : 0);
    }

    /// <summary>The activity gift shows while yesterday's gift is there to take.</summary>
    public void RefreshActiveGiftState(int giftID)
    {
        Lite.Manager.GuildInfo guild = GuildManager.Instance.GuildInfo;
        go_ActiveGift.SetActive(giftID > 0 && guild != null && guild.m_isDayActivePointGift == 1);
    }

    public void InitGuildWarFrame()
    {
        lab_GuildRank.text = GuildManager.Instance.m_nGuildPKRank.ToString();
        lab_GuildScore.text = GuildManager.Instance.m_nGuildPKScore.ToString();
        lab_MyRank.text = GuildManager.Instance.m_nMyPKRank.ToString();
        lab_MyScore.text = GuildManager.Instance.m_nMyPKScore.ToString();
    }

    /// <summary>The fight history, newest first, one row each; the rows left over are hidden.</summary>
    public void SetCombatHistory()
    {
        List<Lite.Manager.GuildPKHistory> history = GuildManager.Instance.m_GuildPKList;
        for (int i = 0; i < lab_History.Length; i++)
        {
            bool used = i < history.Count;
            lab_History[i].gameObject.SetActive(used);
            if (used)
            {
                Lite.Manager.GuildPKHistory h = history[history.Count - 1 - i];
                lab_History[i].text = string.Format(Localization.Localize("GuildCombatHistory"), h.m_GuildName, h.m_RoleName, h.m_ToGuildName, h.m_ToRoleName,
                    Localization.Localize(h.m_IsWin == 1 ? "GuildCombatWin" : "GuildCombatLost"), h.m_GuildScore);
            }
        }
    }

    /// <summary>The day gift button is grey once today's gift is taken.</summary>
    public void SetGuildPKGetDayGiftState()
    {
        NGUITools.GrayGameObject(btn_DayGift.gameObject, GuildManager.Instance.m_IsGetGuildPKDayReward);
    }

    public void ShowGuldWarGift(bool show)
    {
        go_WarGift.SetActive(show);
    }

    /// <summary>Castle war, first step: the castle list, one castle per row, by id.</summary>
    public void ProcessWarIsOpenFirst()
    {
        castlewindow.SetActive(true);
        defendchallengewindow.SetActive(false);
        int i = 0;
        foreach (GuildCastle castle in GuildPKManager.MyManager.m_Castles.Values)
        {
            if (i >= castleItems.Length)
            {
                break;
            }
            castleItems[i].gameObject.SetActive(true);
            castleItems[i].GuildCastle = castle;
            castleItems[i].ResetItem();
            i++;
        }
        for (; i < castleItems.Length; i++)
        {
            castleItems[i].gameObject.SetActive(false);
        }
    }

    /// <summary>Castle war, second step: the picked castle's defenders, strongest first.</summary>
    public void ProcessWarIsOpenSecond()
    {
        castlewindow.SetActive(false);
        defendchallengewindow.SetActive(true);
        List<string> names = new List<string>();
        foreach (PKPlayerInfo player in GuildPKManager.MyManager.m_GuardianInfo)
        {
            names.Add(player.m_PlayerName + " " + player.m_nFightPower);
        }
        lab_Defenders.text = names.Count > 0 ? string.Join("\n", names.ToArray()) : Localization.Localize("NoCastleDefender");
    }
}
