/*
 * Keys of the role tables in the login and room replies: the dress model slots (N_DressLogin,
 * keys of the dress table at role key 35) and the skill-save table (N_Skill; key 1 is the skill
 * id).
 */
public enum N_DressLogin : byte
{
    DressWeapon,
    DressClothes,
    DressPants,
    DressGlove,
    DressBoots,
    DressHat,
}

public enum N_Skill : byte
{
    SKILLPLACE = 2,
}
