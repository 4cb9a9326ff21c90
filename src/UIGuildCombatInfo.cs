/*
 * One row of the guild-war fight history (GuildCombatFrame): both sides and the result, from its
 * GuildPKHistory once Refresh is called.
 */
using UnityEngine;

public class UIGuildCombatInfo : MonoBehaviour
{
    public Lite.Manager.GuildPKHistory info;
    public UILabel lb_Attacker;
    public UILabel lb_Defender;
    public UILabel lb_Result;
    public UILabel lb_Score;

    public void Refresh()
    {
        if (info == null)
        {
            return;
        }
        lb_Attacker.text = info.m_GuildName + " " + info.m_RoleName;
        lb_Defender.text = info.m_ToGuildName + " " + info.m_ToRoleName;
        lb_Result.text = Localization.Localize(info.m_IsWin == 1 ? "GuildCombatWin" : "GuildCombatLost");
        lb_Score.text = info.m_GuildScore.ToString();
    }
}
