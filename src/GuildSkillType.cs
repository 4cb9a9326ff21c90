/*
 * Guild skill kinds: the player's own training skills (oneSkill) or the skills the chairman opens
 * for the whole guild (allSkill); and a guild skill's state in an OpenSkill reply (End: its time
 * is over, the reply then carries GuildSkill.OverTime).
 */
public enum GuildSkillType
{
    oneSkill = 1,
    allSkill = 2,
}

public enum GuildSkillState : byte
{
    Open = 1,
    End = 2,
}
