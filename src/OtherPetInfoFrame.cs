/*
 * The screen of another player's pet: it keeps that pet's skills (PetSkills, by slot), which its
 * pet-skill slots show.
 */
public class OtherPetInfoFrame : IFrame
{
    public const int PetSkillNum = 6;

    public static InvGameItem[] PetSkills = new InvGameItem[PetSkillNum];
}
