/*
 * The screen of a player the hero looks at: it keeps that player's pet skills (PetSkills, by
 * slot), which its pet-skill slots show.
 */
public class TargetFrame : IFrame
{
    public const int PetSkillNum = 6;

    public static InvGameItem[] PetSkills = new InvGameItem[PetSkillNum];
}
