/*
 * The daily assistant: the day's tasks (one AssistantAction per AssistantConfig row) with the counts
 * the server reports, the activity points they give and the claim state of the five reward tiers
 * (AssistantAward). UpdateAssistant asks the server for the counts; the reply fills the tasks and
 * tiers and queues Assistant_Refresh, on which onRefreshAssistant is raised. GetAssistantAward
 * claims a tier. AssistGoTo opens the screen of an AssistUIType; the activity centre, the event
 * calendar and the task rows go through it.
 */
using System.Collections.Generic;
using UnityEngine;

public class AssistantManager
{
    public const int AWARD_NUM = 5;

    static AssistantManager mInstance;

    public delegate void VoidDelegate();

    /// <summary>
    /// Raised when the tasks or the reward tiers have changed.
    /// </summary>
    public VoidDelegate onRefreshAssistant;

    public List<AssistantAction> m_Action = new List<AssistantAction>();

    /// <summary>
    /// Claim state of each reward tier.
    /// </summary>
    public GiftStatus[] m_nGetGift = new GiftStatus[AWARD_NUM];

    /// <summary>
    /// The day's activity points as the server last reported them; -1 until it has.
    /// </summary>
    public int m_nActivePoint = -1;

    /// <summary>
    /// The screen that the last AssistGoTo came from (ID_NONE when none).
    /// </summary>
    public ID_FRAME m_BackFrame = ID_FRAME.ID_NONE;

