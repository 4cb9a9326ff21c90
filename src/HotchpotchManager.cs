/*
 * The event calendar: the events of the current page (HotchpotchConfig rows of page m_nCurPage, in
 * id order), answered by index for the calendar's tiles and detail strip: texts, icons, rewards,
 * level and time checks, kind. ClickButtonAction joins an event: it opens the event's screen when
 * the level and time allow, else shows why not. SortDirt is raised by a tile whose sort state
 * changed, for the calendar to reorder its tiles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HotchpotchManager
{
    /// <summary>IsOpen_CheckLevel / IsOpen_CheckTime results.</summary>
    public const int CHECK_NO = 0;
    public const int CHECK_TODAY = 1;
    public const int CHECK_OPEN = 2;

    static HotchpotchManager mInstance;

    public static HotchpotchManager MyHotchpotchManager
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new HotchpotchManager();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// Page of the calendar shown (0 to 2).
    /// </summary>
    public int m_nCurPage = 0;

    public bool SortDirt = false;

    /// <summary>
    /// The events of the current page, in id order.
    /// </summary>
    public List<HotchpotchConfig> CurProjects
    {
        get
        {
            List<HotchpotchConfig> list = new List<HotchpotchConfig>();
            foreach (HotchpotchConfig cfg in HotchpotchConfig.dic.Values)
            {
                if (cfg.Page == m_nCurPage)
                    list.Add(cfg);
            }
            list.Sort((a, b) => a.id.CompareTo(b.id));
            return list;
        }
    }

    HotchpotchConfig Proj(int index)
    {
        List<HotchpotchConfig> list = CurProjects;
        return index >= 0 && index < list.Count ? list[index] : null;
    }

    public string GetProjName(int index)
    {
        HotchpotchConfig p = Proj(index);
        return p != null ? p.Name : null;
    }

    public string GetProjDesc(int index)
    {
        HotchpotchConfig p = Proj(index);
        return p != null ? p.Desc : null;
    }

    /// <summary>
    /// Texts put into the description: {0} the hours, {1} the level needed.
    /// </summary>
    public string[] GetProjDescReplaceText(int index)
    {
        HotchpotchConfig p = Proj(index);
        if (p == null)
            return null;
        return new string[] { GetProjTimeString(index), p.LimitLev.ToString() };
    }

    public string GetProjIcon(int index)
    {
        HotchpotchConfig p = Proj(index);
        return p != null ? p.Icon : null;
    }

    public string GetProjGiftIcon(int index, int slot)
    {
        HotchpotchConfig p = Proj(index);
        return p != null && slot < p.GiftIcon.Length ? p.GiftIcon[slot] : null;
    }

    public string GetProjGiftDesc(int index, int slot)
    {
        HotchpotchConfig p = Proj(index);
        return p != null && slot < p.GiftDesc.Length ? p.GiftDesc[slot] : null;
    }

    public int GetProjActionNum(int index)
    {
        HotchpotchConfig p = Proj(index);
        return p != null ? p.ActionNum : (int)AssistUIType.AssistUI_None;
    }

    public int GetProjLimitLev(int index)
    {
        HotchpotchConfig p = Proj(index);
        return p != null ? p.LimitLev : 0;
    }

    public bool GetProjCanIntervence(int index)
    {
        HotchpotchConfig p = Proj(index);
        return p != null && p.Intervence == 1;
    }

    public bool GetProjIsWorldBoss(int index)
    {
        HotchpotchConfig p = Proj(index);
        return p != null && p.Kind == HotchpotchConfig.KIND_WORLD_BOSS;
    }

    public bool GetProjIsSMTower(int index)
    {
        HotchpotchConfig p = Proj(index);
        return p != null && p.Kind == HotchpotchConfig.KIND_SM_TOWER;
    }

    public bool GetProjIsChallenge(int index)
    {
        HotchpotchConfig p = Proj(index);
        return p != null && p.Kind == HotchpotchConfig.KIND_CHALLENGE;
    }

    public bool GetProjIsYongZheTiaoZhanSai(int index)
    {
        HotchpotchConfig p = Proj(index);
        return p != null && p.Kind == HotchpotchConfig.KIND_BRAVE_TOURNAMENT;
    }

    /// <summary>
    /// "HH:mm-HH:mm", or the localized all-day text for an event without hours.
    /// </summary>
    public string GetProjTimeString(int index)
    {
        HotchpotchConfig p = Proj(index);
        if (p == null || string.IsNullOrEmpty(p.StartTime) || string.IsNullOrEmpty(p.EndTime))
            return Localization.Localize("HotchpotchAllDay");
        return p.StartTime + "-" + p.EndTime;
    }

    /// <summary>
    /// CHECK_OPEN when the hero has the event's level, else CHECK_NO.
    /// </summary>
    public int IsOpen_CheckLevel(int index)
    {
        HotchpotchConfig p = Proj(index);
        if (p == null)
            return CHECK_NO;
        return Hero.MyHero.Level >= p.LimitLev ? CHECK_OPEN : CHECK_NO;
    }

    /// <summary>
    /// CHECK_NO when the event does not run today, CHECK_TODAY when it runs today but not at this
    /// hour, CHECK_OPEN while it runs.
    /// </summary>
    public int IsOpen_CheckTime(int index)
    {
        HotchpotchConfig p = Proj(index);
        if (p == null)
            return CHECK_NO;
        DateTime now = LocalTimeAdjustment.Localtimeadjustment.Now;
        if (p.OpenDays.Length > 0 && Array.IndexOf(p.OpenDays, (int)now.DayOfWeek) < 0)
            return CHECK_NO;
        TimeSpan start, end;
        if (string.IsNullOrEmpty(p.StartTime) || string.IsNullOrEmpty(p.EndTime)
            || !TimeSpan.TryParse(p.StartTime, out start) || !TimeSpan.TryParse(p.EndTime, out end))
            return CHECK_OPEN;
        return now.TimeOfDay >= start && now.TimeOfDay < end ? CHECK_OPEN : CHECK_TODAY;
    }

    /// <summary>
    /// Join: a trading event always opens; another opens when level and time allow, else the tip
    /// "LevelLow" or "NotOpenTime" shows.
    /// </summary>
    public void ClickButtonAction(int index)
    {
        if (Proj(index) == null)
            return;
        AssistUIType type = (AssistUIType)GetProjActionNum(index);
        if (type != AssistUIType.AssistUIType_Trading)
        {
            if (IsOpen_CheckLevel(index) != CHECK_OPEN)
            {
                UIFontEffectManager.AddFontEffect("LevelLow", null);
                return;
            }
            if (IsOpen_CheckTime(index) != CHECK_OPEN)
            {
                UIFontEffectManager.AddFontEffect("NotOpenTime", null);
                return;
            }
        }
        AssistantManager.MyAssistantManager.AssistGoTo(type, ID_FRAME.ID_TORTCHHOTCH_FRAME);
    }
}
