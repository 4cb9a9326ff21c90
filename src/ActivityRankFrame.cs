/*
 * The ranking of the chosen activity: opening it asks the server for the ranking
 * (SingleActivity.ApplySpecialResult); the reply (onOpenPlayerListUI) gives a row per ranked
 * player, copied from the row template: the rank, the name and the reward of the rank's group
 * (RankList holds the groups, two ranks each: from and to; group i wins gift i). Close and the
 * back key close the screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivityRankFrame : IFrame
{
    public UIEventListener btn_close;
    public UILabel lb_Name;
    public UILabel m_Template;

    List<UILabel> m_Rows = new List<UILabel>();

    public override void OnLoad()
    {
        base.OnLoad();
        CloseBy(btn_close);
        m_Template.gameObject.SetActive(false);
        ActivityManager.MyActivityManager.onOpenPlayerListUI += RefreshFrame;
    }

    void OnDestroy()
    {
        ActivityManager.MyActivityManager.onOpenPlayerListUI -= RefreshFrame;
    }

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        SingleActivity ac = ActivityManager.MyActivityManager.m_SelectAc;
        if (active && ac != null)
        {
            lb_Name.text = Localization.Localize(ac.GetName());
            ac.ApplySpecialResult();
        }
    }

    void RefreshFrame()
    {
        ActivityManager am = ActivityManager.MyActivityManager;
        List<string> texts = new List<string>();
        for (int n = 0; n < am.playerName.Length && !string.IsNullOrEmpty(am.playerName[n]); n++)
        {
            texts.Add((n + 1) + " " + am.playerName[n] + " " + RewardOf(n + 1));
        }
        ShowRows(m_Template, m_Rows, texts, 60, null);
    }

    /// <summary>The name of the gift that this rank wins, empty when its rank is in no group.</summary>
    string RewardOf(int rank)
    {
        int[] groups = ActivityManager.MyActivityManager.RankList;
        SingleActivity ac = ActivityManager.MyActivityManager.m_SelectAc;
        for (int i = 0; groups != null && i + 1 < groups.Length && i / 2 < ac.GetGiftNum(); i += 2)
        {
            if (rank >= groups[i] && rank <= groups[i + 1])
            {
                return Localization.Localize(ac.GetGiftName(i / 2));
            }
        }
        return string.Empty;
    }
}
