/*
 * The skill logics that skillLogicManager registers, each known by its logic id (a skill's config
 * names the logic that plays it): the base logic (0), the simple one-hit logic (1) and the special
 * logics 15 to 21 that Skill.cs describes (burning ground, trap, delayed double damage, scarecrow
 * hit, bullet trap, recovery by damage, summon).
 */
public class SkillLogic
{
    public virtual int LogicID
    {
        get { return 0; }
    }
}

public class SimpleSkillLogic : SkillLogic
{
    public override int LogicID
    {
        get { return 1; }
    }
}

public class SkillLogic_Sputtering : SkillLogic
{
    public override int LogicID
    {
        get { return 15; }
    }
}

public class SkillLogic_Trap : SkillLogic
{
    public override int LogicID
    {
        get { return 16; }
    }
}

public class SkillLogic_TwoDamage : SkillLogic
{
    public override int LogicID
    {
        get { return 17; }
    }
}

public class SkillLogic_HitLogic : SkillLogic
{
    public override int LogicID
    {
        get { return 18; }
    }
}

public class SkillLogic_BulletTrap : SkillLogic
{
    public override int LogicID
    {
        get { return 19; }
    }
}

public class SkillLogic_Recover : SkillLogic
{
    public override int LogicID
    {
        get { return 20; }
    }
}

public class SkillLogic_Summon : SkillLogic
{
    public override int LogicID
    {
        get { return 21; }
    }
}
