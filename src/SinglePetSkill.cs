/*
 * The pet-skill data of a pet-skill item: its config row, its level (from 1) and whether it can
 * still level up.
 */
public class SinglePetSkill
{
    public PetSkill m_SkillConfig;
    public int m_nLevel = 1;
    public bool m_bCanLvUp = true;
}
