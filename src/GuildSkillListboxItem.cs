/*
 * One row of GuildSkillFrame's skill list: the skill's name and level. A skill whose guild level
 * is above the guild's (IsBiggerThanGuild) cannot be picked; clicking a row (or OpenContent)
 * shows the skill in the frame's detail panel.
 */
using UnityEngine;

public class GuildSkillListboxItem : MonoBehaviour
{
    public GuildPersonalSkill GuildSkill;
    public UISprite sp_bg;
    public UILabel lb_name;
    public UILabel lb_level;

    void Start()
    {
        UIEventListener.Get(gameObject).onClick += delegate(GameObject go) { OpenContent(); };
    }

    /// <summary>True when the skill needs a higher guild level than the guild has.</summary>
    public bool IsBiggerThanGuild
    {
        get
        {
            int guildLevel = 0;
            if (GuildManager.Instance.GuildInfo != null)
            {
                guildLevel = GuildManager.Instance.GetGuildLevel(GuildManager.Instance.GuildInfo.m_guildID);
            }
            return GuildSkill != null && GuildSkill.GuildLimitLV > guildLevel;
        }
    }

    public void RefreshItem()
    {
        if (GuildSkill == null)
        {
            return;
        }
        lb_name.text = Localization.Localize(GuildSkill.Name);
        lb_level.text = GuildSkill.m_bOpened ? "Lv." + GuildSkill.Level : Localization.Localize("GuildSkillNotOpen");
        sp_bg.alpha = IsBiggerThanGuild ? 0.25f : 1f;
    }

    public void OpenContent()
    {
        if (GuildSkillFrame.Instance != null && GuildSkill != null)
        {
            GuildSkillFrame.Instance.HandleRefresh(sp_bg, GuildSkill);
        }
    }
}