    public static AssistantManager MyAssistantManager
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new AssistantManager();
            }
            return mInstance;
        }
    }

    AssistantManager()
    {
        Game.Instance.onGameEvent += OnGameEventHandler;
        BuildActions();
    }

    /// <summary>
    /// One task per AssistantConfig row, in id order; done again while the table had not loaded.
    /// </summary>
    void BuildActions()
    {
        if (m_Action.Count > 0)
            return;
        List<int> ids = new List<int>(AssistantConfig.dic.Keys);
        ids.Sort();
        foreach (int id in ids)
        {
            AssistantConfig cfg = AssistantConfig.dic[id];
            AssistantAction action = new AssistantAction();
            action.m_nType = id;
            action.m_Name = cfg.Name;
            action.m_nMaxTime = cfg.MaxTime;
            action.m_nActivePoint = cfg.ActivePoint;
            action.m_UIType = (AssistUIType)cfg.UIType;
            action.show = cfg.Show == 1;
            m_Action.Add(action);
        }
    }

    void OnGameEventHandler(GameEventArgs args)
    {
        if (args.Type == GameETypes.Assistant_Refresh && onRefreshAssistant != null)
        {
            onRefreshAssistant();
        }
    }

    /// <summary>
    /// Asks the server for today's task counts and reward states.
    /// </summary>
    public void UpdateAssistant()
    {
        BuildActions();
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.GetAssistantInfo();
        }
    }

    /// <summary>
    /// Works the reward states out locally: a tier not yet claimed can be claimed once the day's
    /// points reach its NeedPoint. Raises onRefreshAssistant.
    /// </summary>
    public void UpdateAssistantGift()
    {
        BuildActions();
        int point = GetActivePoint();
        for (int i = 0; i < m_nGetGift.Length; i++)
        {
            if (m_nGetGift[i] == GiftStatus.Gift_Got)
                continue;
            AssistantAward award;
            m_nGetGift[i] = AssistantAward.dic.TryGetValue(i, out award) && point >= award.NeedPoint
                ? GiftStatus.Gift_CanGet : GiftStatus.Gift_None;
        }
        if (onRefreshAssistant != null)
        {
            onRefreshAssistant();
        }
    }

    /// <summary>
    /// Claims reward tier index when it can be claimed; the reply marks it claimed.
    /// </summary>
    public void GetAssistantAward(int index)
    {
        if (index < 0 || index >= m_nGetGift.Length || m_nGetGift[index] != GiftStatus.Gift_CanGet)
            return;
        if (Game.Instance.NetWorkOk())
        {
            NetLogic.Instance.GetAssistantAward(index);
        }
    }

    /// <summary>
    /// The day's activity points: the server's figure once reported, else the points of the tasks
    /// done.
    /// </summary>
    public int GetActivePoint()
    {
        if (m_nActivePoint >= 0)
            return m_nActivePoint;
        int point = 0;
        foreach (AssistantAction action in m_Action)
        {
            if (action.m_bStatus)
                point += action.m_nActivePoint;
        }
        return point;
    }

    GiftConfig AwardGift(int lv)
    {
        AssistantAward award;
        GiftConfig gift;
        if (AssistantAward.dic.TryGetValue(lv, out award) && GiftConfig.dic.TryGetValue(award.GiftID, out gift))
            return gift;
        return null;
    }

    /// <summary>
    /// Count of item slot of reward tier lv; 0 when the tier has no such item.
    /// </summary>
    public int GetAssistantAwardNum(int lv, int slot)
    {
        GiftConfig gift = AwardGift(lv);
        if (gift == null || slot < 0 || slot >= gift.ItemNum.Length)
            return 0;
        return gift.ItemNum[slot];
    }

    /// <summary>
    /// Icon of item slot of reward tier lv; null when the tier has no such item.
    /// </summary>
    public string GetAssistantAwardIcon(int lv, int slot)
    {
        GiftConfig gift = AwardGift(lv);
        if (gift == null || slot < 0 || slot >= gift.ItemID.Length || !itemconfig.dic.ContainsKey(gift.ItemID[slot]))
            return null;
        return itemconfig.dic[gift.ItemID[slot]].iconName;
    }

    #region Reply
    /// <summary>
    /// Reply of GetAssistantInfo: the done count of each task id, the tier states and, when given,
    /// the day's points.
    /// </summary>
    public void OnAssistantInfo(int[] ids, int[] counts, byte[] gifts, int activePoint)
    {
        BuildActions();
        for (int i = 0; ids != null && counts != null && i < ids.Length && i < counts.Length; i++)
        {
            foreach (AssistantAction action in m_Action)
            {
                if (action.m_nType == ids[i])
                {
                    action.m_nCurrentTime = counts[i];
                    action.m_bStatus = counts[i] >= action.m_nMaxTime;
                }
            }
        }
        for (int i = 0; gifts != null && i < gifts.Length && i < m_nGetGift.Length; i++)
        {
            m_nGetGift[i] = (GiftStatus)gifts[i];
        }
        if (activePoint >= 0)
        {
            m_nActivePoint = activePoint;
        }
        Game.Instance.AddNewEvent(GameETypes.Assistant_Refresh);
    }

    /// <summary>
    /// Reply of GetAssistantAward: the tier's new state.
    /// </summary>
    public void OnAssistantAward(int index, GiftStatus status)
    {
        if (index >= 0 && index < m_nGetGift.Length)
        {
            m_nGetGift[index] = status;
        }
        Game.Instance.AddNewEvent(GameETypes.Assistant_Refresh);
    }

    /// <summary>
    /// Reply of Game.GetActiveCount: the day's activity points.
    /// </summary>
    public void OnActiveCount(int activePoint)
    {
        m_nActivePoint = activePoint;
        Game.Instance.AddNewEvent(GameETypes.Assistant_Refresh);
    }
    #endregion

    /// <summary>
    /// Opens the screen of an assistant UI type, on top of the open ones so that closing it comes
    /// back; back names the screen it came from. A type with no screen in the game only logs. The
    /// arena's ranking asks for its first page, whose reply shows the rows.
    /// </summary>
    public void AssistGoTo(AssistUIType type, ID_FRAME back)
    {
        m_BackFrame = back;
        ID_FRAME target = FrameOf(type);
        if (target == ID_FRAME.ID_NONE)
        {
            UTools.__LogWarning("AssistGoTo: no screen for " + type);
            return;
        }
        CommonUIManager.Instance.ShowUI(target);
        if (type == AssistUIType.AssistUI_Arena)
        {
            ArenaManager.MyArenaManager.ApplyRankPage(0);
        }
    }

    static ID_FRAME FrameOf(AssistUIType type)
    {
        switch (type)
        {
            case AssistUIType.AssistUI_SoulUpdate: return ID_FRAME.ID_SOUL_STONE_BAG_FRAME;
            case AssistUIType.AssistUI_CatchSoul: return ID_FRAME.ID_CATCH_SOUL_FRAME;
            case AssistUIType.AssistUI_RefreshEQ: return ID_FRAME.ID_REFRESH_EQ_FRAME;
            case AssistUIType.AssistUI_Arena: return ID_FRAME.ID_HERO_LIST_FRAME;
            case AssistUIType.AssistUI_Mine: return ID_FRAME.ID_MINE_FRAME;
            case AssistUIType.AssistUI_Challenge: return ID_FRAME.ID_CHALLENGE_FRAME;
            case AssistUIType.AssistUI_MultiCopy:
            case AssistUIType.AssistUI_MutiManPlay: return ID_FRAME.ID_FUBEN_FRAME;
            case AssistUIType.AssistUI_HeroCopy: return ID_FRAME.ID_NEW_FUBEN_FRAME;
            case AssistUIType.AssistUI_Payment: return ID_FRAME.ID_PAYMENT_FRAME;
            case AssistUIType.AssistUI_Mall: return ID_FRAME.ID_MALL_FRAME;
            case AssistUIType.AssistUI_ChestUI: return ID_FRAME.ID_CHEST_FRAME;
            case AssistUIType.AssistUI_Action: return ID_FRAME.ID_ACTION_FRAME;
            case AssistUIType.AssistUI_Assistant: return ID_FRAME.ID_HELP_FRAME;
            case AssistUIType.AssistUI_HotchPotch:
            case AssistUIType.AssistUI_Tort_Hotch: return ID_FRAME.ID_TORTCHHOTCH_FRAME;
            case AssistUIType.AssistUI_WorldBoss:
            case AssistUIType.Assistu_WorldBoss: return ID_FRAME.ID_WORLD_BOSS_DESC_FRAME;
            case AssistUIType.AssistUI_Wing: return ID_FRAME.ID_WING_FRAME;
            case AssistUIType.AssistUI_Guild: return ID_FRAME.ID_GUILD_LIST_FRAME;
            case AssistUIType.AssistUI_InvitePlayer: return ID_FRAME.ID_FRIENDS_AWARD_FRAME;
            case AssistUIType.AssistUI_RoleSkill: return ID_FRAME.ID_SKILL_BASE_FRAME;
            case AssistUIType.AssistUI_Exchange: return ID_FRAME.ID_EXCHAGE_FRAME;
            case AssistUIType.AssistUI_Lottery: return ID_FRAME.ID_LOTTERY_FRAME;
            case AssistUIType.AssistUI_Treasure: return ID_FRAME.ID_ROB_TREASURE_BOX_FRAME;
            case AssistUIType.AssistUI_CrazyRankFrame: return ID_FRAME.ID_TOTAL_RANK_FRAME;
            case AssistUIType.AssistUI_DemonSquare: return ID_FRAME.ID_FUBEN_FRAME;
            case AssistUIType.AssistUI_SocketGemInsert: return ID_FRAME.ID_INSERT_FRAME;
            case AssistUIType.AssistUIType_Trading: return ID_FRAME.ID_STORE_FRAME;
            default: return ID_FRAME.ID_NONE;
        }
    }
}
