/*
 * The skill operations: the first value of a SkillOperate reply names which one it answers.
 */
public enum SkillOperateType : byte
{
    Skill_Open = 0,
    Skill_LvUp = 1,
    Skill_FocusLvUp = 2,
    Skill_ResetAll = 3,
    Focus_ResetAll = 4,
}
