/*
 * One of the hero's skills: its id, points, level and the levels of its three focuses. A skill
 * is active once it has a level.
 */
public class PSkill
{
    public int m_nSkillID;
    public int m_nSkillPoint;
    public int m_nSkillLevel;
    public SAFEINT[] FocusLevel = new SAFEINT[] { new SAFEINT(0), new SAFEINT(0), new SAFEINT(0) };

    public bool m_bSkillActive
    {
        get { return m_nSkillLevel > 0; }
    }

    public skillsconfig Config
    {
        get
        {
            skillsconfig cfg;
            skillsconfig.dic.TryGetValue(m_nSkillID, out cfg);
            return cfg;
        }
    }

    public string GetSkillName()
    {
        skillsconfig cfg = Config;
        return cfg != null ? Localization.Localize(cfg.name) : m_nSkillID.ToString();
    }

    public string FocusName(int index)
    {
        skillsconfig cfg = Config;
        if (cfg != null && cfg.FocusNames != null && index >= 0 && index < cfg.FocusNames.Length)
        {
            return Localization.Localize(cfg.FocusNames[index]);
        }
        return string.Empty;
    }
}
