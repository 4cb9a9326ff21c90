/*
 * The guild war's member ranking: one row per member of GuildManager.m_GuildPKMemberInfo in rank
 * order (rank, name, war score, online or not); the rows left over are hidden.
 */
using UnityEngine;

public class GuildMemberFrame : IFrame
{
    public UILabel[] lab_Members;

    protected override void OnActive(bool active)
    {
        base.OnActive(active);
        if (active)
        {
            for (int i = 0; i < lab_Members.Length; i++)
            {
                GuildPKMemberInfo info;
                bool used = GuildManager.Instance.m_GuildPKMemberInfo.TryGetValue(i, out info);
                lab_Members[i].gameObject.SetActive(used);
                if (used)
                {
                    lab_Members[i].text = string.Format(Localization.Localize("GuildPKMemberRow"), info.m_RoleRank, info.m_RoleName, info.m_RoleScore,
                        Localization.Localize(info.m_IsOnline ? "GuildOnline" : "GuildOffline"));
                }
            }
        }
    }
}
