/*
 * One opponent slot of GuildCombatFrame: the role, its guild and its scores (RefreshSelf). Its
 * Fight button challenges that role.
 */
using UnityEngine;

public class UIGuildCombatSlot : MonoBehaviour
{
    public GuildCombatMemberInfo m_info;
    public UILabel lb_RoleName;
    public UILabel lb_GuildName;
    public UILabel lb_Score;
    public UIEventListener btn_Fight;

    void Start()
    {
        btn_Fight.onClick += OnFight;
    }

    public void RefreshSelf()
    {
        // Until m_info is set, RefreshSelf leaves the labels as they were.
        if (m_info == null)
        {
            return;
        }
        lb_RoleName.text = m_info.m_RoleName;
        lb_GuildName.text = m_info.m_GuildName;
        // The localized "GuildCombatScore" text is a format string: {0} takes the current score
        // and {1} the hit score.
        lb_Score.text = string.Format(Localization.Localize("GuildCombatScore"), m_info.m_CurrentScore, m_info.m_HitScore);
    }

    void OnFight(GameObject go)
    {
        if (m_info == null)
        {
            return;
        }
        // The opponent's guild ID and name are stored on GuildManager before the challenge
        // request, so they match this slot's role when ApplySatrtGuildPK runs.
        GuildManager.Instance.ToGuildID = m_info.m_GuildID;
        GuildManager.Instance.ToGuildName = m_info.m_GuildName;
        GuildManager.Instance.ApplySatrtGuildPK(m_info.m_RoleID);
    }
}
