/*
 * The kinds of chest roll that the treasure screen shows.
 */
public enum ChestType
{
    Type_Normal = 0,
    Type_SkillBook = 1,
}
