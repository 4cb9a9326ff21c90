/*
 * The guild skills of the player: which list GuildSkillFrame shows (SkillType), the guild's
 * opened skills (m_OpenItems, rebuilt by GuildManager from a GetGuildSkill reply) and the open
 * and level-up requests. On creation it gives the hero a copy of every GuildPersonalSkill row it
 * does not hold yet, personal ones in m_GuildTrainning and guild-wide ones in m_GuildOpenSkill.
 * The replies come back as GameETypes.Guild_Skills: an OpenSkill or UpLevelSkill reply sets the
 * skill's state or level and redraws an open GuildSkillFrame.
 */
using System.Collections.Generic;
using Lite.Guild;

public class GuildSkillManager
{
    private static GuildSkillManager mInstance;

    public static GuildSkillManager MyGuildSkillManager
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GuildSkillManager();
            }
            return mInstance;
        }
    }

    /// <summary>The list GuildSkillFrame shows; the opener sets it before showing the frame.</summary>
    public GuildSkillType SkillType = GuildSkillType.oneSkill;

    public List<GuildPersonalSkill> m_OpenItems = new List<GuildPersonalSkill>();

    public GuildSkillManager()
    {
        GiveHeroSkills();
        Game.Instance.onGameEvent += OnGameEventHander;
    }

    private void GiveHeroSkills()
    {
        foreach (GuildPersonalSkill row in GuildPersonalSkill.dic.Values)
        {
            Dictionary<int, GuildPersonalSkill> held = row.Type == (int)GuildSkillType.allSkill ? Hero.MyHero.myRoleData.m_GuildOpenSkill : Hero.MyHero.myRoleData.m_GuildTrainning;
            if (!held.ContainsKey(row.id))
            {
                held.Add(row.id, row.Copy());
            }
        }
    }

    private Dictionary<int, GuildPersonalSkill> SkillsOf(GuildSkillType type)
    {
        return type == GuildSkillType.allSkill ? Hero.MyHero.myRoleData.m_GuildOpenSkill : Hero.MyHero.myRoleData.m_GuildTrainning;
    }

    /// <summary>Asks the server to open a skill of the given kind.</summary>
    public void ApplyOpenGuildSkill(int skillID, GuildSkillType type)
    {
        if (Game.Instance.NetWorkOk())
        {
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
            NetLogic.Instance.SendOpenGuildSkill(skillID, type);
        }
    }

    /// <summary>Asks the server to raise a skill of the given kind by one level.</summary>
    public void ApplyUpSkillLevel(int skillID, GuildSkillType type)
    {
        if (Game.Instance.NetWorkOk())
        {
            if (GlobalTools.Instance.onShaLou != null)
                GlobalTools.Instance.onShaLou.Invoke(true);
            NetLogic.Instance.SendUpGuildSkillLevel(skillID, type);
        }
    }

    /// <summary>
    /// Guild_Skills: args[0] the reply's GuildEventEnum, then the skill id, its state (a byte) and,
    /// for UpLevelSkill, its new level. The skill is looked up in the list of the current
    /// SkillType. GuildManager hides the hourglass after every event.
    /// </summary>
    private void OnGameEventHander(GameEventArgs args)
    {
        if (args.Type != GameETypes.Guild_Skills || args.args == null)
        {
            return;
        }
        GuildEventEnum type = (GuildEventEnum)(byte)args.args[0];
        if (type != GuildEventEnum.OpenSkill && type != GuildEventEnum.UpLevelSkill)
        {
            return;
        }
        int skillID = (int)args.args[1];
        Dictionary<int, GuildPersonalSkill> skills = SkillsOf(SkillType);
        if (!skills.ContainsKey(skillID))
        {
            return;
        }
        GuildPersonalSkill skill = skills[skillID];
        if (type == GuildEventEnum.OpenSkill)
        {
            skill.m_bOpened = (byte)args.args[2] == (byte)GuildSkillState.Open;
            if (skill.m_bOpened && skill.Level < 1)
            {
                skill.Level = 1;
            }
        }
        else
        {
            skill.Level = (int)args.args[3];
        }
        if (GuildSkillFrame.Instance != null && GuildSkillFrame.Instance.bActive)
        {
            GuildSkillFrame.Instance.Initialize();
        }
    }
}
